/*
 * Constants naming the markup type ids, the live status code and the image content type string.
 */
namespace Evvezo.DataAccess
{
    class Common
    {
        public const int CONTENT_MARKUP_TYPE_ID_STICKY = 1;
        public const int CONTENT_MARKUP_TYPE_ID_HIGHLIGHT = 2;
        public const int CONTENT_MARKUP_TYPE_ID_BOOKMARK = 3;

        public const int STATUS_LIVE = 1;

        public const string UGC_TYPE_IMAGE = "image";
    }
}
