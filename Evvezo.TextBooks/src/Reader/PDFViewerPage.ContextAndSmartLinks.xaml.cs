/*
 * Reacts inside the reader page to context switches and to taps on page links. It changes which
 * user-generated content or whose content is shown, jumps to a page, deletes highlights, and
 * dispatches a tapped smart link by its runtime type. Both context switches end the same way: hide
 * popups, clear or replace the page surface, call _mPageProvider.DisplaySurfaceChanged, then
 * re-render _currentPage. Page jumps pass a DRM license check before _currentPage changes. Smart
 * links either move within this book through GoToSelectedPage, open another library book after a
 * DRM gate, open a web viewer, or run a smart search whose results go to two popups.
 */
namespace Evvezo.TextBooks.Reader
{
    using DataAccess.BookReader;
    using DataViewModel;
    using DataViewModel.Enum;
    using DataViewModel.Model;
    using Drm;
    using Evvezo.TextBooks.Common.Model;
    using Helpers;
    using Evvezo.Storage.DataAccess;
    using Misc;
    using static Misc.Enumerations;
    using Reader.SmartLinks;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Windows;
    using System.Windows.Interop;
    using System.Windows.Media.Animation;
    using System.Windows.Media.Imaging;
    using Evvezo.Analytics;
    public partial class PDFViewerPage : System.Windows.Controls.Page, INotifyPropertyChanged
    {
        /// <summary>
        /// Only Item2, the set of content types, is read here. Notes refresh bookmarks. Smartlinks
        /// move the provider to the one-based current page and hand its links to the page provider.
        /// Any other type in the set does nothing in the switch.
        /// </summary>
        async Task SwitchUgcContext(Tuple<string, HashSet<UgcType>> args)
        {
            HidePagePopups();
            foreach (var item in args.Item2)
            {
                switch (item)
                {
                    case UgcType.Notes:
                        _bookmarksManager.RefreshBookmarks();
                        break;

                    case UgcType.Smartlinks:
                        slProvider.GoToPage(_currentPage + 1, true);
                        await _mPageProvider.AddSmartlinksFromList(slProvider.AllLinks);
                        break;
                }
            }
            // A copy of the current WriteableBitmap is set back as the source, so the old page
            // stays visible while the re-render runs. If the source is null or of another bitmap
            // type, the surface is cleared instead.
            WriteableBitmap wb = null;
            var src = PageSurface.Source;
            if (src != null)
            {
                var bitmap = src as WriteableBitmap;
                if (bitmap != null)
                    wb = new WriteableBitmap(bitmap);
            }

            PageSurface.Source = wb;
            await _mPageProvider.DisplaySurfaceChanged();
            await RenderPage(_currentPage);
            wb = null;
        }
        /// <summary>
        /// A null user skips the whole switch, but pubSub is still hidden. The device's own user
        /// gets EnableAll. Any other user gets DisableAll called with a list holding only Sync.
        /// </summary>
        async void SwitchReaderContext(KUserDAO obj)
        {
            if (obj != null)
            {
                _currentUser = obj.UserId;
                UpdateAllManagers();

                if (obj.UserId == DeviceUtils.UserId)
                {
                    _features.EnableAll();
                }
                else
                {
                    var featuresToDisable = new List<Features> { Features.Sync };
                    _features.DisableAll(featuresToDisable);
                }
                // The user's label becomes both the visible content type and the share button
                // text.
                VisibleUgcContentType = obj.Label;
                _topBarForBookViewControl.ShareButtonText = VisibleUgcContentType;
                HidePagePopups();
                // Unlike SwitchUgcContext, the surface is cleared rather than keeping a copy, so
                // the page stays blank until RenderPage completes.
                PageSurface.Source = null;
                _bookmarksManager.RefreshBookmarks();
                await _mPageProvider.DisplaySurfaceChanged();
                await RenderPage(_currentPage);
            }
            if (pubSub != null)
            {
                pubSub.Hide();
            }
        }

