/*
 * Holds one name/value attribute pair tied to a links id. Both ids are kept as long but exposed as
 * int: setters widen implicitly and getters cast back down. The strings pass through unchanged,
 * null included.
 */
namespace Evvezo.DataAccess.BookReader
{
    public class LinkPropertiesDAO
    {
        private long _id;
        private long _links_id;
        private string _attribute_name;
        private string _attribute_value;
        public int Id { get { return (int)_id; } set { _id = value; } }
        public int Links_id { get { return (int)_links_id; } set { _links_id = value; } }
        public string Attribute_name { get { return _attribute_name; } set { _attribute_name = value; } }
        public string Attribute_value { get { return _attribute_value; } set { _attribute_value = value; } }
    }
}
