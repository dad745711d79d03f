/*
 * Holds one name/value attribute row tied to an app content entry. It is filled either through its
 * properties or from a dynamic record with the members id, attribute_name, attribute_value and
 * app_content_id.
 */
namespace Evvezo.DataAccess.BookReader
{
    public class AppContentAvDAO
    {
        private long _id;
        private string _attribute_name;
        private string _attribute_value;
        private long _app_content_id;

        public AppContentAvDAO() { }

        public AppContentAvDAO(dynamic o)
        {
            this._id = o.id ?? 0;
            this._attribute_name = o.attribute_name;
            this._attribute_value = o.attribute_value;
            this._app_content_id = o.app_content_id ?? 0;
        }

        /// <summary>
        /// The id is kept as a long but read and written as an int. A value set here is widened to
        /// long, so it reads back unchanged.
        /// </summary>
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

        public int App_content_id
        {
            get { return (int)this._app_content_id; }
            set { this._app_content_id = value; }
        }
    }
}
