/*
 * Fills a search link's title and search string from the parsed data. The base keys are read
 * first, and the raw link becomes SearchLink. SubTitle is not set by SetExtendedInfo, so callers
 * assign it directly.
 */
using System;
using System.Collections.Generic;

namespace Evvezo.DataAccess.BookReader
{
    public class SmartSearchSmartLink : SmartLinkBaseObject
    {
        public string Title
        {
            get;
            set;
        }

        public override void SetExtendedInfo(String link, Dictionary<string, string> someInfo)
        {
            base.SetExtendedInfo(link, someInfo);
            this.Title = someInfo.ContainsKey("title") ? someInfo["title"] : null;
            this.SearchLink = link;
        }

        public string SearchLink
        {
            get;
            set;
        }

        public string SubTitle
        {
            get;
            set;
        }
    }
}
