/*
 * Holds one content section of a book for display: its id, name, labels, section type number and
 * the absolute first and last pages it spans. It is filled from explicit arguments, from a dynamic
 * row whose null id and page numbers become 0, or through the setters. ToString then chooses which
 * label to show.
 */
namespace Evvezo.DataAccess.BookReader
{
    public class EnhancedContentSectionDAOView
    {
        private long _id;
        private string _name;
        private string _shortLabel;
        private string _section_type_number;
        private long _firstAbsPageForSection;
        private long _lastAbsPageForSection;
        private string _stPageLabel;
        private string _lastPageLabel;
        private string _longLabel;

        /// <summary>
        /// Sets the id, name, short label, type number and first page only. The last page stays 0,
        /// and the long, start-page and last-page labels stay null until they are set.
        /// </summary>
        public EnhancedContentSectionDAOView(int id, string name, string shortLabel, string sectionTypeNumber, int firstAbsPageForSection)
        {
            _id = id;
            _name = name;
            ShortLabel = shortLabel;
            SectionTypeNumber = sectionTypeNumber;
            FirstAbsPageForSection = firstAbsPageForSection;
        }

        public EnhancedContentSectionDAOView()
        {
        }

        /// <summary>
        /// Reads contentSectionId, name, shortLabel, sectionNumber, firstAbsPageForSection and
        /// LastAbsPageForSection from x. A null id or page number becomes 0, and the labels not
        /// named here stay null.
        /// </summary>
        public EnhancedContentSectionDAOView(dynamic x)
        {
            _id = x.contentSectionId ?? 0;
            _name = (string)x.name;
            _shortLabel = (string)x.shortLabel;
            _section_type_number = (string)x.sectionNumber;
            _firstAbsPageForSection = x.firstAbsPageForSection ?? 0;
            _lastAbsPageForSection = x.LastAbsPageForSection ?? 0;
        }

        public string ShortLabel
        {
            get { return _shortLabel; }
            set { _shortLabel = value; }
        }

        public int Id
        {
            get
            {
                // The id is stored as a long but narrowed to int here, as are both page numbers in
                // their getters.
                return (int) _id;
            }
            set
            {
                _id = value;
            }
        }

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        public string SectionTypeNumber
        {
            get { return _section_type_number; }
            set { _section_type_number = value; }
        }

        public int FirstAbsPageForSection
        {
            get { return (int) _firstAbsPageForSection; }
            set
            {
                _firstAbsPageForSection = value;
            }
        }

        public int LastAbsPageForSection
        {
            get { return (int) _lastAbsPageForSection; }
            set { _lastAbsPageForSection = value; }
        }

        public string LongLabel
        {
            get { return _longLabel; }
            set { _longLabel = value; }
        }

        public string StPageLabel
        {
            get { return _stPageLabel; }
            set { _stPageLabel = value; }
        }

        public string LastPageLabel
        {
            get { return _lastPageLabel; }
            set { _lastPageLabel = value; }
        }

        public override string ToString()
        {
            // A null or empty long label falls back to the short label, which may itself be null.
            if (string.IsNullOrEmpty(LongLabel))
            {
                return ShortLabel;
            }
            return LongLabel;
        }
    }
}
