/*
 * Serves a book's chapters and flashcards as JSON strings and saves flashcard ratings through the
 * book store and the custom data store. A single shared instance loads the table of rating names
 * and values on first use. Callers must set Fcm before calling any chapter method, because every
 * lookup reads its Chapters and ProudctId. GetGlossaryTermsForChapter fills _flashcards, and
 * UpdateSectionRatings reads its count, so a chapter's terms must be loaded before section ratings
 * are updated.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net;
using Evvezo.DataAccess;
using Evvezo.DataAccess.BookReader;
using Misc;
using Newtonsoft.Json;

namespace DataViewModel
{
    public class FlashCardDataViewModel
    {
        // Single shared instance; the constructor is private.
        public static readonly FlashCardDataViewModel Instance = new FlashCardDataViewModel();

        public FlashCardModel Fcm;
        // Readers bookstore which has glossary details
        public static Evvezo.DataAccess.BookReaderStore BookstoreInstance;
        //FlashcardsRatings
        public static ObservableCollection<FlashcardsRatingDAO> Flashcardsratings;

        //flash cards
        private List<FlashCardsDAOView> _flashcards = null;

        /// <summary>
        /// Runs once, when Instance is first touched, so the static store and rating table are
        /// filled at that point and the ratings are not reloaded later.
        /// </summary>
        private FlashCardDataViewModel()
        {
            BookstoreInstance = BookReaderStore.Instance;

            //Get RatingDetails for the Book, to be accessible for the rating changes
            Flashcardsratings = BookstoreInstance.LoadFlashcardsRatingDAOs();
        }

        /// <summary>
        /// First throws InvalidOperationException when no chapter has this id; the chapter's first
        /// and last absolute pages bound the flashcard query.
        /// </summary>
        public string GetGlossaryTermsForChapter(int chapterId)
        {
            var chapterModel = Fcm.Chapters.First(c => c.Id == chapterId);
            var chapterStart = chapterModel.FirstAbsPageForSection;
            var chapterEnd = chapterModel.LastAbsPageForSection;

            // Each call replaces _flashcards, so UpdateSectionRatings always sees the cards of the
            // chapter loaded most recently.
            _flashcards = CustomDataStore.Instance.LoadFlashCards(Fcm.ProudctId, chapterStart, chapterEnd).ToList();

            // Term and definition are HTML-encoded so any markup shows as text, e.g. "a<b" becomes
            // "a&lt;b". The flashcard Id travels in absstartpage. A card with no rating name is
            // reported as "Unknown".
            var terms = new
            {
                IsSuccessful = true,
                lstTerms = new
                {
                    terms = _flashcards.Select(f => new
                    {
                        term = WebUtility.HtmlEncode(f.Term),
                        description = WebUtility.HtmlEncode(f.Definition),
                        absstartpage = f.Id, //For the sake of Code Reuse
                        itemstatus = new { status = f.Rating_name ?? "Unknown" } //For the sake of Code Reuse
                    })
                }
            };


            // Produces JSON shaped like
            // {"IsSuccessful":true,"lstTerms":{"terms":[{"term":...,"description":...,"absstartpage":id,"itemstatus":{"status":...}}]}}.
            var serializedTerms = JsonConvert.SerializeObject(terms);

            return serializedTerms;
        }
        /// <summary>
        /// Lists every chapter of Fcm with its id, trimmed long label and absolute page range,
        /// always with IsSuccessful set to true.
        /// </summary>
        public string GetChaptersForBook()
        {
            var chapters = new
            {
                IsSuccessful = true,
                lstChapters = Fcm.Chapters.Select(c => new
                {
                    id = c.Id,
                    label = c.LongLabel.Trim(),
                    chapterstart = c.FirstAbsPageForSection,
                    chapterend = c.LastAbsPageForSection
                })
            };

            var seriChapters = JsonConvert.SerializeObject(chapters);
            return seriChapters;
        }
        /// <summary>
        /// Convert.ToInt32 turns a null termId or chapterStartPage into 0 and throws
        /// FormatException on non-numeric text.
        /// </summary>
        public bool UpdateTermRatings(string termId, string term, string chapterStartPage, String rating)
        {
            ObservableCollection<GlossaryPropertyDAO> LstgpDAO = BookstoreInstance.LoadGlossaryPropertyDAOsforTermIdAndChapterStartPage(Convert.ToInt32(termId), Convert.ToInt32(chapterStartPage));

            // First throws if no loaded rating has this name, so rating must match a Rating_name
            // exactly.
            int flashcardratingvalue =
                Flashcardsratings.Where(f => f.Rating_name == rating)
                                         .Select(f => f.Rating_value)
                                         .First();
            // With no stored row for this term and page, a new row is created, and success means a
            // positive id. Otherwise every matching row is updated with the new rating, passing on
            // its current start page and rating. The call succeeds only if every update returns
            // zero or more, so with two rows both must succeed.
            if (LstgpDAO.Count <= 0)
            {
                // there is no row created for this Glosssary Term, create a new glossary row for the term
                int id = BookstoreInstance.CreateGlossaryPropertyDAO(Convert.ToInt32(termId), Convert.ToInt32(chapterStartPage), flashcardratingvalue, 0);
                return id > 0;
            }

            // update
            return LstgpDAO.Select(gp => BookstoreInstance.UpdateGlossaryPropertyDAO(gp.Id, Convert.ToInt32(termId),
                                                                                                Convert.ToInt32(chapterStartPage),
                                                                                                flashcardratingvalue,
                                                                                                0,
                                                                                                gp.Chapter_start_page,
                                                                                                gp.Rating_value,
                                                                                                gp.First_prev_chapter_start_page,
                                                                                                gp.First_prev_rating_value)).All(id => id >= 0);
        }
        /// <summary>
        /// The check on _flashcards uses the chapter loaded last, not the pages passed in. It
        /// returns false only when the store call throws, after logging the exception. With no
        /// cards loaded it returns true without touching the store.
        /// </summary>
        public bool UpdateSectionRatings(int chapterId, string chapterName, int startPageNumber, int endPageNumber)
        {
            if (this._flashcards.Count > 0)
            {
                try
                {
                    CustomDataStore.Instance.UpdateSectionFlashCardRatings(Fcm.ProudctId, startPageNumber, endPageNumber);
                }
                catch (Exception ex)
                {
                    LoggerFactory.Logger.LogError(ex);
                    return false;
                }
            }

            return true;
        }
        /// <summary>
        /// Counts the chapter's cards in the store without loading them, so _flashcards is left
        /// unchanged.
        /// </summary>
        public int GetTermCountForChapter(int chapterId)
        {
            var chapterModel = Fcm.Chapters.First(c => c.Id == chapterId);
            int chapterStart = chapterModel.FirstAbsPageForSection;
            int chapterEnd = chapterModel.LastAbsPageForSection;
            int numberOfFlashCards = CustomDataStore.Instance.GetNumberOfFlashcards(Fcm.ProudctId, chapterStart, chapterEnd);

            return numberOfFlashCards;
        }
    }
}
