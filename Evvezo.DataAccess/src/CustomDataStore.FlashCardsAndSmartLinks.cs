/*
 * Reads a book's flashcard and smart-link data from the BookReaderStore tables and shapes it into
 * view objects, and shifts stored flashcard ratings. The flashcard methods filter glossary terms
 * by product id and an inclusive page range. GetGlossaryEntries and GetSmartlinks build a list for
 * one page and run a further query for each row they read. Exceptions in these two are logged and
 * swallowed, so callers get whatever was built before the failure. GetSmartlinks uses
 * GetFrameFromRegion to turn a stored region into a Rect and GetSmartLinkForType to pick the
 * object class for each media link.
 */
namespace Evvezo.DataAccess
{
    using Evvezo.DataAccess.BookReader;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Runtime.CompilerServices;
    using System.Windows;

    public partial class CustomDataStore
    {
        static CustomDataStore()
        {
        }

        /// <summary>
        /// The LINQ projection is deferred, so it runs each time the returned sequence is
        /// enumerated. A null id or User_defined becomes 0.
        /// </summary>
        public IEnumerable<FlashCardsDAOView> LoadFlashCards(string productId, int startpage, int endpage)
        {
            // The inner joins keep only terms that have a definition and at least one page between
            // @1 and @2 inclusive. The left joins keep terms with no property row or rating,
            // leaving rating_name null. DISTINCT merges the repeated rows a term gets from several
            // matching pages; for example, a term on pages 5 and 7 with range 1–10 yields one row
            // when its other columns agree.
            var queryString = @"SELECT distinct g.id as id, g.term as term, g.User_defined as User_defined, d.definition_value as definition_value, fr.rating_name as rating_name
                            from glossary g
                            join definition d on g.id = d.term_id and g.product_id =@0
                            join glossary_page gp on g.id = gp.term_id and gp.page_nr >= @1 and gp.page_nr <= @2
                            left join glossary_property gpy on gpy.term_id = gp.term_id 
                            left join flashcards_rating fr on gpy.rating_value = fr.rating_value";

            var objFlashcards =
                BookReaderStore.Instance.GlossaryTable.Query(queryString, productId, startpage, endpage);
            var result = objFlashcards.Select(x => new FlashCardsDAOView
                {
                    Id = (int) (x.id ?? 0),
                    Term = x.term,
                    User_defined = (int) (x.User_defined ?? 0),
                    Definition = x.definition_value,
                    Rating_name = x.rating_name,
                });

            return result;
        }

