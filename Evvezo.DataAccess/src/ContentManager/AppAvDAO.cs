/*
 * Holds one name/value string pair and two integer identifiers in a plain mutable object. Its
 * properties read and write their backing fields directly, with no validation, events or
 * persistence of their own.
 */
namespace Evvezo.DataAccess.ContentManager {
    public class AppAvDAO {

        public AppAvDAO() {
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

        /// <summary>
        /// Stays null until assigned, since the parameterless constructor sets nothing.
        /// </summary>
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

        private int _app_id;
        public int App_id {
            get {
                return _app_id;
            }

            set {
                _app_id = value;

            }
        }

    }
}
