/*
 * Fills a title and URL from the parsed link data. The base keys are read first, then the "title"
 * key, and the raw link string becomes Url unchanged.
 */
using System;
using System.Collections.Generic;

namespace Evvezo.DataAccess.BookReader
{
    public class AssessmentSmartLink : SmartLinkBaseObject
    {
        public string Title
        {
            get;
            set;
        }

        public string Url
        {
            get;
            set;
        }

        public override void SetExtendedInfo(String link, Dictionary<string, string> someInfo)
        {
            base.SetExtendedInfo(link, someInfo);
            this.Title = someInfo.ContainsKey("title") ? someInfo["title"] : null;
            this.Url = link;
        }
    }
}
