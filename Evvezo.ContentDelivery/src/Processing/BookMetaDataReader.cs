using System;
using System.Collections.Generic;
using Misc;

namespace Evvezo.ContentDelivery.Processing
{
    /// <summary>
    /// Reads a book's &lt;productId&gt;_snapshot.json: title, publisher, ISBN and creation time at the
    /// top level, the PDF file with its page labels and page geometry under "pdf_file", and the
    /// nested table of contents under "toc".
    /// </summary>
    public class BookMetaDataReader
    {
        string _bookTitle;

        long _createdDate;

        string _publisherName;

        string _isbn;

        PdfFile _pdfFile;

        List<TocEntry> _tocEntries = new List<TocEntry>();

        Dictionary<int, PageInfo> _pdfLabels = new Dictionary<int, PageInfo>();

        /// <summary>
        /// The snapshot must hold "pdf_file"; "title" falls back to empty, "publisher" and "isbn" to
        /// null, "created_date" to the current time and "toc" to no entries.
        /// </summary>
        public BookMetaDataReader(string json)
        {
            Dictionary<string, object> snapshot = JsonUtils.deserializeToDictionary(json);

            _bookTitle = snapshot.ContainsKey("title") ? snapshot["title"].ToString() : string.Empty;
            _publisherName = snapshot.ContainsKey("publisher") ? snapshot["publisher"].ToString() : null;
            _isbn = snapshot.ContainsKey("isbn") ? snapshot["isbn"].ToString() : null;
            _createdDate = snapshot.ContainsKey("created_date") ? Convert.ToInt64(snapshot["created_date"]) : DateTimeUtils.ConvertToUnixTimeSTamp(DateTime.Now);

            _pdfFile = new PdfFile((Dictionary<string, object>)snapshot["pdf_file"]);

            // Page numbers are 1-based and follow the label list; a page without geometry in
            // pdf_pages gets an empty one.
            Dictionary<string, int> pageLabelAndIndexMap = new Dictionary<string, int>();
            for (int i = 0; i < _pdfFile.PageLabels.Count; i++)
            {
                PdfPage page = i < _pdfFile.PdfPages.Count ? _pdfFile.PdfPages[i] : new PdfPage();
                _pdfLabels.Add(i + 1, new PageInfo(_pdfFile.PageLabels[i], page));
                if (!pageLabelAndIndexMap.ContainsKey(_pdfFile.PageLabels[i]))
                {
                    pageLabelAndIndexMap.Add(_pdfFile.PageLabels[i], i + 1);
                }
            }

            if (snapshot.ContainsKey("toc"))
            {
                foreach (Dictionary<string, object> entry in (List<object>)snapshot["toc"])
                {
                    _tocEntries.Add(new TocEntry(entry, pageLabelAndIndexMap));
                }
            }
        }

        public string BookTitle
        {
            get { return _bookTitle; }
        }

        public long CreatedDate
        {
            get { return _createdDate; }
        }

        public string PublisherName
        {
            get { return _publisherName; }
        }

        public string ISBN
        {
            get { return _isbn; }
        }

        /// <summary>
        /// Page number to label and geometry, keyed 1 to the page count.
        /// </summary>
        public Dictionary<int, PageInfo> PdfLabels
        {
            get { return _pdfLabels; }
        }

        /// <summary>
        /// The whole table of contents in reading order: each entry is followed by its children.
        /// </summary>
        public List<TocEntry> getTableOfContentsasList()
        {
            List<TocEntry> result = new List<TocEntry>();
            addTocEntries(_tocEntries, result);
            return result;
        }

        private void addTocEntries(List<TocEntry> entries, List<TocEntry> result)
        {
            foreach (TocEntry entry in entries)
            {
                result.Add(entry);
                addTocEntries(entry.Children, result);
            }
        }

        /// <summary>
        /// Takes the JSON a cover was announced with and returns the plain values of its
        /// "bookData" object; nested objects and lists are left out.
        /// </summary>
        public Dictionary<string, object> ParseBookData(dynamic bookData)
        {
            Dictionary<string, object> result = new Dictionary<string, object>();
            Dictionary<string, object> announcement = JsonUtils.deserializeToDictionary((string)bookData.ToString());
            if (announcement.ContainsKey("bookData") && announcement["bookData"] is Dictionary<string, object>)
            {
                foreach (KeyValuePair<string, object> pair in (Dictionary<string, object>)announcement["bookData"])
                {
                    if (!(pair.Value is Dictionary<string, object>) && !(pair.Value is List<object>))
                    {
                        result.Add(pair.Key, pair.Value);
                    }
                }
            }
            return result;
        }
    }
}
