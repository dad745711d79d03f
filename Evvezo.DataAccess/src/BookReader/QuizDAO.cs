/*
 * Maps a quiz row: its content, the absolute page it sits on, and a bounding box given by two
 * corners. Every field is stored as Int64 but read and written as int.
 */
using System;

namespace Evvezo.DataAccess.BookReader
{
    public class QuizDAO
    {
        private Int64 _id;
        private Int64 _content_id;
        private Int64 _absolute_page_number;
        private Int64 _bbox_x0;
        private Int64 _bbox_y0;
        private Int64 _bbox_x1;
        private Int64 _bbox_y1;

        /// <summary>
        /// Each getter here narrows the stored Int64 with a cast, so a value outside the Int32
        /// range does not read back unchanged.
        /// </summary>
        public int Id
        {
            get { return (Int32)_id;}
            set { _id = value; }
        }

        public int Content_id 
        {
            get { return (Int32)_content_id; }
            set { _content_id = value; }
        }

        public int Absolute_page_number
        {
            get { return (Int32)_absolute_page_number; }
            set { _absolute_page_number = value; }
        }

        public int Bbox_x0 
        {
            get { return (Int32)_bbox_x0; }
            set { _bbox_x0 = value; }
        }
        
        public int Bbox_y0 
        {
            get { return (Int32)_bbox_y0; }
            set { _bbox_y0 = value; }
        }

        public int Bbox_x1 
        {
            get { return (Int32)_bbox_x1; }
            set { _bbox_x1 = value; }
        }

        public int Bbox_y1 
        {
            get { return (Int32)_bbox_y1; }
            set { _bbox_y1 = value; }
        }
    }
}
