/*
 * ContentDAO holds one content record as private fields behind public properties, and can be
 * filled from a dynamic object whose members are looked up by name at run time. That constructor
 * copies only part of the record: the numeric ids and the encryption flag fall back to 0 when
 * null, strings are copied as given, and the artbox, pen layer and timestamp values keep their
 * defaults until set. ContentDAOView is a separate holder for a book title, a thumbnail directory
 * and a list of page numbers.
 */
using System;
using System.Collections.Generic;

namespace Evvezo.DataAccess.BookReader
{
    public class ContentDAO
    {
        private Int64 _id;
        private string _name;
        private Int64 _content_type_id;
        private string _format;
        private string _status;
        private string _file_path;
        private string _thumbnail_dir_path;
        private string _product_id;
        private Int64 _is_encrypted;
        private Int64 _artbox_left_pos;
        private Int64 _artbox_top_pos;
        private Int64 _artbox_width;
        private Int64 _artbox_height;
        private Int64 _pen_layer_apply_transp_to_all;
        private double _pen_layer_transparency;
        private string _kind;
        private string _old_product_id;

        public ContentDAO()
        {
        }

        /// <summary>
        /// A null argument leaves every field at its default. Otherwise each member access is bound
        /// at run time, so a source object without one of these members fails when this constructor
        /// runs.
        /// </summary>
        public ContentDAO(dynamic o)
        {

            if (o != null)
            {
                // The ?? applies before the cast, so a null id becomes 0 and a present numeric
                // value is converted to Int64.
                this._id = (Int64)(o.id ?? 0);
                this._name = o.name;
                this._content_type_id = (Int64)(o.content_type_id ?? 0);

                this._format = o.format;
                this._status = o.status;
                this._file_path = o.file_path;
                this._thumbnail_dir_path = o.thumbnail_dir_path; // may be null

                this._product_id = o.product_id; // may be null
                this._is_encrypted = (Int64)(o.is_encrypted ?? 0);
                this._kind = o.kind;
                this._old_product_id = o.old_product_id; // may be null
            }
        }

        public int Id
        {
            // The stored Int64 is narrowed to int on read; in an unchecked context 2147483648
            // comes back as -2147483648. The other int properties narrow the same way.
            get { return (int)this._id; }
            set { this._id = value; }
        }

        public string Name
        {
            get { return this._name; }
            set { this._name = value; }
        }

        public int Content_type_id
        {
            get { return (int)this._content_type_id; }
            set { this._content_type_id = value; }
        }

        public string Format
        {
            get { return this._format; }
            set { this._format = value; }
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

        public string Thumbnail_dir_path
        {
            get { return this._thumbnail_dir_path; }
            set { this._thumbnail_dir_path = value; }
        }

        public string Product_id
        {
            get { return this._product_id; }
            set { this._product_id = value; }
        }

        /// <summary>
        /// The dynamic constructor never sets this or Modified_ts, so both read 0 until assigned.
        /// </summary>
        public Int64 Created_ts
        {
            get;
            set;
        }

        public Int64 Modified_ts
        {
            get;
            set;
        }

        public int Is_encrypted
        {
            get { return (int)this._is_encrypted; }
            set { this._is_encrypted = value; }
        }

        /// <summary>
        /// The dynamic constructor does not fill the four artbox values, so they stay 0 unless set
        /// through these properties.
        /// </summary>
        public int Artbox_left_pos
        {
            get { return (int)this._artbox_left_pos; }
            set { this._artbox_left_pos = value; }
        }

        public int Artbox_top_pos
        {
            get { return (int)this._artbox_top_pos; }
            set { this._artbox_top_pos = value; }
        }

        public int Artbox_width
        {
            get { return (int)this._artbox_width; }
            set { this._artbox_width = value; }
        }

        public int Artbox_height
        {
            get { return (int)this._artbox_height; }
            set { this._artbox_height = value; }
        }

        public int Pen_layer_apply_transp_to_all
        {
            get { return (int)this._pen_layer_apply_transp_to_all; }
            set { this._pen_layer_apply_transp_to_all = value; }
        }

        /// <summary>
        /// The dynamic constructor does not fill this, so it reads 0.0 until assigned.
        /// </summary>
        public double Pen_layer_transparency
        {
            get { return this._pen_layer_transparency; }
            set { this._pen_layer_transparency = value; }
        }

        public string Kind
        {
            get { return this._kind; }
            set { this._kind = value; }
        }

        public string Old_product_id
        {
            get { return this._old_product_id; }
            set { this._old_product_id = value; }
        }
    }

    /// <summary>
    /// Holds summary values for a book and is not filled from ContentDAO by any code here.
    /// </summary>
    public class ContentDAOView
    {
        public string BookTitle { get; set; }

        public string ThumbnailDirectoryPath { get; set; }

        /// <summary>
        /// The constructor does not create this list, so it stays null until assigned.
        /// </summary>
        public List<int> PagesWithContent { get; set; }

        public ContentDAOView()
        {

        }
    }
}
