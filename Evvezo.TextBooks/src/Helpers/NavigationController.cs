/*
 * Drives page navigation for one WPF NavigationWindow and keeps its own back history in a linked
 * list of nodes. Each navigation first removes the window's back entry, so the controller's list
 * is the history that GoBack uses. Callers pass a PageType and optional state, usually a
 * BookNavigationData subclass. NavigateTo resolves the XAML URI, navigates and appends a node,
 * while GoBack drops the last node and replays the one before it. NavigateToBookContext may
 * rewrite reader state into flashcard or journal state and drops book-related nodes before calling
 * NavigateTo. SetNavigationWindow must run before any navigation, and it forwards the window's
 * events to the controller's own events.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Navigation;
using Evvezo.DataAccess.BookReader;
using DataViewModel;
using DataViewModel.Model;

namespace Evvezo.TextBooks.Helpers
{
    /// <summary>
    /// Base state passed as the navigation object for book pages; NavigateToBookContext reads View
    /// to choose the page it opens.
    /// </summary>
    public class BookNavigationData
    {
        public BookNavigationData(BookModel model)
        {
            Book = model;
            JournalPageNo = new Dictionary<int, int>();
        }

        public BookModel Book { get; private set; }
        public PageType View { get; set; }
        public BookReaderNavigationData Originator { get; set; }
        public int UserId { get; set; }
        public Dictionary<int, int> JournalPageNo { get; set; }
    }

    public class SearchNavigationData : BookNavigationData
    {
        public SearchNavigationData(BookModel model) : base(model)
        {
        }

        public bool KeepPreviousSearchResults { get; set; }
    }

    public class JournalNavigationData : BookNavigationData
    {
        public JournalNavigationData(BookModel model, JournalModel journalModel)
            : base(model)
        {
            JournalModel = journalModel;
        }

        public JournalModel JournalModel { get; private set; }
    }

    public class FlashCardsNavigationData : BookNavigationData
    {
        public FlashCardsNavigationData(BookModel model, FlashCardModel flashCardModel)
            : base(model)
        {
            FlashCardModel = flashCardModel;
        }

        public FlashCardModel FlashCardModel { get; private set; }
    }

    public class BookReaderNavigationData : BookNavigationData
    {
        public BookReaderNavigationData(BookModel model)
            : base(model)
        {
            // Stays -1 until UpdateNavigationDataPageNo stores a page number on the newest reader
            // node.
            PageNo = -1;
        }

        public int PageNo { get; set; }
        public bool SplitMode { get; set; }
        /// <summary>
        /// When true, RewriteNavigationData may replace this reader state with flashcard or journal
        /// state, depending on the page shown before.
        /// </summary>
        public bool KeepView { get; set; }
    }

    public class NavigationController
    {
        /// <summary>
        /// One history entry: the page type and the very state object passed to NavigateTo, so
        /// GoBack replays that object, including any later changes made to it.
        /// </summary>
        private class NavigationNode
        {
            public PageType PageType { get; set; }
            public Object NavigationData { get; set; }
        }

        /// <summary>
        /// Single shared instance, created in the static constructor; the instance constructor is
        /// private, so no other instance can exist.
        /// </summary>
        private static readonly NavigationController _instance;

        public static NavigationController Instance
        {
            get { return _instance; }
        }

        static NavigationController()
        {
            _instance = new NavigationController();
        }

        private NavigationWindow _navigationWindow;
        private readonly LinkedList<NavigationNode> _navigationNodes;
        /// <summary>
        /// A PageType missing from this table makes Navigate throw KeyNotFoundException before any
        /// navigation happens.
        /// </summary>
        private static readonly Dictionary<PageType, String> _pageUris = new Dictionary<PageType, string>
                                                                            {
                                                                                {PageType.BookReader, "/Reader/PDFViewerPage.xaml"},
                                                                                {PageType.WebViewer, "/WebViewer/WebViewerPage.xaml"},
                                                                                {PageType.MainPage, "/View/HubPage.xaml"},
                                                                                {PageType.Flashcards, "/FlashCards/FlashCards.xaml"},
                                                                                {PageType.Journal, "/Journal/JournalViewer.xaml"},
                                                                                {PageType.SearchResults, "/View/SearchResultsPage.xaml"},
                                                                                {PageType.Courses, "/View/CoursesPage.xaml"}
                                                                            };

        /// <summary>
        /// The empty starting handler cannot be removed by callers, so the field is never null and
        /// the forwarding code in SetNavigationWindow raises it without a null check.
        /// </summary>
        private event NavigatingCancelEventHandler NavigatingEvent = (sender, args) => { };
        /// <summary>
        /// Lock-free subscription: read the current delegate, build the combined one, and store it
        /// only if the field still holds what was read; otherwise retry, so two threads subscribing
        /// at once do not lose a handler.
        /// </summary>
        public event NavigatingCancelEventHandler Navigating
        {
            add
            {
                NavigatingCancelEventHandler initialValue;
                NavigatingCancelEventHandler compareValue;
                do
                {
                    initialValue = NavigatingEvent;
                    NavigatingCancelEventHandler updatedValue = (NavigatingCancelEventHandler)Delegate.Combine(initialValue, value);
                    compareValue = System.Threading.Interlocked.CompareExchange(ref NavigatingEvent, updatedValue, initialValue);
                } while (initialValue != compareValue);
            }
            remove
            {
                NavigatingCancelEventHandler initialValue;
                NavigatingCancelEventHandler compareValue;
                do
                {
                    initialValue = NavigatingEvent;
                    NavigatingCancelEventHandler updatedValue = (NavigatingCancelEventHandler)Delegate.Remove(initialValue, value);
                    compareValue = System.Threading.Interlocked.CompareExchange(ref NavigatingEvent, updatedValue, initialValue);
                } while (initialValue != compareValue);
            }
        }

        /// <summary>
        /// Same compare-and-swap subscription as Navigating.
        /// </summary>
        private event NavigatedEventHandler NavigatedEvent = (sender, args) => { };
        public event NavigatedEventHandler Navigated
        {
            add
            {
                NavigatedEventHandler initialValue;
                NavigatedEventHandler compareValue;
                do
                {
                    initialValue = NavigatedEvent;
                    NavigatedEventHandler updatedValue = (NavigatedEventHandler)Delegate.Combine(initialValue, value);
                    compareValue = System.Threading.Interlocked.CompareExchange(ref NavigatedEvent, updatedValue, initialValue);
                } while (initialValue != compareValue);
            }
            remove
            {
                NavigatedEventHandler initialValue;
                NavigatedEventHandler compareValue;
                do
                {
                    initialValue = NavigatedEvent;
                    NavigatedEventHandler updatedValue = (NavigatedEventHandler)Delegate.Remove(initialValue, value);
                    compareValue = System.Threading.Interlocked.CompareExchange(ref NavigatedEvent, updatedValue, initialValue);
                } while (initialValue != compareValue);
            }
        }

        /// <summary>
        /// Same compare-and-swap subscription as Navigating.
        /// </summary>
        private event LoadCompletedEventHandler LoadCompletedEvent = (sender, args) => { };
        public event LoadCompletedEventHandler LoadCompleted 
        {
            add
            {
                LoadCompletedEventHandler initialValue;
                LoadCompletedEventHandler compareValue;
                do
                {
                    initialValue = LoadCompletedEvent;
                    LoadCompletedEventHandler updatedValue = (LoadCompletedEventHandler)Delegate.Combine(initialValue, value);
                    compareValue = System.Threading.Interlocked.CompareExchange(ref LoadCompletedEvent, updatedValue, initialValue);
                } while (initialValue != compareValue);
            }
            remove
            {
                LoadCompletedEventHandler initialValue;
                LoadCompletedEventHandler compareValue;
                do
                {
                    initialValue = LoadCompletedEvent;
                    LoadCompletedEventHandler updatedValue = (LoadCompletedEventHandler)Delegate.Remove(initialValue, value);
                    compareValue = System.Threading.Interlocked.CompareExchange(ref LoadCompletedEvent, updatedValue, initialValue);
                } while (initialValue != compareValue);
            }
        }

        /// <summary>
        /// Same compare-and-swap subscription as Navigating.
        /// </summary>
        private event CancelEventHandler ClosingEvent = (sender, args) => { };
        public event CancelEventHandler Closing
        {
            add
            {
                CancelEventHandler initialValue;
                CancelEventHandler compareValue;
                do
                {
                    initialValue = ClosingEvent;
                    CancelEventHandler updatedValue = (CancelEventHandler) Delegate.Combine(initialValue, value);
                    compareValue = System.Threading.Interlocked.CompareExchange(ref ClosingEvent, updatedValue,
                                                               initialValue);
                } while (initialValue != compareValue);
            }
            remove
            {
                CancelEventHandler initialValue;
                CancelEventHandler compareValue;
                do
                {
                    initialValue = ClosingEvent;
                    CancelEventHandler updatedValue = (CancelEventHandler)Delegate.Remove(initialValue, value);
                    compareValue = System.Threading.Interlocked.CompareExchange(ref ClosingEvent, updatedValue,initialValue);

                } while (initialValue != compareValue);
            }
        }

        private NavigationController()
        {
            _navigationNodes    = new LinkedList<NavigationNode>();
          }

        /// <summary>
        /// History grows only when navigation succeeds. Going to MainPage first clears it, so the
        /// hub becomes the only node and GoBack from there does nothing: [Main, Reader, Journal]
        /// then NavigateTo(MainPage) gives [Main].
        /// </summary>
        public bool NavigateTo(PageType pageType, object navigationState = null)
        {
            var navigationSucceeed = Navigate(pageType, navigationState);
            if (!navigationSucceeed)
            {
                return navigationSucceeed;
            }

            if (pageType.Equals(PageType.MainPage))
            {
                _navigationNodes.Clear();
            }

            _navigationNodes.AddLast(new NavigationNode { NavigationData = navigationState, PageType = pageType });
            return navigationSucceeed;
        }

        /// <summary>
        /// Performs the window navigation only and never touches _navigationNodes; NavigateTo and
        /// GoBack both rely on that.
        /// </summary>
        private bool Navigate(PageType pageType, object navigationState = null)
        {
            var url = _pageUris[pageType] + "?" + Guid.NewGuid(); //to avoid cached pages share same navigatin state
            var pageUri = new Uri(url, UriKind.Relative);
            // Dropping the window's newest back entry before each navigation keeps its journal
            // from growing, so back navigation goes through GoBack and _navigationNodes.
            _navigationWindow.NavigationService.RemoveBackEntry();

            // Null state uses the overload without state, so the page receives no navigation
            // object.
            return navigationState != null ? _navigationWindow.NavigationService.Navigate(pageUri, navigationState) : _navigationWindow.NavigationService.Navigate(pageUri);
        }

        /// <summary>
        /// History must hold at least one node, because Last.Value is read directly; the current
        /// node's state is used as the previous book state.
        /// </summary>
        public async Task<bool> NavigateToBookContext(PageType pageType, BookNavigationData navigationState)
        {
            var prevNavState = _navigationNodes.Last.Value.NavigationData as BookNavigationData;
            var navData = await RewriteNavigationData(navigationState, prevNavState);
            // Cleaning before NavigateTo makes the new book page replace earlier book pages
            // instead of stacking on them: [Main, Reader, Journal] becomes [Main], then the new
            // node is appended.
            CleanHistory();
            // The page opened is the View of the possibly rewritten data.
            return NavigateTo(navData.View, navData);
        }

        /// <summary>
        /// Rewrites only when the new state is reader state with KeepView set and there is previous
        /// book state. If the previous view was Flashcards or Journal, it returns fresh state of
        /// that kind built from the new book, so the user stays on the same kind of page. In every
        /// other case the input is returned unchanged.
        /// </summary>
        private async Task<BookNavigationData> RewriteNavigationData(BookNavigationData navigationState, BookNavigationData prevNavData)
        {
            var viewNav = navigationState as BookReaderNavigationData;
            if (prevNavData == null || viewNav == null || !viewNav.KeepView)
                return navigationState;

            // The book is loaded by product id, and Initialize must finish before its chapters and
            // ids are read below.
            var book = new BookInstance(viewNav.Book.ProductId);
            await book.Initialize();


            switch (prevNavData.View)
            {
                case PageType.Flashcards:
                    var flashCardsModel = new FlashCardModel(book.GetCurrentChapter(0), book.ProductId,
                                                             book.Chapters.ToList(), null);
                    return new FlashCardsNavigationData(navigationState.Book, flashCardsModel)
                        {View = PageType.Flashcards};

                case PageType.Journal:
                    // The journal opens on the first chapter, or null when the book has none, for
                    // the device's current user.
                    var journalModel = new JournalModel(book.ContentId, book.ProductId, Misc.DeviceUtils.UserId,
                                                        book.Chapters.FirstOrDefault(), null, book.Chapters.ToList());
                    return new JournalNavigationData(navigationState.Book, journalModel) { View = PageType.Journal };
                default:
                    return navigationState;
            }
        }

        /// <summary>
        /// Removes every reader, flashcard, journal and search results node, while MainPage,
        /// WebViewer and Courses nodes stay. The matches are copied with ToList first, because
        /// removing from a LinkedList while enumerating it throws InvalidOperationException.
        /// </summary>
        private void CleanHistory()
        {
            var nodesToRemove = _navigationNodes.Where(x => x.PageType.Equals(PageType.BookReader) || x.PageType.Equals(PageType.Flashcards)
                || x.PageType.Equals(PageType.Journal) || x.PageType.Equals(PageType.SearchResults)).ToList();

            foreach (var nodeToRemove in nodesToRemove)
            {
                // NavigationNode uses reference equality, so Remove deletes exactly this node even
                // if another node holds equal values.
                _navigationNodes.Remove(nodeToRemove);
            }
        }

        /// <summary>
        /// Only the first window is accepted; later calls return early, so the handlers are never
        /// attached twice. Navigate dereferences _navigationWindow, so this must run before any
        /// navigation.
        /// </summary>
        public void SetNavigationWindow(NavigationWindow window)
        {
            if (_navigationWindow != null)
                return;

            _navigationWindow = window;
            _navigationWindow.Navigating += delegate(object x, NavigatingCancelEventArgs y)
                {
                    try
                    {
                        // Exceptions from subscribers are logged and swallowed so they do not
                        // reach the window's navigation.
                        this.NavigatingEvent(x, y);
                    }
                    catch (Exception ex)
                    {
                        Misc.LoggerFactory.Logger.LogError(ex);
                        //do not care
                    }
                };

            _navigationWindow.LoadCompleted += delegate(object x, NavigationEventArgs y)
                {
                    // Unlike Navigating and Navigated, this has no try/catch, so a subscriber's
                    // exception propagates to the window.
                    this.LoadCompletedEvent(x, y);
                    };

                _navigationWindow.Navigated += delegate(object x, NavigationEventArgs y)
                {
                    try
                    {
                        this.NavigatedEvent(x, y);
                    }
                    catch (Exception ex)
                    {
                        Misc.LoggerFactory.Logger.LogError(ex);
                        //do not care
                    }
                };
            _navigationWindow.Closing += delegate(object x, CancelEventArgs y)
            {
                // The same CancelEventArgs reaches subscribers, so a handler that sets Cancel
                // stops the window from closing.
                this.ClosingEvent(x, y);
            };
        }

        /// <summary>
        /// Does nothing without a window or with fewer than two nodes. Otherwise it drops the
        /// current node and replays the previous one through Navigate without appending it again:
        /// [Main, Reader, Journal] becomes [Main, Reader] and navigates to Reader with its stored
        /// state.
        /// </summary>
        public void GoBack()
        {
            if (_navigationWindow == null)
            {
                return;
            }

            if (_navigationNodes.Count < 2)
            {
                return;
            }

            _navigationNodes.RemoveLast();
            var node = _navigationNodes.Last;
            Navigate(node.Value.PageType, node.Value.NavigationData);
        }

        /// <summary>
        /// Changes only the newest node, and only when it is a BookReader node carrying reader
        /// state; a later GoBack to that node then replays the updated page number.
        /// </summary>
        public void UpdateNavigationDataPageNo(int aPageNr)
        {
            if (_navigationNodes.Last != null && _navigationNodes.Last.Value != null && _navigationNodes.Last.Value.PageType == PageType.BookReader)
            {
                var navData = _navigationNodes.Last.Value.NavigationData as BookReaderNavigationData;
                if (navData != null)
                {
                    navData.PageNo = aPageNr;
                }
            }
        }
    }
}
