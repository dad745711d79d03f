/*
 * Links one content id to one app id under its own row id. It is filled through its properties or
 * from a dynamic record with id, content_id and app_id members.
 */
namespace Evvezo.DataAccess.BookReader
{
    public class AppContentDAO
    {
        private long _id;
        private long _content_id;
        private long _app_id;

        public AppContentDAO() { }

        public AppContentDAO(dynamic o)
        {
            // Any of the three members that is null becomes 0.
            this._id = o.id ?? 0;
            this._content_id = o.content_id ?? 0;
            this._app_id = o.app_id ?? 0;
        }

        public int Id
        {
            get { return (int)this._id; }
            set { this._id = value; }
        }

        public int Content_id
        {
            get { return (int)this._content_id; }
            set { this._content_id = value; }
        }

        public int App_id
        {
            get { return (int)this._app_id; }
            set { this._app_id = value; }
        }
    }
}
