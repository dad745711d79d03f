/*
 * Fills a 3D smart link's link string and title. The base keys are read first, then the "title"
 * key; the raw link becomes Link.
 */
using System;
using System.Collections.Generic;

namespace Evvezo.DataAccess.BookReader
{
    public class SmartLink3DDAO : SmartLinkBaseObject
    {
        public string Link
        {
            get;
            set;
        }

        public string Title
        {
            get;
            set;
        }

        public override void SetExtendedInfo(String link, Dictionary<string, string> someInfo)
        {
            base.SetExtendedInfo(link, someInfo);
            Link = link;
            Title = someInfo.ContainsKey("title") ? someInfo["title"] : null;
        }
    }
}
