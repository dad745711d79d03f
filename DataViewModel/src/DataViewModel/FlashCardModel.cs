/*
 * Holds the context for a flashcard session: the current chapter, the product id, the book's
 * chapter list and a page label. The constructor sets all four, and every one stays settable.
 * FlashCardDataViewModel reads Chapters to find page ranges and ProudctId for its store queries.
 */
using System.Collections.Generic;

using Evvezo.DataAccess.BookReader;

namespace DataViewModel
{
    public class FlashCardModel
    {
        private EnhancedContentSectionDAOView _curChapter;
        private string _productId;
        private List<EnhancedContentSectionDAOView> _chapters;

        public FlashCardModel(EnhancedContentSectionDAOView curChapter, string productId, List<EnhancedContentSectionDAOView> EnhancedContent, string pageLabel)
        {
            _curChapter = curChapter;
            _productId = productId;

            // Only the reference is stored, so later changes the caller makes to this list show
            // here.
            _chapters = EnhancedContent;
            PageLabel = pageLabel;
        }

        public EnhancedContentSectionDAOView curChapter
        {
            get
            {
                return _curChapter;
            }
            set
            {
                _curChapter = value;
            }
        }

        public string ProudctId
        {
            get
            {
                return _productId;
            }
            set
            {
                _productId = value;
            }
        }

        public List<EnhancedContentSectionDAOView> Chapters
        {
            get { return _chapters; }
            set { _chapters = value; }
        }

        public string PageLabel { set; get; }
    }
}
