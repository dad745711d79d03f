using DataViewModel;
using Evvezo.TextBooks.Drm;
using Evvezo.TextBooks.Helpers;

namespace Evvezo.TextBooks.Common
{
    /// <summary>
    /// Book jacket actions of the desktop program: a book opens through the licence check into the
    /// reader. The desktop program has no gallery page, so the gallery is the reader too.
    /// </summary>
    public class Win7BookJacketActions : BookJacketActions
    {
        public Win7BookJacketActions(ICommonApplication currentApplication)
            : base(currentApplication)
        {
        }

        protected override void NavigateToBookGallery(BookModel book)
        {
            OpenBookInReader(book);
        }

        protected override void OpenBookInReader(BookModel book)
        {
            var navData = new BookReaderNavigationData(book);
            new DrmCheckAllowOpenReader(book.ProductId).HandleOpeningReader(() =>
            {
                NavigationController.Instance.NavigateToBookContext(PageType.BookReader, navData);
                return true;
            });
        }
    }
}