        /// <summary>
        /// Thumbnail-strip handler: the app bars are hidden before the jump starts.
        /// </summary>
        async void _thumbController_NativeCaller(object sender, PageChangedEventArgs events)
        {
            HideAppBars();
            await GoToSelectedPage(events);
        }
        /// <summary>
        /// Takes a zero-based page number. For example, with CurrentPageNr 4 and _currentPage 2,
        /// the DRM check is asked for page 5. If it returns PageNo 5 and no exit, _currentPage
        /// becomes 4. The returned page may differ from the one asked for, and _currentPage follows
        /// the returned one.
        /// </summary>
        async Task GoToSelectedPage(PageChangedEventArgs e)
        {
            // A page outside 0..NumberOfPages - 1 is ignored, and so is its search term.
            if (e.CurrentPageNr >= 0 && e.CurrentPageNr < _bookInstance.NumberOfPages)
            {
                // On a jump to the page already shown, there is no DRM check and no render, but a
                // search term is still highlighted.
                if (e.CurrentPageNr != _currentPage)
                {
                    DRMValidator drmValidator = new DRMValidator(() => { return _bookInstance; }, () => { return _currentPage; });
                    // The check takes and gives one-based pages.
                    DRMValidator.DrmCheckExit drmResult = await drmValidator.CheckLicenseNextPage(e.CurrentPageNr + 1);
                    if (!drmResult.ExitRequested)
                    {
                        _currentPage = drmResult.PageNo - 1;
                        // The slider is disabled while the page renders and re-enabled after it,
                        // so the scrubber can't start a second jump mid-render.
                        _bottomBar.EnableSlider(false);
                        // A new CancellationTokenSource replaces the field before each jump's
                        // render.
                        _cancellationTokenSource = new CancellationTokenSource();
                        await RenderPage(_currentPage, true);
                        AnalyticsLogger.LogGoToPageFromScrubberAction();
                        _bottomBar.EnableSlider(true);
                    }
                }               

                // Highlighting runs after any render, so it applies to the page now shown.
                // InvalidateVisual makes the surface redraw with the highlight.
                if((e.SearchTerm != null))
                {
                    _mPageProvider.HighlightSearchTerm(e.SearchTerm);
                    PageSurface.InvalidateVisual();
                }
            }
        }


        /// <summary>
        /// With no sticky note tied to the highlight, deletion happens without asking. Otherwise a
        /// confirmation is shown, and only its Delete callback sets shouldDelete. The delete is
        /// queued on the Dispatcher, and the analytics event is logged at queue time, before the
        /// delete runs.
        /// </summary>
        private async void DeleteHighlightIfSticky(int highlightId)
        {
            var associatedStickyExists = _stickyNoteController.AssociatedStickyExists(highlightId);
            var shouldDelete = false;
            if (associatedStickyExists)
            {
                await Maybe.As<ApplicationShell>(Application.Current).MainWindow.DisplayConfirmation(
                    AppResources.Localized.Strings.DeleteHighlightConfirmationTitle,
                    AppResources.Localized.Strings.DeleteHighlightConfirmationBody,
                    AppResources.Localized.Strings.DeleteButtonLabel,
                    () => { shouldDelete = true; },
                    AppResources.Localized.Strings.CancelButtonLabel,
                    () => { shouldDelete = false; }
                    );
            }
            if (shouldDelete || !associatedStickyExists)
            {
                Dispatcher.BeginInvoke(new Action(() => { DeleteHighlight(highlightId, associatedStickyExists); }), System.Windows.Threading.DispatcherPriority.Normal);
                AnalyticsLogger.LogHighlightDeleted();
            }
        }

