/*
 * Declares two smart link subclasses with no members of their own; the popover's add button sends
 * an AddNewSmartlinkDAOStub carrying only a Term.
 */
using Evvezo.DataAccess.BookReader;

namespace Evvezo.TextBooks.Reader.SmartLinks
{
    public class SmartSearchResultSmartLink : InternalLinkSmartlink
    {
        #region Constructors

        public SmartSearchResultSmartLink()
        {
        }

        #endregion

    }
    
    public class AddNewSmartlinkDAOStub : SmartLinkBaseObject
    {
    }
}
