/*
 * Bundles copied content with its source book's details and the copying user, so the copy pipeline
 * can carry them as one object. The static From helpers build the BookDetails, from a book model
 * or from separate values, and wrap it with the content.
 */
namespace Evvezo.Content.ViewModel.CopyPaste
{
    /// <summary>
    /// DrmAttributes is not set by the constructor; the controller fills it in during validation.
    /// </summary>
    public class CopyContent<T> : ICopyContent<T>
    {
        public T Content { get; set; }
        public BookDetails BookDetails { get; set; }
        public NativeReader.DrmAttributes DrmAttributes { get; set; }
        public string UserId { get; set; }

        public CopyContent(T content, BookDetails bookDetails, string userId)
        {
            Content = content;
            BookDetails = bookDetails;
            UserId = userId;
        }

    }

    public class BookDetails
    {
        /// <summary>
        /// The controller uses this to look up the book's DRM attributes before validation.
        /// </summary>
        public string ProductId { get; set; }
        /// <summary>
        /// Inserted as {0} in the notification shown when the publisher refuses copying.
        /// </summary>
        public string BookName { get; set; }
        public string Isbn { get; set; }
        /// <summary>
        /// When true, the controller lets the copy through without running any validator.
        /// </summary>
        public bool IsOobe { get; set; }

        public BookDetails(string productId, string bookName, string isbn, bool isOobe)
        {
            ProductId = productId;
            BookName = bookName;
            Isbn = isbn;
            IsOobe = isOobe;
        }
    }

    /// <summary>
    /// Sharing the generic class's name lets callers write CopyContent.From(...) with T inferred
    /// from the content argument.
    /// </summary>
    public static class CopyContent
    {
        /// <summary>
        /// Takes the title from the book model as the book name; the ISBN is passed in separately.
        /// </summary>
        public static CopyContent<T> From<T>(DataViewModel.BookModel bookModel, string isbn, string userId, T content)
        {
            var bookDetails = 
                new BookDetails(bookModel.ProductId, bookModel.Title, isbn, bookModel.IsOOBE);

            var copyContent = new CopyContent<T>(content, bookDetails, userId);
            return copyContent;
        }

        public static CopyContent<T> From<T>(string productId, string bookName, string isbn, bool isOobe, string userId, T content)
        {
            var bookDetails =
                new BookDetails(productId, bookName, isbn, isOobe);

            var copyContent = new CopyContent<T>(content, bookDetails, userId);
            return copyContent;
        }
    }
}
