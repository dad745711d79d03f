/*
 * Resolves a web, video or audio link into an absolute Uri and classifies it by Type. The base
 * keys are parsed first. The link is then turned into Url, using ContentRootURL for relative
 * paths, and Type sets the playback flags. Errors in that step are logged and leave Url null. The
 * remaining text keys are read in every case. Type is read here, so it needs to be set before
 * SetExtendedInfo runs.
 */
using System;
using System.Collections.Generic;
using AppResources;
using Misc;

namespace Evvezo.DataAccess.BookReader
{
    public class SmartLinkWebDAO : SmartLinkBaseObject
    {
        public Uri Url 
        {
            get;
            set; 
        }
        
        public string RelativeUrl
        {
            get;
            set;
        }

        public string TargetType
        {
            get;
            set;
        }
        
        public string DefaultSections
        {
            get;
            set;
        }
        
        public string DefaultPages
        {
            get;
            set;
        }

        public string Title 
        {
            get;
            set;
        }

        public string Duration
        {
            get;
            set;
        }

        public Boolean IsWebPage
        {
            get;
            private set;
        }

        public Boolean IsVideoLink
        {
            get;
            private set;
        }

        public Boolean IsWebVideo
        {
            get;
            private set;
        }

        public Boolean IsAudioLink
        {
            get;
            private set;
        }

        public override void SetExtendedInfo(String link, Dictionary<string, string> someInfo)
        {
            base.SetExtendedInfo(link, someInfo);
            try
            {
                // The raw link is kept as RelativeUrl even when it is absolute.
                RelativeUrl = link;
                string urlBase = String.Empty;
                if (!string.IsNullOrEmpty(link))
                {
                    // A link starting with "http" in any case is taken as absolute. Otherwise it
                    // is appended to ContentRootURL, e.g. "videos/clip.mp4" becomes ContentRootURL
                    // + "videos/clip.mp4".
                    if (link.IndexOf("http", StringComparison.CurrentCultureIgnoreCase) == 0)
                    {
                        Url = new Uri(link);
                    }
                    else
                    {
                        urlBase = AppResourceManager.Instance.ContentRootURL;
                        this.Url = string.IsNullOrEmpty(link) ? null : new Uri(urlBase + link);
                    }
                }
                else
                {
                    Url = null;
                }

                // For video, one of IsWebVideo or IsVideoLink ends true. A Url containing
                // "youtube" or "vimeo" anywhere counts as web video; any other Url is a plain
                // video link.
                if(Type.Equals("video", StringComparison.CurrentCultureIgnoreCase))
                {
                    IsWebPage = false;
                    IsWebVideo = false;
                    IsVideoLink = false;
                    if (Url.AbsoluteUri.IndexOf("youtube", StringComparison.CurrentCultureIgnoreCase) >= 0
                        || Url.AbsoluteUri.IndexOf("vimeo", StringComparison.CurrentCultureIgnoreCase) >= 0)
                    {
                        IsWebVideo = true;
                    }
                    else
                    {
                        IsVideoLink = true;
                    }
                }
                else if (Type.Equals("web", StringComparison.CurrentCultureIgnoreCase))
                {
                    IsWebPage = true;
                    IsVideoLink = false;
                    IsWebVideo = false;
                }
                else if (Type.Equals("audio", StringComparison.CurrentCultureIgnoreCase))
                {
                    IsWebPage = false;
                    IsVideoLink = false;
                    // Audio is played in the web video window, so it sets IsWebVideo as well as
                    // IsAudioLink.
                    IsWebVideo = true;
                    IsAudioLink = true;
                }
            }
            catch (Exception ex)
            {
                // Any exception in the block, such as a string Uri cannot parse, lands here and
                // clears Url. The flags keep whatever was set before the throw.
                LoggerFactory.Logger.LogError("not a url it must be a relative one");
                LoggerFactory.Logger.LogError(ex);

                Url = null;
            }

            // These keys are read after the try block, so they are filled even when URL parsing
            // fails.
            TargetType = someInfo.ContainsKey("link to") ? someInfo["link to"] : null;
            DefaultSections = someInfo.ContainsKey("default section") ? someInfo["default section"] : null;
            DefaultPages = someInfo.ContainsKey("default pages") ? someInfo["default pages"] : null;
            Duration = someInfo.ContainsKey("duration") ? someInfo["duration"] : null;
            Title = someInfo.ContainsKey("title") ? someInfo["title"] : null;
        }
    }
}
