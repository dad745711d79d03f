using System.Collections.Generic;
using Evvezo.DataAccess.BookReader;

namespace DataViewModel
{
    /// <summary>
    /// The journal to show: the book, whose journal (UserId) and where the reader was in the book.
    /// </summary>
    public class JournalModel
    {
        public JournalModel(int contentId, string productId, int userId, EnhancedContentSectionDAOView currentChapter, string currentPage, List<EnhancedContentSectionDAOView> chapters)
        {
            ContentId = contentId;
            ProductId = productId;
            UserId = userId;
            CurrentChapter = currentChapter;
            CurrentPage = currentPage;
            Chapters = chapters;
        }

        public int ContentId { get; private set; }

        public string ProductId { get; private set; }

        /// <summary>
        /// Changed when the reader picks another user's shared journal.
        /// </summary>
        public int UserId { get; set; }

        public EnhancedContentSectionDAOView CurrentChapter { get; private set; }

        /// <summary>
        /// Label of the page the reader was on, e.g. "Page 12".
        /// </summary>
        public string CurrentPage { get; private set; }

        public List<EnhancedContentSectionDAOView> Chapters { get; private set; }
    }
}
