/*
 * Holds one name/value attribute row linked to an app by its id. It is built either empty, to be
 * filled through its properties, or from a dynamic record whose members are id, attribute_name,
 * attribute_value and app_id.
 */
namespace Evvezo.DataAccess.BookReader
{
    public class AppAvDAO
    {

        private long _id;
        private string _attribute_name;
        private string _attribute_value;
        private long _app_id;

        public AppAvDAO() { }

        public AppAvDAO(dynamic o)
        {
            // A null id or app_id becomes 0. The two string members are copied as they are and may
            // stay null.
            this._id = o.id ?? 0;
            this._attribute_name = o.attribute_name;
            this._attribute_value = o.attribute_value;
            this._app_id = o.app_id ?? 0;
        }

        public int Id
        {
            get { return (int)this._id; }
            set { this._id = value; }
        }

        public string Attribute_name
        {
            get { return this._attribute_name; }
            set { this._attribute_name = value; }
        }

        public string Attribute_value
        {
            get { return this._attribute_value; }
            set { this._attribute_value = value; }
        }

        public int App_id
        {
            get { return (int)this._app_id; }
            set { this._app_id = value; }
        }
    }
}
