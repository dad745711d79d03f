/*
 * Holds one named string property for a record identified by Ugc_id. It has only an empty
 * constructor and plain get/set properties, and nothing here checks the values it stores.
 */
namespace Evvezo.DataAccess.Journal
{
    public class UgcPropertiesDAO
    {
        private int _id;
        /// <summary>
        /// This has the same int type as UgcDAO.Id, but nothing here ties the two together.
        /// </summary>
        private int _ugc_id;
        private string _property_name;
        private string _property_value;

        public UgcPropertiesDAO()
        {
        }

        public int Id
        {
            get { return _id; }
            set { _id = value; }
        }

        public int Ugc_id
        {
            get { return _ugc_id; }
            set { _ugc_id = value; }
        }
        public string Property_name
        {
            get { return _property_name; }
            set { _property_name = value; }
        }
        public string Property_value
        {
            get { return _property_value; }
            set { _property_value = value; }
        }
    }
}
