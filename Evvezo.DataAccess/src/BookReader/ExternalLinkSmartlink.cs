/*
 * Adds a URL and a hot-link flag to the base link. It does not override SetExtendedInfo, so both
 * are set directly by callers.
 */
using System;

namespace Evvezo.DataAccess.BookReader
{
    public class ExternalLinkSmartlink : SmartLinkBaseObject
    {
        public bool IsHotExternalLink
        {
            get;
            set;
        }

        public String Url
        {
            get;
            set;
        }
    }
}
