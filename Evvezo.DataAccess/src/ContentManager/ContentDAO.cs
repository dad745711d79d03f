using System;

namespace Evvezo.DataAccess.ContentManager
{
    /// <summary>
    /// One book of the library catalogue (the ContentManager content table): the reader's copy of
    /// the row, plus the thumbnail file, the modification time and the time the book was last opened.
    /// </summary>
    public class ContentDAO : BookReader.ContentDAO
    {
        /// <summary>
        /// A null row leaves every field at its default; missing numbers become 0.
        /// </summary>
        public ContentDAO(dynamic o) : base((object)o)
        {
            if (o != null)
            {
                this.Thumbnail_file_path = o.thumbnail_file_path;
                this.Modified_ts = (Int64)(o.modified_ts ?? 0);
                this.Last_opened_ts = (Int64)(o.last_opened_ts ?? 0);
            }
        }

        public string Thumbnail_file_path { get; set; }

        public Int64 Last_opened_ts { get; set; }
    }
}
