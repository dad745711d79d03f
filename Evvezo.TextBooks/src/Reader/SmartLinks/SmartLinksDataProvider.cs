/*
 * Loads and edits the smart links shown on a book page. GoToPage and LinksForPage fetch glossary
 * entries and smart links for an absolute page from CustomDataStore, drop the 3D links, and keep
 * the merged list in AllLinks together with the page number and label. AddPageLink and the delete
 * methods change user-generated anchor terms on that remembered page and then queue a cloud sync
 * record through StoreInUgcToCloud. Both writes use _currentPageNr, so a page should be loaded
 * before them; until then it is -1.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;

using Evvezo.ContentDelivery.Sync;
using Evvezo.DataAccess;
using Evvezo.DataAccess.BookReader;
using DataViewModel.Model;
using Misc;
using System.Threading.Tasks;

namespace Evvezo.TextBooks.Reader.SmartLinks
{
    public class SmartLinksDataProvider : INotifyPropertyChanged
    {
	    /// <summary>
	    /// -1 means no page is loaded yet, so the first GoToPage call for any other page number
	    /// reloads.
	    /// </summary>
	    private int _currentPageNr = -1;
        private string _currentPageLbl = "";
        /// <summary>
        /// Passed to GetSmartlinks as the user filter and compared with an anchor term's UserId
        /// before a delete is allowed; -1 until set.
        /// </summary>
        int _currentUser=-1;
        
        public int CurrentUser
        {
            get { return _currentUser; }
            set { _currentUser = value; }
        }

        private BookInstance _bdProvider;

        public SmartLinksDataProvider(BookInstance provider)
        {
            _bdProvider = provider;
        }

        #region Private members

        List<SmartLinkBaseObject> _allLinks;

        ObservableCollection<GlossarySmartLinkDAO> _glossaryEntries;

        #endregion

        #region Public properties

        public List<SmartLinkBaseObject> AllLinks
        {
            get { return _allLinks; }
            private set { _allLinks = value; }
        }

        /// <summary>
        /// The setter raises PropertyChanged, so bindings see the new collection on each page load.
        /// </summary>
        public ObservableCollection<GlossarySmartLinkDAO> GlossaryEntries
        {
            get { return _glossaryEntries; }
            private set
            {
                _glossaryEntries = value;
                OnPropertyChanged("GlossaryEntries");
            }
        }

        #endregion

        public BookInstance GetBookInstance()
        {
            return _bdProvider;
        }
        public List<SmartLinkBaseObject> LinksForPage(int aPageNr)
        {
            string aPageLabel = _bdProvider.GetPageLabelForAbsPage(aPageNr);

            // Setting the property raises the change notification; the same collection is read
            // back through the backing field when the lists are merged below.
            GlossaryEntries = CustomDataStore.Instance.GetGlossaryEntries(aPageNr, _bdProvider.ProductId);
            
            var allsmartlinks = CustomDataStore.Instance.GetSmartlinks(aPageNr, _bdProvider.ProductId, _currentUser);
            
            // 3D smart links are removed from what the page gets; every other link type passes
            // through.
            allsmartlinks.RemoveAll(x => x as SmartLink3DDAO != null);

            // The page number and label are recorded only after both fetches return, so if a fetch
            // throws, the old page number stays and the next GoToPage tries again.
            _currentPageNr = aPageNr;
            _currentPageLbl = aPageLabel;
            // Glossary entries come first in the returned list, followed by the other smart links.
            var allLinks = new List<SmartLinkBaseObject>();
             allLinks.AddRange(_glossaryEntries);
             allLinks.AddRange(allsmartlinks);

            return allLinks;
        }

	    /// <summary>
	    /// Reads the anchor term back from the store, serialises it for the given page, and inside
	    /// a data store transaction creates a Smartlink sync record marked Generate; the lambda
	    /// reports success only when the new sync id is positive.
	    /// </summary>
	    public static void StoreInUgcToCloud(string prodId, int aPageNr, int anchorTermId)
	    {
	        var anchorTerm = CustomDataStore.Instance.GetAnchorTerm(prodId, aPageNr, anchorTermId);
            var json = SyncUtils.GetJsonFromAnchorTerm(anchorTerm, aPageNr);
	        TodoClientStore.Instance.GetDataStore().ExecuteStatementInTransaction(() =>
	        {
	            int offlineGeneratedUgcSyncId = TodoClientStore.Instance.CreateSyncUgcToCloudDAO(anchorTerm.EntityGuid, json,
	                Enumerations.GetUgcType(Enumerations.UgcType.Smartlink), prodId, (int) Enumerations.OfflineUgcSyncIds.Generate);
                return offlineGeneratedUgcSyncId > 0;
	        });
	    }

        /// <summary>
        /// Reloads only when the page changes or a refresh is forced; for example, calling
        /// GoToPage(5) twice queries the store once.
        /// </summary>
        public void GoToPage(int aPageNr, bool forceRefresh = false)
        {
            if (aPageNr != _currentPageNr || forceRefresh)
            {
                AllLinks = LinksForPage(aPageNr);
            }
        }

        public int AddPageLink(string title, Uri url, string term, Rect frame, string pageLabel)
		{
			// The region is stored as "X, Y, Width, Height"; a frame at (10, 20) sized 30x40 gives
			// "10, 20, 30, 40", and an infinite X or Y gives an empty region.
			string frameValue = double.IsInfinity(frame.X) || double.IsInfinity(frame.Y)
				? string.Empty
				: frame.X + ", " + frame.Y + ", " + frame.Width + ", " + frame.Height;
			// The new term is a visible, user-generated link at version 0. Its UserId comes from
			// DeviceUtils.UserId, while DeleteAnchorTerm compares against CurrentUser, so this
			// link can be deleted here only when the two values match.
			var anchorTerm = new AnchorTermDAO
			                 	{
									CreatedTs = DateTimeUtils.ConvertToUnixTimeSTamp(DateTime.UtcNow),
									ModifiedTs = DateTimeUtils.ConvertToUnixTimeSTamp(DateTime.UtcNow),
			                        PageLabelRange = pageLabel,
			                        ProductId = _bdProvider.ProductId,
			                        Version = 0,
			                        SourceType = (int) Enumerations.SmartLinkSourceType.Ugc,
			                        TermName = term,
			                        TermType = (int) Enumerations.AnchorTermType.Link,
			                        ProductVersion = 1,
			                        Status=(int)Enumerations.AnchorTermStatus.Visible,
                                    EntityGuid = CustomDataStore.ConstructEntityGuid(Enumerations.UgcType.Smartlink),
			                        TermRegion = frameValue,
                                    UserId = DeviceUtils.UserId
			                 	};
			// url must be absolute, because Uri.AbsoluteUri throws for a relative Uri.
			var mediaLink = new MediaLinkDAO
			                	{
			                		AssetType = "web",
                                    CreatedTs = DateTimeUtils.ConvertToUnixTimeSTamp(DateTime.UtcNow),
                                    ModifiedTs = DateTimeUtils.ConvertToUnixTimeSTamp(DateTime.UtcNow),
			                		Title = title,
			                		Target = url.AbsoluteUri
			                	};
            // The position record ties the link to _currentPageNr, which may not be the page that
            // pageLabel names.
            CustomDataStore.Instance.InsertSmartlinkIntoDB(anchorTerm, mediaLink,
                new List<MediaLinkPropertiesDAO>(),
                    new List<AnchorPosPageDAO>(){new AnchorPosPageDAO() { PageNumber = _currentPageNr } });
            // The Id that is synced and returned is whatever the insert left on anchorTerm.
            StoreInUgcToCloud(_bdProvider.ProductId, _currentPageNr,anchorTerm.Id);
            return anchorTerm.Id;
		}

        public int AddPageLink(string title, Uri url, string term, Rect frame)
        {
            // Uses the label recorded by the last LinksForPage call, which is an empty string
            // before any page has loaded.
            return AddPageLink(title, url, term, frame, _currentPageLbl);
        }

        public void SmartLinksDataProvider_PageChanged(Task arg1, PageChangedEventArgs arg2)
        {
            // The Task argument is ignored; only the page number is used, and no refresh is
            // forced.
            GoToPage(arg2.CurrentPageNr);
        }

        #region INotifyPropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// An ArgumentException thrown by a subscriber is logged and swallowed; any other exception
        /// propagates to the caller.
        /// </summary>
        private void OnPropertyChanged(string info)
        {
            var ev = PropertyChanged;
            if (ev != null)
            {
                try
                {
                    var e = new PropertyChangedEventArgs(info);
                    ev(this, e);

                }
                catch (ArgumentException ex)
                {
                    LoggerFactory.Logger.LogError(ex);
                }
            }
        }

        #endregion

        public AnchorTermDAO GetAnchorTerm(string productId, int pageNumber, string term, string uri)
        {
            var anchorTerm = CustomDataStore.Instance.GetAnchorTerm(productId, pageNumber, term, uri);            
            return anchorTerm;
        }

        public bool DeleteUserGeneratedSmartLink(string productId, int pageNumber, string term, string uri)
        {
	        var anchorTerm = CustomDataStore.Instance.GetAnchorTerm(productId, pageNumber, term, uri);
	        return DeleteAnchorTerm(anchorTerm);	                
        }

        public bool DeleteUserGeneratedSmartLink(SmartLinkBaseObject smartLink)
        {
            var anchorTerm = CustomDataStore.Instance.GetAnchorTerm(smartLink);
            return DeleteAnchorTerm(anchorTerm);
        }

        /// <summary>
        /// Returns false for a null term, a term that is not user-generated, or a term owned by a
        /// user other than CurrentUser. Otherwise it soft-deletes the term by setting Status to
        /// Deleted, writing every field back, and queuing a sync. Any exception is logged and gives
        /// false, but Status on the passed object has already been changed by then.
        /// </summary>
        private bool DeleteAnchorTerm(AnchorTermDAO anchorTerm)
        {
            bool retVal = false;
            if (anchorTerm == null)
            {
                return retVal;
            }
            if (anchorTerm.SourceType != (int) Enumerations.SmartLinkSourceType.Ugc)
            {
                return retVal;
            }
            if(anchorTerm.UserId != _currentUser)
            {
                return retVal;
            }
            try
            {
                anchorTerm.Status = (int) Enumerations.AnchorTermStatus.Deleted;
                    BookReaderStore.Instance.UpdateAnchorTermDAO(anchorTerm.EntityGuid, anchorTerm.TermName, anchorTerm.CreatedTs, anchorTerm.ModifiedTs,
                                                             anchorTerm.ProductId, anchorTerm.ProductVersion, anchorTerm.PronunciationUrl,
                                                                 anchorTerm.SourceType, anchorTerm.SectionName, anchorTerm.TermType, anchorTerm.PageLabelRange, anchorTerm.TermRegion,
                                                                 anchorTerm.Status, anchorTerm.Version, anchorTerm.UserId,anchorTerm.Id);

                // The sync uses _currentPageNr, not the pageNumber the term was looked up with.
                StoreInUgcToCloud(_bdProvider.ProductId, _currentPageNr,anchorTerm.Id);
                retVal = true;
                return retVal;
            }
            catch (Exception e)
            {
                LoggerFactory.Logger.LogError(e);
                return retVal;
            }
        }
    }
}
