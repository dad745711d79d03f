/*
 * Pairs a Content_id with an App_id under its own Id, using three integer properties. Each
 * property is a direct field read and write with no checks.
 */
namespace Evvezo.DataAccess.ContentManager {
    public class AppContentDAO {

        public AppContentDAO() {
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

        private int _content_id;
        public int Content_id {
            get {
                return _content_id;
            }

            set {
                _content_id = value;

            }
        }

        /// <summary>
        /// Any int is accepted here, including 0 and negative values.
        /// </summary>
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
