/*
 * Reads and rewrites user-related rows and holds SQL text for anchor-term and per-book cleanup
 * work, all through the tables exposed by BookReaderStore.Instance. GetUsersForProductId and the
 * two GetAnchorTerm overloads run a query and wrap each returned row in a DAO.
 * UpdateDefaultUserIdInDB moves rows owned by the placeholder user id -1 onto a real id in k_user,
 * anchor_term and content_markup, in that order. The static query strings take their key as the @0
 * parameter, while the cleanup strings carry a {0} composite-format slot instead.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Evvezo.DataAccess.BookReader;
using Evvezo.DataAccess.TodoClient;
using System.Security.Cryptography;
using Misc;


namespace Evvezo.DataAccess
{
  public partial class CustomDataStore
  {
    public List<KUserDAO> GetUsersForProductId(IDataStore store, string productId)
    {
      // Each row matching the product id becomes a KUserDAO. Copying into a new List runs the
      // projection now, so the caller gets a finished list, which is empty when no user matches.
      var result = BookReaderStore.Instance.KUserTable.All("WHERE product_id=@0", "", 0, "*", productId).Select(x => new KUserDAO(x));
      return new List<KUserDAO>(result);
    }
    
    //This method is used after an upgrade. Whatever the default user id may have been in the database is now updated with the actual signed in user id.
    public void UpdateDefaultUserIdInDB(Int32 newUserId)
    {
      // -1 is the placeholder owner id. For example, with newUserId 42, every row whose user_id is
      // -1 in the three tables is set to user_id 42.
      Int32 defaultUserId = -1;
      string update = "update k_user set user_id=@0 where user_id=@1";
      try
      {
        LoggerFactory.Logger.LogInfo("Updating default user ID....");
        Int32 rowsUpdated = BookReaderStore.Instance.KUserTable.Execute(update, newUserId, defaultUserId);
        // A zero count on k_user is only logged, and the anchor_term and content_markup updates
        // still run.
        if (rowsUpdated <= 0)
        {
          LoggerFactory.Logger.LogError("Error while updating default user to sign in user (k_user table)");
        }

        update = "update anchor_term set user_id=@0 where user_id=@1";
        rowsUpdated = BookReaderStore.Instance.AnchorTermTable.Execute(update, newUserId, defaultUserId);

        update = "update content_markup set user_id=@0 where user_id=@1";
        rowsUpdated = BookReaderStore.Instance.ContentMarkupTable.Execute(update, newUserId, defaultUserId);
        
      }
      catch (Exception ex)
      {
        LoggerFactory.Logger.LogError("Error while trying to update default user:" + ex);
      }
    }
    

    public AnchorTermDAO GetAnchorTerm(string productId, Int32 pageNumber, string anchorTerm, string uri)
    {
      // The argument order must match the placeholders of GetAnchorTermByPageTermAndUriQuery.
      // FirstOrDefault returns null when no row matches.
      var results = BookReaderStore.Instance.AnchorTermTable.Query(GetAnchorTermByPageTermAndUriQuery, productId, anchorTerm, pageNumber, uri, 1).Select(x => new AnchorTermDAO(x));
      return results.FirstOrDefault();
    }

    public AnchorTermDAO GetAnchorTerm(SmartLinkBaseObject smartLink)
    {
      // Looks the term up by the smart link's Id. A null smartLink throws before any query runs,
      // and no match gives null.
      var results = BookReaderStore.Instance.AnchorTermTable.Query(GetAnchorTermByMediaLinkIdQuery, smartLink.Id).Select(x => new AnchorTermDAO(x));
      return results.FirstOrDefault();
    }

    private static string AnchorPosPageWithAnchorIdQuery = @"SELECT * 
                              FROM anchor_pos_page
                              WHERE term_id = @0";

    private static string MediaLinksWithAnchorIdQuery = @"SELECT *
                              FROM media_link
                              WHERE term_id = @0";

    private static string MediaLinkPropertiesWithMediaLinkIdQuery = @"SELECT * 
                              FROM media_link_properties
                              WHERE media_link_id = @0";

    /// <summary>
    /// The cleanup statements list each child table before its parent. For example, sticky_note,
    /// highlight and bookmark come before content_markup, whose ids their subqueries select. Here
    /// {0} holds the content id.
    /// </summary>
    private string _deleteStickyOnBookCleanup = "DELETE FROM sticky_note WHERE content_markup_id IN (SELECT id FROM content_markup WHERE content_id={0})";
    private string _deleteHighlightOnBookCleanup = "DELETE FROM highlight WHERE content_markup_id IN (SELECT id FROM content_markup WHERE content_id={0})";
    private string _deleteBookmarksOnBookCleanup = "DELETE FROM bookmark WHERE content_markup_id IN (SELECT id FROM content_markup WHERE content_id={0})";
    private string _deleteContentMarkupOnBookCleanup = "DELETE FROM content_markup WHERE content_id ={0}";
    private string _deleteQuizItemOnBookCleanup = "DELETE FROM quiz_item  WHERE quiz_id IN (SELECT id FROM quiz WHERE content_id={0})";
    private string _deleteQuizScoreOnBookCleanup = "DELETE FROM quiz_score WHERE quiz_id IN (SELECT id FROM quiz WHERE content_id={0})";
    private string _deleteQuizOnBookCleanup = "DELETE FROM quiz WHERE content_id ={0}";
    /// <summary>
    /// app_content_av is keyed by app_content_id, not content_id, so {0} here takes an app content
    /// id.
    /// </summary>
    private string _deleteAppContentAvOnBookCleanup = "DELETE FROM app_content_av WHERE app_content_id = {0}";
    private string _deleteAppContentOnBookCleanup = "DELETE FROM app_content WHERE content_id = {0}";
    private string _deleteContentPageOnBookCleanup = "DELETE FROM content_page WHERE content_section_id IN (SELECT id FROM content_section WHERE content_id={0})";
    private string _deleteContentSectionOnBookCleanup = "DELETE FROM content_section WHERE content_id ={0}";
    private string _deleteLinkPropertiesOnBookCleanup = "DELETE FROM link_properties WHERE links_id IN (SELECT id FROM links WHERE content_id={0})";
    private string _deleteSectionsLinksOnBookCleanup = "DELETE FROM sections_links  WHERE links_id IN (SELECT id FROM links WHERE content_id={0})";
    private string _deleteLinkPagesOnBookCleanup = "DELETE FROM link_pages WHERE link_id  IN (SELECT id FROM links WHERE content_id={0})";
    private string _deleteSectionsOnBookCleanup = "DELETE FROM sections WHERE content_id ={0}";
    private string _deleteLinksOnBookCleanup = "DELETE FROM links WHERE content_id ={0}";
    private string _deleteContentOnBookCleanup = "DELETE FROM content WHERE id ={0}";
    /// <summary>
    /// The glossary and flashcards statements are keyed by product_id rather than content id. They
    /// again delete dependent rows before the glossary rows that their subqueries read.
    /// </summary>
    private string _deleteGlossaryPropertyOnBookCleanup = "DELETE FROM glossary_property WHERE term_id IN (select id from glossary where product_id={0})";
    private string _deleteGlossaryPageOnBookCleanup = "DELETE FROM glossary_page WHERE term_id IN (select id from glossary where product_id={0})";
    private string _deleteDefinitionOnBookCleanup = "DELETE FROM definition WHERE term_id IN (select id from glossary where product_id={0})";
    private string _deleteGlossaryOnBookCleanup = "DELETE FROM glossary WHERE product_id ={0}";
    private string _deleteFlashcardsOnBookCleanup = "DELETE FROM flashcards WHERE product_id ={0}";

  }
}