        /// <summary>
        /// Returns the number of flashcards in a given page range.
        /// </summary>
        /// <param name="productId">Book Id</param>
        /// <param name="startpage">start page</param>
        /// <param name="endpage">end page</param>
        /// <returns>flashcards count</returns>
        public int GetNumberOfFlashcards(string productId, int startpage, int endpage)
        {
            // Counts terms that have a page in the range without requiring a definition, so the
            // result can exceed the number of rows LoadFlashCards returns.
            var scalar = BookReaderStore.Instance.GlossaryTable.Scalar(@"select count(distinct g.id) as flashcards_count from glossary g
                                  join glossary_page gp on g.product_id =@0 and g.id = gp.term_id and gp.page_nr >= @1 and gp.page_nr <= @2", productId, startpage, endpage);
            // A null scalar is reported as zero flashcards.
            if (scalar == null)
                return 0;
            return Convert.ToInt32(scalar);
        }

        public bool UpdateSectionFlashCardRatings(string productId, int startpage, int endpage)
        {
            // Shifts a three-slot history for every term with a page in the range: the previous
            // values move back one slot, the current rating becomes 3, and the chapter start
            // becomes startpage. The assignments fill each older slot before its source is
            // overwritten, so the shift holds whether the engine reads old or already-updated
            // values.
            var queryString = @"Update glossary_property 
                             set sec_prev_chapter_start_page = first_prev_chapter_start_page, 
                             first_prev_chapter_start_page = chapter_start_page, 
                             chapter_start_page = @0,
                             sec_prev_rating_value = first_prev_rating_value, 
                             first_prev_rating_value = rating_value,
                             rating_value = 3  
                            where term_id in ( 
                                select distinct gp.term_id from glossary_property gp,glossary_page gpg, glossary g 
                                where g.product_id=@1 and g.id=gp.term_id and gp.term_id=gpg.term_id 
                                      and page_nr >= @2 and page_nr <= @3)";

            // startpage is passed twice, once as @0 for the new chapter start and once as @2 for
            // the lower page bound. The method returns true when any row changed; calling it again
            // shifts the history a second time.
            return BookReaderStore.Instance.GlossaryPropertyTable.Execute(queryString, startpage, productId, startpage, endpage) > 0;
        }

        /// <summary>
        /// Collects the glossary terms listed on exactly one page, looking up one definition per
        /// term with a separate Single query.
        /// </summary>
        public ObservableCollection<GlossarySmartLinkDAO> GetGlossaryEntries(int aPageNr, string aProdId)
        {
            var glossaries = new ObservableCollection<GlossarySmartLinkDAO>();
            try
            {
                const string whereClause = "term_id=@0";
                var queryString = @"select * from glossary where id in (select term_id from glossary_page where page_nr=@0) and product_id=@1";
                var objGlossaries = BookReaderStore.Instance.GlossaryTable.Query(queryString, aPageNr, aProdId);
                var objGlossaryLinks = objGlossaries.Select(x => new GlossaryDAO(x)).ToList();
                // A term with no definition row is skipped without logging.
                foreach (var glossar in objGlossaryLinks)
                {
                    var objDef = BookReaderStore.Instance.DefinitionTable.Single(whereClause, glossar.Id);
                    if (objDef != null)
                    {
                        // A failure while building one entry is logged and only that entry is
                        // dropped.
                        try
                        {
                            var itemGlossary = new GlossarySmartLinkDAO();
                            itemGlossary.Id = glossar.Id;
                            itemGlossary.Type = "glossary";
                            // Pages holds only the requested page, not every page the term appears
                            // on.
                            itemGlossary.Pages = string.Format("{0}", aPageNr);
                            itemGlossary.Active = 1;
                            itemGlossary.CreatedTs = glossar.Created_ts;
                            itemGlossary.ModifiedTs = glossar.Modified_ts;
                            itemGlossary.Term = glossar.Term;
                            itemGlossary.Word = glossar.Term;
                            itemGlossary.Definition = objDef.definition_value;
                            itemGlossary.Pronunciation = glossar.Pronunciation_url;
                            glossaries.Add(itemGlossary);
                        }
                        catch (Exception ex)
                        {
                            Misc.LoggerFactory.Logger.LogError(ex);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // An error in the page query or a definition lookup ends the scan, and the entries
                // gathered so far are returned.
                Misc.LoggerFactory.Logger.LogError(ex);
            }
            return glossaries;
        }

        /// <summary>
        /// Builds one smart link per media link of each anchor term on the page, so a term with
        /// three media links yields three objects that share the term's frame.
        /// </summary>
        public List<SmartLinkBaseObject> GetSmartlinks(int pageNo, string productId, int currentUser)
        {
            var smartlinks = new List<SmartLinkBaseObject>();
            try
            {
                // The fourth argument is passed as the fixed value 1.
                var objSmartLinks = BookReaderStore.Instance.AnchorTermTable.Query(SmartlinksQueryByPageNoAndProductId, pageNo, productId, currentUser, 1);
                foreach (var item in objSmartLinks)
                {
                    var anchorTerm = new AnchorTermDAO(item);
                    var termRect = GetFrameFromRegion(anchorTerm.TermRegion);
                    var objMediaLinks = BookReaderStore.Instance.MediaLinkTable.Query(MedialinksQueryByTermId, anchorTerm.Id);
                    foreach (var objMediaLinkItem in objMediaLinks)
                    {
                        var medialink = new MediaLinkDAO(objMediaLinkItem);
                        var assetType = medialink.AssetType;
                        var smartlink = GetSmartLinkForType(assetType);
                        // An unrecognised asset type is logged and that media link is skipped,
                        // while the loop continues.
                        if (smartlink == null)
                        {
                            Misc.LoggerFactory.Logger.LogError("Invalid smartlink type: " + medialink.AssetType);
                            continue;
                        }

                        smartlink.Term = anchorTerm.TermName;
                        smartlink.Id = medialink.Id;
                        smartlink.Pages = anchorTerm.PageLabelRange;
                        smartlink.Type = medialink.AssetType;
                        smartlink.Active = anchorTerm.Status;
                        smartlink.ModifiedTs = medialink.ModifiedTs;
                        smartlink.CreatedTs = medialink.CreatedTs;

                        var objMediaLinkProperties = BookReaderStore.Instance.MediaLinkPropertiesTable.Query(MediaLinkPropertiesByMediaLinkId, medialink.Id);
                        var properties = new Dictionary<string, string>();
                        foreach (var property in objMediaLinkProperties)
                        {
                            dynamic key = property.name;
                            dynamic value = property.value;

                            // A repeated property name makes Dictionary.Add throw; the outer catch
                            // then stops the whole scan and returns the links built so far.
                            properties.Add(key, value);
                        }

                        // The title from the media link is used only when no property named
                        // exactly "title" exists, because the dictionary compares keys
                        // case-sensitively.
                        if (!properties.ContainsKey(@"title"))
                            properties.Add(@"title", medialink.Title);

                        smartlink.SetExtendedInfo(medialink.Target, properties);
                        // ComputedFrame and Frame start out as the same rectangle.
                        smartlink.ComputedFrame = termRect;
                        smartlink.Frame = termRect;
                        smartlinks.Add(smartlink);
                    }
                }
            }
            catch (Exception ex)
            {
                Misc.LoggerFactory.Logger.LogError(ex);
            }

            return smartlinks;
        }

        /// <summary>
        /// Expects at least four comma-separated numbers, and any further parts are ignored. A part
        /// that fails TryParse becomes 0. Fewer than four parts makes ElementAt throw, and the
        /// catch returns an empty Rect, as it does for a null or empty region.
        /// </summary>
        private static Rect GetFrameFromRegion(string anchorTermRegion)
        {
            var termRect = new Rect();
            if (!string.IsNullOrEmpty(anchorTermRegion))
            {
                try
                {
                    var parts = anchorTermRegion.Split(',');

                    double x;
                    double.TryParse(parts.ElementAt(0), out x);
                    double y;
                    double.TryParse(parts.ElementAt(1), out y);
                    double height;
                    double.TryParse(parts.ElementAt(2), out height);
                    double width;
                    double.TryParse(parts.ElementAt(3), out width);

                    // The values are passed positionally to Rect(x, y, width, height); for
                    // example, "10,20,30,40" gives a rectangle at (10,20) with width 30 and height
                    // 40.
                    termRect = new Rect(x, y, height, width);
                }
                catch (Exception ex)
                {
                    Misc.LoggerFactory.Logger.LogError(ex);
                }
            }

            return termRect;
        }

        /// <summary>
        /// Matching ignores case, so "3d" and "WEB" are accepted. Both web and video produce
        /// SmartLinkWebDAO. Any other value, including null, returns null for the caller to reject.
        /// </summary>
        private static SmartLinkBaseObject GetSmartLinkForType(string assetType)
        {
            SmartLinkBaseObject smartlink = null;

            if (string.Equals(assetType, @"web", StringComparison.OrdinalIgnoreCase) ||
                string.Equals(assetType, @"video", StringComparison.OrdinalIgnoreCase))
            {
                smartlink = new SmartLinkWebDAO();
            }
            else if (string.Equals(assetType, @"audio", StringComparison.OrdinalIgnoreCase))
            {
                smartlink = new SmartLinkAudioDAO();
            }
            else if (string.Equals(assetType, @"3D", StringComparison.OrdinalIgnoreCase))
            {
                smartlink = new SmartLink3DDAO();
            }
            else if (string.Equals(assetType, @"search", StringComparison.OrdinalIgnoreCase))
            {
                smartlink = new SmartSearchSmartLink();
            }
            else if (string.Equals(assetType, @"assessment", StringComparison.OrdinalIgnoreCase))
            {
                smartlink = new AssessmentSmartLink();
            }

            return smartlink;
        }
    }
}
