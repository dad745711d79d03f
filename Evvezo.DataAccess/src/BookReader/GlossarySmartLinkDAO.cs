/*
 * Fills a glossary entry's word, definition and pronunciation from the parsed link data. The
 * Pronunciation setter turns a relative path into a full URL under the content root.
 */
using System;
using System.Collections.Generic;
using AppResources;

namespace Evvezo.DataAccess.BookReader
{
    public class GlossarySmartLinkDAO : SmartLinkBaseObject
    {
        private String _pronunciation;

        public String Word
        {
            get;
            set;
        }

        public String Definition
        {
            get;
            set;
        }

        public String Pronunciation
        {
            get
            {
                return _pronunciation;
            }
            set
            {
                // Null or empty input stores null. A value starting with "http" in any case,
                // including "https", is kept as is. Anything else is prefixed with ContentRootURL,
                // e.g. "audio/term.mp3" becomes ContentRootURL + "audio/term.mp3".
                if(!String.IsNullOrEmpty(value))
                {
                    if (value.IndexOf("http", StringComparison.CurrentCultureIgnoreCase) == 0)
                    {
                        _pronunciation = value;
                    }
                    else
                    {
                        string urlBase = AppResourceManager.Instance.ContentRootURL;
                        this._pronunciation = string.IsNullOrEmpty(value) ? null : urlBase + value;
                    }
                }
                else
                {
                    _pronunciation = null;
                }
            }
        }

        public override void SetExtendedInfo(String link, Dictionary<string, string> someInfo)
        {
            base.SetExtendedInfo(link, someInfo);
            Word = someInfo.ContainsKey("word") ? someInfo["word"] : null;
            Definition = someInfo.ContainsKey("definition") ? someInfo["definition"] : null;
            // A missing "pronunciation" key passes null, so the setter stores null.
            Pronunciation = someInfo.ContainsKey("pronunciation") ? someInfo["pronunciation"] : null;
        }
    }
}
