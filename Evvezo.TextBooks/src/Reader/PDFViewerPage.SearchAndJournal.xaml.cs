/*
 * Handles the reader page's top-bar and search-panel actions: opening the journal, flash cards and
 * full search results, jumping to a search hit, closing the search panel and starting a book sync.
 * Most handlers build a navigation-data object carrying the current book and user, pass it to
 * SetOriginator, and hand it to NavigationController to switch views. A search hit must pass a DRM
 * license check before any page is shown. A hit in another book opens that book in a new reader
 * instead of moving this one.
 */
namespace Evvezo.TextBooks.Reader
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Markup;

    using Evvezo.TextBooks.Helpers;
    using DataViewModel;
    using DataViewModel.Model;
    using Evvezo.DataAccess.BookReader;
    using Evvezo.Analytics;
    using Evvezo.ContentDelivery.Sync;
    using Misc;

    public partial class PDFViewerPage : Page, INotifyPropertyChanged, IComponentConnector
    {
        private async void _topBarForBookViewControl_JournalButtonClicked()
        {
            List<EnhancedContentSectionDAOView> chapters = _bookInstance.Chapters.ToList<EnhancedContentSectionDAOView>();
            // Adds one to the zero-based _currentPage to get the absolute page that
            // GetPageLabelForAbsPage takes, so index 9 asks for the label of page 10. The label is
            // then formatted with the localized scrubber template.
            string pageLabel = string.Format(AppResources.Localized.Strings.ScrubberPageLabel, _bookInstance.GetPageLabelForAbsPage(_currentPage + 1));
            JournalModel journal = new JournalModel(_bookInstance.ContentId, _bookInstance.ProductId, _currentUser, _currentChapter, pageLabel, chapters);
            // Takes the first course that lists a book with this product id. Only its title is
            // used, for analytics, and "(null)" is sent when no course matches.
            CourseModel course = AppDataViewModel.Instance.Courses.FirstOrDefault((CourseModel c) => c.Books.Any((BookModel b) => b.ProductId == _bookInstance.ProductId));
            string courseTitle = (course == null) ? "(null)" : course.Title;
            // The analytics push is awaited before navigating, so the session is logged with the
            // last opened page before the view changes.
            await AnalyticsLogger.PushJournalSession(courseTitle, _bookInstance.ProductId, _bookInstance.GetLastOpenedPage());
            // JournalPageNo is copied from this page's own navigation data, so the journal
            // position goes with the request.
            JournalNavigationData navigationData = new JournalNavigationData(BookModel, journal)
            {
                View = PageType.Journal,
                UserId = _currentUser,
                JournalPageNo = _navigationData.JournalPageNo
            };
            SetOriginator(navigationData);
            await NavigationController.Instance.NavigateToBookContext(PageType.Journal, navigationData);
        }

        private async void _topBarForBookViewControl_SearchButtonClicked()
        {
            // The popup may not exist yet, so it is hidden only when it has been created.
            if (_searchPopupControl != null)
            {
                _searchPopupControl.Hide();
            }
            SearchNavigationData navigationData = new SearchNavigationData(BookModel)
            {
                View = PageType.SearchResults,
                UserId = _currentUser,
                JournalPageNo = _navigationData.JournalPageNo
            };
            SetOriginator(navigationData);
            await NavigationController.Instance.NavigateToBookContext(PageType.SearchResults, navigationData);
        }

        private async void _searchPopupControl_PageSelected(object sender, PageChangedEventArgs events)
        {
            _searchPopupControl.Hide();
            // The popup reports a one-based page, and GoToSelectedPage takes a zero-based index,
            // so page 3 becomes index 2. The search term is passed on unchanged.
            await GoToSelectedPage(new PageChangedEventArgs
            {
                CurrentPageNr = events.CurrentPageNr - 1,
                SearchTerm = events.SearchTerm
            });
        }

        private async void _searchPopupControl_ResultSelected(object sender, SearchResult result)
        {
            // The hit is marked visited before any check, so it stays marked even if the DRM check
            // below stops navigation.
            result.WasVisited = true;
            // Replaces any earlier search terms with the single current query.
            SearchViewModel.Instance.CurrentSearchTerm = new string[]
            {
                SearchViewModel.Instance.Query
            };
            BookModel book = result.Book;
            // Reuses the open instance when the hit is in this book. Otherwise a new instance is
            // created, and only that one is initialized, because the current instance is already
            // set up.
            BookInstance bookInstance = result.Book.ProductId.Equals(BookModel.ProductId) ? _bookInstance : new BookInstance(book.ProductId);
            if (!result.Book.ProductId.Equals(BookModel.ProductId))
            {
                await bookInstance.Initialize();
            }
            // The validator reads the chosen book instance through a delegate.
            DRMValidator validator = new DRMValidator(() => bookInstance, () => -1);
            // result.PageNumber is one-based, as the check takes it, while the reader takes a
            // zero-based index. A hit on page 5 is checked as page 5 and opened as index 4.
            DRMValidator.DrmCheckExit drmCheckExit = await validator.CheckLicenseNextPage(result.PageNumber);
            // Stops when the check asks to exit or returns a different page from the hit. If page
            // 5 comes back as 4, nothing moves.
            if (drmCheckExit.ExitRequested || drmCheckExit.PageNo != result.PageNumber)
            {
                return;
            }
            // A hit in the same book moves this reader in place. A hit in another book opens a
            // reader for that book.
            if (result.Book.ProductId.Equals(BookModel.ProductId))
            {
                await GoToSelectedPage(new PageChangedEventArgs
                {
                    CurrentPageNr = result.PageNumber - 1,
                    SearchTerm = new string[]
                    {
                        SearchViewModel.Instance.Query
                    }
                });
            }
            else
            {
                // SplitMode is set, and this page's originator is passed on, so the new reader
                // keeps the same back target.
                BookReaderNavigationData navigationData = new BookReaderNavigationData(result.Book)
                {
                    PageNo = result.PageNumber - 1,
                    SplitMode = true,
                    Originator = NavigationData.Originator,
                    UserId = _currentUser,
                    JournalPageNo = _navigationData.JournalPageNo
                };
                AppDataViewModel.Instance.UpdateLastOpenedTS(result.Book, result.Book.Group);
                await NavigationController.Instance.NavigateToBookContext(PageType.BookReader, navigationData);
            }
        }

        private async void CloseSearchPanelButton_Click(object sender, RoutedEventArgs e)
        {
            await CloseSearchPanel();
        }

        private async Task CloseSearchPanel()
        {
            // Hiding the panel changes the space left for the page, so the page is rendered again
            // for the new size.
            SearchPanelVisible = false;
            await RenderPageOnSizeChanged();
        }

        private async void _searchPopupControl_ShowAllResults(object sender, EventArgs e)
        {
            // Unlike the top-bar search button, this sets KeepPreviousSearchResults and does not
            // copy JournalPageNo.
            SearchNavigationData navigationData = new SearchNavigationData(BookModel)
            {
                View = PageType.SearchResults,
                KeepPreviousSearchResults = true,
                UserId = _currentUser
            };
            SetOriginator(navigationData);
            await NavigationController.Instance.NavigateToBookContext(PageType.SearchResults, navigationData);
        }

        private async void SearchPanel_BackClicked(object sender, EventArgs e)
        {
            // Clears the search terms first, so they are cleared on both paths below.
            SearchViewModel.Instance.CurrentSearchTerm = null;
            // With no originator, the panel just closes and the reader stays on this book.
            // Otherwise the originating reader is reopened with the current user and a refreshed
            // last-opened timestamp.
            if (NavigationData.Originator == null)
            {
                await CloseSearchPanel();
                return;
            }
            NavigationData.Originator.UserId = _currentUser;
            NavigationData.JournalPageNo = _navigationData.JournalPageNo;
            AppDataViewModel.Instance.UpdateLastOpenedTS(NavigationData.Originator.Book, NavigationData.Originator.Book.Group);
            await NavigationController.Instance.NavigateToBookContext(PageType.BookReader, NavigationData.Originator);
        }

        private async void _topBarForBookViewControl_SyncButtonClicked()
        {
            LoggerFactory.Logger.LogDebug("PDFViewerPage._topBarForBookViewControl_SyncButtonClicked");
            // Returns at once while _isSyncing is set, so repeated clicks don't start overlapping
            // syncs.
            if (_isSyncing)
            {
                return;
            }
            // When offline, only a toast is shown and no sync state is changed.
            if (!NetworkConnectionHelper.Instance.InternetConnectionIsOn)
            {
                ToastHelper.DisplayTextToastWithHeaderAndBody(AppResources.Localized.Strings.NoConnectivityTitle, AppResources.Localized.Strings.NoConnectivityContent);
                return;
            }
            _isSyncing = true;
            // A new CancellationTokenSource is made for each sync. Its token goes to the
            // cancellable toast, not to SyncBook.
            _source = new CancellationTokenSource();
            _shouldShowSyncPopup = true;
            ToastHelper.DisplayCancellableTextToastWithHeaderAndBody(AppResources.Localized.Strings.PDFViewerPage_LoadTopBar_Sync, AppResources.Localized.Strings.PDFViewerPage_LoadTopBar_Syncing, _source.Token);
            await SyncManager.Instance.SyncBook(BookModel.ProductId);
        }

        private async void _topBarForBookViewControl_FlashCardsButtonClicked()
        {
            // Uses the same zero-to-one-based page conversion as the journal button. The chapter
            // is also looked up by the one-based page.
            string pageLabel = string.Format(AppResources.Localized.Strings.ScrubberPageLabel, _bookInstance.GetPageLabelForAbsPage(_currentPage + 1));
            List<EnhancedContentSectionDAOView> chapters = _bookInstance.Chapters.ToList<EnhancedContentSectionDAOView>();
            FlashCardModel flashCards = new FlashCardModel(_bookInstance.GetCurrentChapter(_currentPage + 1), _bookInstance.ProductId, chapters, pageLabel);
            // App bars are hidden before leaving. The analytics push is not awaited here, unlike
            // the journal session.
            _app.MainWindow.HideAppBars();
            AnalyticsLogger.PushFlashCardsSession(AnalyticsDefs.FlashCardsReferrer.Read, _bookInstance.ProductId, AnalyticsDefs.FlashCardsViewMode.Normal);
            FlashCardsNavigationData navigationData = new FlashCardsNavigationData(BookModel, flashCards)
            {
                View = PageType.Flashcards,
                UserId = _currentUser
            };
            SetOriginator(navigationData);
            await NavigationController.Instance.NavigateToBookContext(PageType.Flashcards, navigationData);
        }
    }
}
