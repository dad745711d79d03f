/*
 * Links an activity to a content item at a position. It is built either through setters or from a
 * dynamic record whose activity_id, content_id and activity_content_order members are copied into
 * long fields.
 */
namespace Evvezo.DataAccess.ContentManager
{
    public class ActivityContentDAO
    {
        long _activity_id;

        long _content_id;

        long _activity_content_order;

        public ActivityContentDAO() { }

        /// <summary>
        /// Every member falls back to 0 when null, so a record with a null order gets
        /// Activity_content_order 0.
        /// </summary>
        public ActivityContentDAO(dynamic data)
        {
            _activity_id = data.activity_id ?? 0;

            _content_id = data.content_id ?? 0;

            _activity_content_order = data.activity_content_order ?? 0;
        }

        public int Activity_id
        {
            get
            {
                return (int)_activity_id;
            }
            set
            {
                _activity_id = value;
            }
        }
        public int Content_id
        {
            get
            {
                return (int)_content_id;
            }
            set
            {
                _content_id = value;
            }
        }
        /// <summary>
        /// As with the other properties, the stored long is cast to int on read, so values outside
        /// int range change.
        /// </summary>
        public int Activity_content_order
        {
            get
            {
                return (int)_activity_content_order;
            }
            set
            {
                _activity_content_order = value;
            }
        }
    }
}
