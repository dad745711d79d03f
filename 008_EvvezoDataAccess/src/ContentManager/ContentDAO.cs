using System;

namespace Evvezo.DataAccess.ContentManager
{
    /// <summary>
    /// One book of the library catalogue (the ContentManager content table). Unlike the reader's
    /// copy of the row, it carries the thumbnail file and the time the book was last opened.
    /// </summary>
    public class ContentDAO
    {
        private Int64 _id;
        private string _name;
        private string _status;
        private string _file_path;
        private string _thumbnail_file_path;
        private string _product_id;
        private string _kind;
        private Int64 _modified_ts;
        private Int64 _last_opened_ts;

        public ContentDAO()
        {
        }

        /// <summary>
        /// A null row leaves every field at its default; missing numbers become 0.
        /// </summary>
        public ContentDAO(dynamic o)
        {
            if (o != null)
            {
                this._id = (Int64)(o.id ?? 0);
                this._name = o.name;
                this._status = o.status;
                this._file_path = o.file_path;
                this._thumbnail_file_path = o.thumbnail_file_path;
                this._product_id = o.product_id;
                this._kind = o.kind;
                this._modified_ts = (Int64)(o.modified_ts ?? 0);
                this._last_opened_ts = (Int64)(o.last_opened_ts ?? 0);
            }
        }

        public int Id
        {
            get { return (int)this._id; }
            set { this._id = value; }
        }

        public string Name
        {
            get { return this._name; }
            set { this._name = value; }
        }

        public string Status
        {
            get { return this._status; }
            set { this._status = value; }
        }

        public string File_path
        {
            get { return this._file_path; }
            set { this._file_path = value; }
        }

        public string Thumbnail_file_path
        {
            get { return this._thumbnail_file_path; }
            set { this._thumbnail_file_path = value; }
        }

        public string Product_id
        {
            get { return this._product_id; }
            set { this._product_id = value; }
        }

        public string Kind
        {
            get { return this._kind; }
            set { this._kind = value; }
        }

        public Int64 Modified_ts
        {
            get { return this._modified_ts; }
            set { this._modified_ts = value; }
        }

        public Int64 Last_opened_ts
        {
            get { return this._last_opened_ts; }
            set { this._last_opened_ts = value; }
        }
    }
}
