/*
 * Carries plain target fields on top of the base link data: book name, page number, page label and
 * product id. It has no SetExtendedInfo override, so only the base keys are parsed.
 */
using System;
using AppResources;
using Misc;

namespace Evvezo.DataAccess.BookReader
{
    public class InternalLinkSmartlink : SmartLinkBaseObject
    {
        public string BookName
        {
            get;
            set;
        }

        public Int32 GoToPage
        {
            get;
            set;
        }

        public string PageLabel
        {
            get;
            set;
        }

        public string ProductId
        {
            get;
            set;
        }
    }
}
