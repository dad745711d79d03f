/*
 * Holds one highlight together with its attached sticky note as a flat row. The dynamic-record
 * constructor copies named columns into private fields, and the properties expose those fields.
 * Numeric fields are kept as long but read back as int. The parameterless constructor leaves every
 * field at its default, so callers can fill the properties one by one.
 */
namespace Evvezo.DataAccess.BookReader
{
    public class HighlightDAOView
    {

        private string highlightGUID;
        private string stickyNoteGUID;
        private long highlightContentMarkupId;
        private long stickyNoteContentMarkupId;
        private long stickyNoteType;
        private long highlightType;
        private string highlightText;
        private string stickyNoteText;
        private string startPosition;
        private long pageIndex;
        /// <summary>
        /// Set only through HighlightId; the dynamic constructor has no column for it, so it stays
        /// 0 until a caller sets it.
        /// </summary>
        private int _highlightId;

        public HighlightDAOView() { }

        /// <summary>
        /// Reads columns by name at run time. Numeric columns use ?? 0, so a null column becomes 0
        /// instead of failing the conversion to long. String columns are copied as they are and may
        /// stay null.
        /// </summary>
        public HighlightDAOView(dynamic o)
        {
            // The record's Parent column is the highlight's GUID, and its Child column is the
            // sticky note's GUID.
            highlightGUID = o.Parent;
            stickyNoteGUID = o.Child;
            highlightContentMarkupId = o.highlight_Content_markup_id ?? 0;
            stickyNoteContentMarkupId = o.sticky_note_content_markup_id ?? 0;
            stickyNoteType = o.sticky_note_type ?? 0;
            highlightType = o.highlight_type ?? 0;
            highlightText = o.highlight_text;
            stickyNoteText = o.sticky_note_text;
            startPosition = o.highlight_start_position;
            pageIndex = o.absolute_page_number ?? 0;
        }

        public string HighlightGUID
        {
            get
            {
                return highlightGUID;
            }
            set
            {
                highlightGUID = value;
            }
        }

        public string StickyNoteGUID
        {
            get
            {
                return stickyNoteGUID;
            }
            set
            {
                stickyNoteGUID = value;
            }
        }

        /// <summary>
        /// The value is stored as long but returned through an int cast, so a stored number beyond
        /// int range does not come back unchanged. The same holds for the markup id and type
        /// properties below.
        /// </summary>
        public int PageIndex
        {
            get
            {
                return (int)pageIndex;
            }
            set
            {
                pageIndex = value;
            }
        }

        public int HighlightContentMarkupId
        {
            get
            {
                return (int)highlightContentMarkupId;
            }
            set
            {
                highlightContentMarkupId = value;
            }
        }

        public int StickyNoteContentMarkupId
        {
            get
            {
                return (int)stickyNoteContentMarkupId;
            }
            set
            {
                stickyNoteContentMarkupId = value;
            }
        }

        public int HighlightType
        {
            get
            {
                return (int)highlightType;
            }
            set
            {
                highlightType = value;
            }
        }

        public int StickyNoteType
        {
            get
            {
                return (int)stickyNoteType;
            }
            set
            {
                stickyNoteType = value;
            }
        }

        public string HighlightText
        {
            get
            {
                return highlightText;
            }
            set
            {
                highlightText = value;
            }
        }

        public string StickyNoteText
        {
            get
            {
                return stickyNoteText;
            }
            set
            {
                stickyNoteText = value;
            }
        }

        public string StartPosition
        {
            get
            {
                return startPosition;
            }
            set
            {
                startPosition = value;
            }
        }

        public int HighlightId
        {
            get
            {
                return _highlightId;
            }
            set
            {
                _highlightId = value;
            }
        }
    }
}
