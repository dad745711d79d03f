/*
 * Builds a section view from a SectionsDAO row and gives it an initially empty list of smart
 * links. Ids, name, pages string and timestamps are copied once at construction. The 64-bit
 * timestamps widen to Double without loss for ordinary values. Later changes to the DAO do not
 * reach this object.
 */
using System;
using System.Collections.Generic;

namespace Evvezo.DataAccess.BookReader
{
    public class BookSectionObject
    {
        public int SectionId
        {
            get;
            set; 
        }

        public int ContentId
        {
            get;
            set; 
        }

        public string SectionName
        {
            get;
            set; 
        }

        public string SectionPages
        {
            get;
            set; 
        }

        public Double CreatedTs 
        {
            get;
            set; 
        }

        public Double ModifiedTs
        {
            get;
            set; 
        }

        /// <summary>
        /// Callers add links to this list. The private setter keeps the list itself from being
        /// replaced.
        /// </summary>
        public List<SmartLinkBaseObject> Links
        {
            get; 
            private set; 
        }

        public BookSectionObject(SectionsDAO aDAO)
        {
            this.SectionId = aDAO.Id;
            this.ContentId = aDAO.Content_id;
            this.SectionName = aDAO.Section_name;
            this.SectionPages = aDAO.Section_pages;
            this.CreatedTs = aDAO.Created_ts;
            this.ModifiedTs = aDAO.Modified_ts;
            this.Links = new List<SmartLinkBaseObject>();
        }
    }
}
