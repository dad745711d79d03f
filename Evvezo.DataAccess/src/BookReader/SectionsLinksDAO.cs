/*
 * Holds a row id, a section id and a link id. Each is stored as Int64 and narrowed to int when
 * read.
 */
using System;

namespace Evvezo.DataAccess.BookReader
{
    public class SectionsLinksDAO
    {
        private Int64 _id;
        private Int64 _sections_id;
        private Int64 _links_id;

       public int Id
        {
            get { return (Int32)_id; }
            set { _id = value; }
        }

        public int Sections_id 
        {
            get { return (Int32)_sections_id; }
            set { _sections_id = value; }
        }

        public int Links_id 
        {
            get { return (Int32)_links_id; }
            set { _links_id = value; }
        }
    }
}
