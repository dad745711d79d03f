/*
 * Holds one journal asset record as plain fields, filled either through the setters or in one step
 * from a dynamic row object whose members the second constructor reads by name. Numeric values are
 * stored as long but exposed as int, and the two timestamps are kept as double.
 */
namespace Evvezo.DataAccess.Journal
{
	public class JournalAssetDAO
	{
		/// <summary>
		/// Leaves every long and double field at 0 and every string field at null until the setters
		/// are called.
		/// </summary>
		public JournalAssetDAO()
		{
        }

        /// <summary>
        /// Reads each member by its exact name, mixing snake_case and camelCase keys such as
        /// standAloneEntry and htmlText, so the source object must use these spellings. Where a
        /// numeric member is null, ?? substitutes 0; string members pass null through unchanged.
        /// </summary>
        public JournalAssetDAO(dynamic o)
        {
            this._id = o.id ?? 0;
            this._journal_asset_markup_id = o.journal_asset_markup_id ?? 0;
            this._hidden = o.hidden ?? 0;
            this._standaloneentry = o.standAloneEntry ?? 0;
            this._asset_file_path = o.asset_file_path;
            this._image_file_path = o.image_file_path;
            this._width = o.width ?? 0;
            this._height = o.height ?? 0;
            this._text = o.text;
            this._unique_id = o.unique_id;
            this._htmltext = o.htmlText;
            this._assetdatatype = o.assetDataType;
            this._bookformatenabled = o.bookFormatEnabled ?? 0;
            // Unlike the numeric members above, the timestamps have no ?? fallback, so a null
            // value here fails the runtime conversion to double and throws.
            this._created_ts = o.created_ts;
            this._modified_ts = o.modified_ts;
        }

        public int Id
        {
            // The stored long is narrowed with a cast, and the other int getters do the same; in
            // the default unchecked context a stored 2147483648 comes back as -2147483648 rather
            // than throwing.
            get { return (int)_id; }
            set { _id = value; }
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

        public double Created_ts
        {
            get { return _created_ts; }
            set { _created_ts = value; }
        }

        public double Modified_ts
        {
            get { return _modified_ts; }
            set { _modified_ts = value; }
        }

        #region Private variables

        /// <summary>
        /// Stored as long so the dynamic constructor can take 64-bit values, while the int setters
        /// widen implicitly on assignment.
        /// </summary>
        private long _id;
        private long _journal_asset_markup_id;
        private long _hidden;
        private long _standaloneentry;
        private string _asset_file_path;
        private string _image_file_path;
        private long _width;
        private long _height;
        private string _text;
        private string _unique_id;
        private string _htmltext;
        private string _assetdatatype;
        private long _bookformatenabled;
        private double _created_ts;
        private double _modified_ts;

        #endregion
    }
}
