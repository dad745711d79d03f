/*
 * Maps a section row holding a content id, a name, a pages string and two timestamps.
 * BookSectionObject copies these values in its constructor.
 */
using System;

namespace Evvezo.DataAccess.BookReader
{
    public class SectionsDAO
    {
        private Int64 _id;
        private Int64 _content_id;
        private String _section_name;
        private String _section_pages;
        private Int64 _created_ts;
        private Int64 _modified_ts;

        /// <summary>
        /// Narrowing cast on read: only ids within the Int32 range come back unchanged. The
        /// timestamps below skip this cast and keep their full 64 bits.
        /// </summary>
        public int Id
        {
            get { return (Int32)_id; }
            set { _id = value; }
        }

        public int Content_id 
        {
            get { return (Int32)_content_id; }
            set { _content_id = value; }
        }

        public string Section_name
        {
            get { return _section_name; }
            set { _section_name = value; }
        }

        public String Section_pages 
        {
            get { return _section_pages; }
            set { _section_pages = value; }
        }
        
        public Int64 Created_ts 
        {
            get { return _created_ts; }
            set { _created_ts = value; }
        }

        public Int64 Modified_ts 
        {
            get { return _modified_ts; }
            set { _modified_ts = value; }
        }

    }
}