        /// <summary>
        /// The type checks run in order and only the first matching branch runs. An object matching
        /// none of them is ignored.
        /// </summary>
        async void ProcessSmartLink(SmartLinkBaseObject smartLinkBaseObject)
        {
            if (smartLinkBaseObject is GlossarySmartLinkDAO)
            {
                ProcessGlossarySmartlink(smartLinkBaseObject);
            }
            else if (smartLinkBaseObject is AssessmentSmartLink)
            {
                ProcessAssessmentSmartLink(smartLinkBaseObject as AssessmentSmartLink);
            }
            else if (smartLinkBaseObject is SmartLinkAudioDAO)
            {
                ProcessAudioSmartlink(smartLinkBaseObject);
            }
            else if (smartLinkBaseObject is SmartLinkWebDAO)
            {
                await ProcessWebSmartlink(smartLinkBaseObject);
            }
            else if (smartLinkBaseObject is SmartLink3DDAO)
            {
                Process3DSmartlink(smartLinkBaseObject);
            }
            else if (smartLinkBaseObject is InternalLinkSmartlink)
            {
                var internalSmartLink = smartLinkBaseObject as InternalLinkSmartlink;

                // Search-result links log their own analytics event. Both kinds then navigate the
                // same way.
                if (smartLinkBaseObject is SmartSearchResultSmartLink)
                {
                    AnalyticsLogger.LogGoToPageFromSmartLinkSearch();
                }
                else
                {
                    var p = internalSmartLink.GoToPage;
                    AnalyticsLogger.LogGoToPageFromInternalSmartLink(p.ToString(), internalSmartLink.UserCreated);
                }

                // A null or empty ProductId, or the current book's id, means the target page is in
                // this book.
                if (string.IsNullOrEmpty(internalSmartLink.ProductId) || internalSmartLink.ProductId == BookModel.ProductId)
                {
                    // Link within the current book goes straight to its page
                    GoToSelectedPage(new PageChangedEventArgs { CurrentPageNr = internalSmartLink.GoToPage });
                    return;
                }

                // Otherwise the target book is looked up among the loaded books, and a missing
                // book ends the tap without any message.
                var book = AppDataViewModel.Instance.Books.FirstOrDefault((BookModel b) => (b.ProductId == internalSmartLink.ProductId));

                if (book == null) return;

                // The other book opens at the link's page, not in split mode, and keeps this
                // reader's originator.
                BookReaderNavigationData bookReaderNavigationData = new BookReaderNavigationData(book)
                {
                    PageNo = internalSmartLink.GoToPage,
                    SplitMode = false,
                    Originator = NavigationData.Originator
                };

                // HandleOpeningReader decides whether the lambda runs. The lambda sets the current
                // book, updates its last-opened timestamp, and starts navigation.
                var drmCheckAllowOpenReader = new DrmCheckAllowOpenReader(book.ProductId);
                drmCheckAllowOpenReader.HandleOpeningReader(() =>
                {
                    BookViewModel.Instance.Book = book;
                    AppDataViewModel.Instance.UpdateLastOpenedTS(book, book.Group);
                    // Not waited for: waiting on the UI thread would block the navigation it awaits.
                    NavigationController.Instance.NavigateToBookContext(PageType.BookReader, bookReaderNavigationData);
                    return true;
                });
            }
            else if (smartLinkBaseObject is ExternalLinkSmartlink)
            {
                var dao = smartLinkBaseObject as ExternalLinkSmartlink;

                // An empty Url does nothing, not even an analytics log.
                if (!string.IsNullOrEmpty(dao.Url))
                {
                    AnalyticsLogger.LogGoToExternalSmartLink(dao.Url, dao.UserCreated);

                    // The browser cache for that URL is cleared just before the web viewer opens,
                    // both on the dispatcher.
                    Dispatcher.BeginInvoke(new Action(() =>
                    {
                        Evvezo.TextBooks.Common.Utils.RemoveBrowserCache(dao.Url);
                        WebViewerViewModel wv = new WebViewerViewModel(WebViewerFeature.BookReader, dao.Url);
                        WebViewer.WebViewerPage.NavigateTo(wv);
                    }), System.Windows.Threading.DispatcherPriority.Normal);
                }
            }
            else if (smartLinkBaseObject is SmartSearchSmartLink)
            {
                SmartSearchSmartLink smartLink = (smartLinkBaseObject as SmartSearchSmartLink);
                AnalyticsLogger.LogOpenSmartSearchSmartLink(smartLink.SearchLink, smartLink.UserCreated);

                // The search runs over this book's UniqueId using the link's SearchLink.
                SearchResultCollection result = await DataViewModel.SearchViewModel.Instance.SmartSearch(BookModel.UniqueId, smartLink.SearchLink);
                // Any results go to both the highlight context menu and SLPop. With none, the
                // link's own Title and SubTitle are replaced with "not available" strings, and
                // both popups are told to refresh.
                if (result.Any())
                {
                    HightlightContextMenu.UpdateSmartSearch(smartLinkBaseObject, result);
                    SLPop.UpdateSmartSearch(smartLinkBaseObject, result);
                }
                else
                {
                    smartLink.Title = AppResources.Localized.Strings.SmartSearchResultsNotAvailableTitle;
                    smartLink.SubTitle = AppResources.Localized.Strings.SmartSearchResultsNotAvailable;
                    SLPop.RaiseListSourceChanged();
                    HightlightContextMenu.RaiseSmartlinksChanged();
                }
            }
        }

    }
}
