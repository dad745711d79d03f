/*
 * Plain data holder for one image record: its own id, the content id and page index it belongs to,
 * a creation timestamp kept as a long, a unique id string, the original size and page label as
 * text, and three separate path strings. The constructor assigns nothing, so numbers start at zero
 * and strings at null.
 */
namespace Evvezo.DataAccess.Journal
{
    public class ImagesDAO
    {
        private int _id;
        private int _content_id;
        private int _page_idx;
        private string _path;
        private long _created_ts;
        private string _unique_id;
        private string _original_img_size;
        private string _page_label;
        /// <summary>
        /// Kept apart from _path and _thumbPath; the class never derives one path from another, so
        /// each must be set on its own.
        /// </summary>
        private string _imgPath;
        private string _thumbPath;

        //Constructor
        public ImagesDAO()
        {

        }

        public int Id
        {
            get { return _id; }
            set { _id = value; }
        }

        public int Content_id
        {
            get { return _content_id; }
            set { _content_id = value; }
        }

        public int Page_idx
        {
            get { return _page_idx; }
            set { _page_idx = value; }
        }

        public string Path
        {
            get { return _path; }
            set { _path = value; }
        }

        public long Created_ts
        {
            get { return _created_ts; }
            set { _created_ts = value; }
        }

        public string Unique_id
        {
            get { return _unique_id; }
            set { _unique_id = value; }
        }

        public string Original_img_size
        {
            get { return _original_img_size; }
            set { _original_img_size = value; }
        }

        public string Page_label
        {
            get { return _page_label; }
            set { _page_label = value; }
        }

        public string ThumbPath
        {
            get { return _thumbPath; }
            set { _thumbPath = value; }
        }

        public string ImgPath
        {
            get { return _imgPath; }
            set { _imgPath = value; }
        }
    }
}
