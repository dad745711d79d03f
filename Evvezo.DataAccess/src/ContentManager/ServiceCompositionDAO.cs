/*
 * Three plain data holders for record rows. Each can be built empty and filled through its
 * properties, or built from a dynamic object whose lowercase members (id, name, product_id,
 * term_id and so on) are read by name at runtime. The classes share no state and do not call one
 * another, and every property reads or writes one private field.
 */
namespace Evvezo.DataAccess.ContentManager
{
    public class EducationalInstitutionsDAO
    {
        #region Public Constructors

        public EducationalInstitutionsDAO() { }

        public EducationalInstitutionsDAO(dynamic x)
        {
            // Unlike the numeric fields in the other two classes, id has no ?? fallback, so a null
            // id cannot be converted to the long field at runtime.
            this._id = x.id;
            this._name = x.name;
            this._state = x.state;
            this._state_text = x.state_text;

        }
        #endregion

        #region Private Fields

        private long _id;
        private string _name;
        private string _state;
        private string _state_text;
        #endregion
        #region Public Properties

        public long Id { get { return _id; } set { this._id = value; } }
        public string Name { get { return _name; } set { this._name = value; } }
        public string State { get { return _state; } set { this._state = value; } }
        public string State_text { get { return _state_text; } set { this._state_text = value; } }
        #endregion

    }

    
    public class ProductLicenseDAO
    {
        #region Public Constructors

        public ProductLicenseDAO() { }

        public ProductLicenseDAO(dynamic x)
        {
            this._id = x.id;
            this._product_id = x.product_id;
            this._license_info = x.license_info;
            // A null member becomes 0 here and in the two timestamps below, while product_id and
            // license_info are copied as they are, null included.
            this._license_update = x.license_update ?? 0;
            this._created_ts = x.created_ts ?? 0;
            this._modified_ts = x.modified_ts ?? 0;
            
        }
        #endregion

        #region Private Fields

        private long _id;
        private string _product_id;
        private string _license_info;
        private long _license_update;
        private long _created_ts;
        private long _modified_ts;

        #endregion



        #region Public Properties

        /// <summary>
        /// The value is stored as long but exposed as int: the getter narrows it with a cast and
        /// the setter widens the int back to long. License_update works the same way.
        /// </summary>
        public int Id { get { return (int)_id; } set { _id = value; } }
        public string Product_id { get { return _product_id; } set { _product_id = value; } }
        public string License_info { get { return _license_info; } set { _license_info = value; } }
        public int License_update { get { return (int)_license_update; } set { _license_update = value; } }
        public long Created_ts { get { return _created_ts; } set { _created_ts = value; } }
        public long Modified_ts { get { return _modified_ts; } set { _modified_ts = value; } }

        #endregion
    }

    public class TermActivityDAO
    {
        #region Public Constructors

        public TermActivityDAO() { }

        public TermActivityDAO(dynamic x)
        {
            // Both ids become 0 when null, so a row lacking either value gives getters that return
            // 0.
            this._activity_id = x.activity_id ?? 0;
            this._term_id = x.term_id ?? 0;
        }
        #endregion

        #region Private Fields

        private long _activity_id;
        private long _term_id;
        #endregion
        #region Public Properties

        public int Activity_id { get { return (int)_activity_id; } set { _activity_id = value; } }
        public int Term_id { get { return (int)_term_id; } set { _term_id = value; } }
        #endregion
    }
}
