/*
 * Describes one app by Id and App_name, plus two long values named as timestamps. The object is
 * mutable, and its properties pass values straight to and from their fields.
 */
namespace Evvezo.DataAccess.ContentManager {
    public class AppDAO {

        public AppDAO() {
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

        private string _app_name;
        public string App_name {
            get {
                return _app_name;
            }

            set {
                _app_name = value;

            }
        }

        /// <summary>
        /// Kept as a raw long with no unit or conversion applied here, and it reads 0 until
        /// assigned because construction sets nothing.
        /// </summary>
        private long _created_ts;
        public long Created_ts {
            get {
                return _created_ts;
            }

            set {
                _created_ts = value;

            }
        }

        private long _modified_ts;
        public long Modified_ts {
            get {
                return _modified_ts;
            }

            set {
                _modified_ts = value;

            }
        }

    }
}
