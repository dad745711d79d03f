/*
 * Holds one journal asset record. The dynamic constructor copies named members of a source object
 * into long and string fields, and the properties expose them, narrowing most numbers to int while
 * the two timestamps stay long. The class has no logic of its own, so callers either fill it from
 * a source object or set each property in any order.
 */
namespace Evvezo.DataAccess.Journal
{
    public class JournalAssetDAOView 
    {
        /// <summary>
        /// Numeric values are stored as long, so a value read from the source keeps its full width
        /// until a property narrows it.
        /// </summary>
        long _id;
        long _journal_asset_markup_id;
        long _hidden;        
        long _standaloneentry;
        string _asset_file_path;
        string _image_file_path;
        long _width;
        long _height;
        string _text;
        string _unique_id;        
        string _htmltext;
        string _assetdatatype;
        long _bookformatenabled;

        long _created_ts;
        long _modified_ts;
        long _page_Index;
        long _ugc_Type;
        long _contentBlockOrder;

        /// <summary>
        /// Leaves every long field at 0 and every string field null, which matches what the dynamic
        /// constructor produces when every member it defaults with ?? is null.
        /// </summary>
        public JournalAssetDAOView()
        {
        }

        /// <summary>
        /// Member names are resolved at runtime, not at compile time. Each numeric member except
        /// the two timestamps goes through ?? 0, so null becomes 0. String members are copied as
        /// given and may stay null.
        /// </summary>
        public JournalAssetDAOView(dynamic o)
        {
            _id = o.id ?? 0;
            _journal_asset_markup_id = o.journal_asset_markup_id ?? 0;
            _hidden = o.hidden ?? 0;            
            _standaloneentry = o.standaloneentry ?? 0;
            _asset_file_path = o.asset_file_path;
            _image_file_path = o.image_file_path;
            _width = o.width ?? 0;
            _height = o.height ?? 0;
            _text = o.text;            
            _unique_id = o.unique_id;            
            _htmltext = o.htmltext;            
            _assetdatatype = o.assetdatatype;            
            _bookformatenabled = o.bookformatenabled ?? 0;            

            // Neither timestamp has a ?? default, so the source must supply a value here that
            // converts to long.
            _created_ts = o.created_ts;
            _modified_ts = o.modified_ts;
            _page_Index = o.page_Index ?? 0;
            _ugc_Type = o.ugc_type ?? 0;
            _contentBlockOrder = o.contentBlockOrder ?? 0;
        }

        /// <summary>
        /// The getter narrows the stored long to int, and in an unchecked context a larger value
        /// wraps, so 2147483648 reads back as -2147483648. The setter widens an int, so a value set
        /// through this property always reads back unchanged.
        /// </summary>
        public int PageIndex
        {   
            get { return (int)_page_Index; }
            set { _page_Index = value; }
        }            

        public int Id
        {
            get { return (int)_id; }
            set{ _id = value; }
        }

        public int Journal_asset_markup_id
        {
            get { return (int)_journal_asset_markup_id; }
            set { _journal_asset_markup_id = value; }
        }

        public int Hidden
        {
            get { return (int)_hidden; }
            set { _hidden = value; }
        }        

        public int Standaloneentry
        {
            get { return (int)_standaloneentry; }
            set { _standaloneentry = value; }
        }

        public string Asset_file_path
        {
            get { return _asset_file_path; }
            set { _asset_file_path = value; }
        }

        public string Image_file_path
        {
            get { return _image_file_path; }
            set { _image_file_path = value; }
        }

        public int Width
        {
            get { return (int)_width; }
            set { _width = value; }
        }

        public int Height
        {
            get { return (int)_height; }
            set { _height = value; }
        }

        public string Text
        {
            get { return _text; }
            set { _text = value; }
        }

        public string Unique_id
        {
            get { return _unique_id; }
            set { _unique_id = value; }
        }
        
        public string Htmltext
        {
            get { return _htmltext; }
            set { _htmltext = value; }
        }
        
        public string Assetdatatype
        {
            get { return _assetdatatype; }
            set { _assetdatatype = value; }
        }
        
        public int Bookformatenabled
        {
            get { return (int)_bookformatenabled; }
            set { _bookformatenabled = value; }
        }

        /// <summary>
        /// Both timestamps stay long from field to property, so reading them never narrows the
        /// value.
        /// </summary>
        public long Created_ts
        {
            get { return _created_ts; }
            set { _created_ts = value; }
        }

        public long Modified_ts
        {
            get { return _modified_ts; }
            set { _modified_ts = value; }
        }

        public int ContentBlockOrder
        {
            get { return (int)_contentBlockOrder; }
            set { _contentBlockOrder = value; }
        }
        public int Ugc_Type
        {
            get { return (int)_ugc_Type; }
            set { _ugc_Type = value; }
        }
    }
}
