/*
 * Carries a string name/value pair, an integer Id and an integer App_content_id in a mutable
 * object. Every setter stores its value unchanged, so empty, null or negative input is kept as
 * given.
 */
namespace Evvezo.DataAccess.ContentManager {
    public class AppContentAvDAO {

        public AppContentAvDAO() {
        }

        private int _id;
        public int Id {
            get {
                return _id;
            }

            set {
                _id = value;

            }
        }

        private string _attribute_name;
        public string Attribute_name {
            get {
                return _attribute_name;
            }

            set {
                _attribute_name = value;

            }
        }

        private string _attribute_value;
        public string Attribute_value {
            get {
                return _attribute_value;
            }

            set {
                _attribute_value = value;

            }
        }

        /// <summary>
        /// Defaults to 0 when never set, and nothing in this class checks it against any
        /// AppContentDAO.Id.
        /// </summary>
        private int _app_content_id;
        public int App_content_id {
            get {
                return _app_content_id;
            }

            set {
                _app_content_id = value;

            }
        }

    }
}
