/*
 * Builds a table-of-contents tree by recursion from nested dictionaries, with one TocEntry per
 * node. The same label-to-index map is passed unchanged to every level and turns each entry's page
 * label into a PDF page number. The keys level, page_number, type_id, type_name, type_short_name
 * and children are required. The keys name, type_number, created_by and created_date are optional
 * and default to empty strings. No value can be changed after construction.
 */
using System;
using System.Collections.Generic;

namespace Evvezo.ContentDelivery.Processing
{
    public class TocEntry
    {
        private List<TocEntry> _children = new List<TocEntry>();
        int _level;
        string _name;
        string _page_number;
        string _type_id;
        string _type_name;
        string _type_number;
        string _type_short_name;
        string _created_by;
        string _created_date;
        int pdfPageNumber;

        /// <summary>
        /// A missing required key throws KeyNotFoundException, and a value of the wrong type throws
        /// InvalidCastException. Either aborts the whole tree being built.
        /// </summary>
        public TocEntry(Dictionary<string, object> obj, Dictionary<string, int> pageLabelAndIndexMap)
        {
            // The value is turned into text first, so both a number and a numeric string work; "3"
            // gives 3. Non-numeric text throws FormatException.
            _level = Convert.ToInt32(obj["level"].ToString());
            if (obj.ContainsKey("name"))
            {
                _name = (string)obj["name"];
            }
            else
            {
                _name = string.Empty;
            }
            // A numeric page number such as 12 becomes "12" and is looked up in the map under that
            // label.
            _page_number = obj["page_number"].ToString();
            _type_id = obj["type_id"].ToString();
            _type_name = (string)obj["type_name"];
            if (obj.ContainsKey("type_number"))
            {
                _type_number = obj["type_number"].ToString();
            }
            else
            {
                _type_number = string.Empty;
            }
            _type_short_name = (string)obj["type_short_name"];
            // A label not found in the map falls back to page 1, so it cannot be told apart from a
            // label that really maps to 1.
            if (pageLabelAndIndexMap.ContainsKey(_page_number))
            {
                pdfPageNumber = pageLabelAndIndexMap[_page_number];
            }
            else
            {
                pdfPageNumber = 1;
            }
            if (obj.ContainsKey("created_by"))
            {
                _created_by = (string)obj["created_by"];
            }
            else
            {
                _created_by = string.Empty;
            }
            if (obj.ContainsKey("created_date"))
            {
                _created_date = (string)obj["created_date"];
            }
            else
            {
                _created_date = string.Empty;
            }
            // Each child must be a Dictionary<string, object>, or the foreach cast throws. The
            // recursion goes as deep as the nesting, and an entry with an empty children list is a
            // leaf.
            List<Object> children = (List<Object>)obj["children"];
            foreach (Dictionary<string, object> child in children)
            {
                _children.Add(new TocEntry(child, pageLabelAndIndexMap));
            }
        }

        private string getString(List<Object> pdfPages, string field)
        {
            return "";
        }

        public List<TocEntry> Children
        {
            get { return _children; }
            set { }
        }

        public int Level
        {
            get { return _level; }
            set { }
        }

        /// <summary>
        /// Name and CreatedDate have no setter, and the others have empty setters, so every value
        /// here is read-only in effect.
        /// </summary>
        public string Name
        {
            get { return _name; }
        }

        public string PageNumber
        {
            get { return _page_number; }
            set { }
        }

        public string TypeId
        {
            get { return _type_id; }
            set { }
        }

        public string TypeName
        {
            get { return _type_name; }
            set { }
        }

        public string TypeNumber
        {
            get { return _type_number; }
            set { }
        }

        public string TypeShortName
        {
            get { return _type_short_name; }
            set { }
        }

        public string CreatedBy
        {
            get { return _created_by; }
            set { }
        }

        public string CreatedDate
        {
            get { return _created_date; }
        }

        public int PdfPageNumber
        {
            get { return pdfPageNumber; }
            set { }
        }

        public override string ToString()
        {
            string strRep = string.Format("\nClassType:{0}\n Entry[children={1}, level={2}, name={3}, page_number={4}, type_id={5}, type_name={6}, type_number={7}, type_short_name={8}, created_by={9}, created_date={10}, pdfPageNumber={11}]", GetType(), _children, _level, _name, _page_number, _type_id, _type_name, _type_number, _type_short_name, _created_by, _created_date, pdfPageNumber);
            return strRep;
        }
    }
}
