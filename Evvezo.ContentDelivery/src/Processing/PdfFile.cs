/*
 * Builds a file record from a dictionary of parsed values. The created_date,
 * data_storage_reference_id and id entries must be strings. pageLabels and pdf_pages must both be
 * lists of objects. A missing key throws KeyNotFoundException, and a wrong type throws
 * InvalidCastException. The property setters discard their values.
 */
using System;
using System.Collections.Generic;

namespace Evvezo.ContentDelivery.Processing
{
    public class PdfFile
    {
        string _created_date;

        string _data_storage_reference_id;

        string _id;

        List<string> _page_labels = new List<string>();

        List<PdfPage> _pdf_pages = new List<PdfPage>();

        public PdfFile(Dictionary<string, object> obj)
        {
            _created_date = (string)obj["created_date"];
            _data_storage_reference_id = (string)obj["data_storage_reference_id"];
            _id = (string)obj["id"];

            // Each label is stored as its ToString text, and each page element must itself be a
            // Dictionary<string, object>, which is passed on to PdfPage.
            List<Object> pageLabelsList = (List<Object>)obj["pageLabels"];
            List<Object> pageList = (List<Object>)obj["pdf_pages"];
            // Labels and pages go into separate lists, and nothing checks that the two lists have
            // the same length.
            foreach (var page in pageLabelsList)
            {
                _page_labels.Add(page.ToString());
            }
            foreach (var page in pageList)
            {
                _pdf_pages.Add(new PdfPage((Dictionary<string, object>)page));
            }
        }

        public string CreatedDate
        {
            get { return _created_date; }
            set { }
        }

        public string DataStorageReferenceId
        {
            get { return _data_storage_reference_id; }
            set { }
        }

        public String ID
        {
            get { return _id; }
            set { }
        }

        public List<string> PageLabels
        {
            // Returns the live list, so a caller can still change its contents even though the
            // setter does nothing.
            get { return _page_labels; }
            set { }
        }

        public List<PdfPage> PdfPages
        {
            get { return _pdf_pages; }
            set { }
        }

        public override string ToString()
        {
            string strRep = string.Format("\nClassType:{0}\n File[created_date={1}, data_storage_reference_id={2}, id={3}]", GetType(), _created_date, _data_storage_reference_id, _id);
            return strRep;
        }
    }
}
