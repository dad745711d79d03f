/*
 * Extends the web link with a content id and the first and last pages of a section, all set
 * directly by callers.
 */
namespace Evvezo.DataAccess.BookReader
{
    public class UserAddedSmartLink : SmartLinkWebDAO
    {
        public int ContentId
        {
            get;
            set;
        }

        public int LastPageOfSection
        {
            get;
            set;
        }

        public int FirstPageOfSection
        {
            get;
            set;
        }
    }
}
