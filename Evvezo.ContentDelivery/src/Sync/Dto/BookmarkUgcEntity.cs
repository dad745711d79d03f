/*
 * A settable bookmark record that pairs a content markup reference with a bookmark name and prints
 * both as bracketed text.
 */
namespace Evvezo.ContentDelivery.Sync.Dto
{
    using Evvezo.DataAccess.BookReader;

    public class BookmarkUgcEntity : IUgcEntity
    {
        public ContentMarkupDAO ContentMarkup { get; set; }

        public string BookmarkName { get; set; }

        /// <summary>
        /// The label reads SyncInnerBookmarkDto, not the class name, and null values print as empty
        /// text.
        /// </summary>
        public override string ToString()
        {
            return "SyncInnerBookmarkDto [contentMarkup=" + ContentMarkup + ", name=" + BookmarkName + "]";
        }
    }
}
