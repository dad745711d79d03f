/*
 * Manages the sticky notes of the PDF reader page. It keeps a StickyNoteManager, draws one button
 * on a side canvas for each docked sticky, and opens a StickyNotePopup for new or docked notes.
 * InitStickyNoteManager must run before any member that touches the manager. Every manager
 * PropertyChanged rebuilds the docked buttons, ordered by their vertical offset on the page. Only
 * one popup is tracked at a time, and a forward navigation to a new page unhooks the handlers and
 * saves an open popup.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using DataViewModel;
using Evvezo.DataAccess.BookReader;
using Evvezo.Analytics;
using Evvezo.TextBooks.Common.Model;
using Evvezo.TextBooks.Controls;
using Evvezo.TextBooks.Reader.StickyNotes;
using DataViewModel.Model;

namespace Evvezo.TextBooks.Reader
{
    class StickyNoteController
    {
		private StickyNoteManager _stickyNoteManager;
		private readonly Canvas _stickiesCanvas;
		private readonly PageImageProvider _mPageProvider;
		private readonly BookInstance _bookInstance;
		private readonly FeatureSet _features;
		private readonly int _currentUser;
		/// <summary>
		/// This is a delegate, so the page number is read at each call rather than fixed at
		/// construction.
		/// </summary>
		private readonly Func<int> _currentPage;
		private readonly PDFViewerPage _parent;
		private readonly ScrollViewer _pageScroll;
		private readonly ConfirmationPopup _confirmationPopup;

		/// <summary>
		/// Holds the most recently created popup. It stays null until the first sticky is added or
		/// shown.
		/// </summary>
		private StickyNotePopup _stickyPopup;

        public StickyNoteController(
            Canvas dockedCanvas,
            PageImageProvider pageImageProvider,
            BookInstance bookInstance,
            FeatureSet featureSet,
            int currentUser,
            Func<int> currentPageFetcher,
            PDFViewerPage parent,
            ScrollViewer pageScroll)
        {
            _stickiesCanvas = dockedCanvas;
            _mPageProvider = pageImageProvider;
            _bookInstance = bookInstance;
            _features = featureSet;
            _currentUser = currentUser;
            _currentPage = currentPageFetcher;
            _parent = parent;
            _pageScroll = pageScroll;
        }
        
		public void InitStickyNoteManager()
		{
			Misc.LoggerFactory.Logger.LogDebug("PDFViewerPage.InitStickyNoteManager");
            
			_stickyNoteManager = new StickyNoteManager(_bookInstance, _currentPage());
			_stickyNoteManager.CurrentUser = _currentUser;
			_stickyNoteManager.PropertyChanged -= StickyNoteManagerPropertyChanged;
			_stickyNoteManager.PropertyChanged += StickyNoteManagerPropertyChanged;

			_stickyNoteManager.Refresh();

			_parent.PageChanged -= _stickyNoteManager.OnPageChanged;
			_parent.PageChanged += _stickyNoteManager.OnPageChanged;

			// Removing the handler before adding it keeps a single Navigating subscription when
			// this method runs more than once.
			_parent.NavigationService.Navigating -= NavigationServiceOnNavigating;
			_parent.NavigationService.Navigating += NavigationServiceOnNavigating;
		}

        private void NavigationServiceOnNavigating(object sender, NavigatingCancelEventArgs navigatingCancelEventArgs)
        {
            // Only NavigationMode.New tears down. Back, forward and refresh navigations keep every
            // subscription.
            if (navigatingCancelEventArgs.NavigationMode == NavigationMode.New)
            {
                _parent.NavigationService.Navigating -= NavigationServiceOnNavigating;
                _stickyNoteManager.PropertyChanged -= StickyNoteManagerPropertyChanged;
                _parent.PageChanged -= _stickyNoteManager.OnPageChanged;

                if (_stickyPopup != null)
                {
                    // The open popup is saved first and then hidden.
                    _stickyPopup.SaveSticky();
                    _stickyPopup.Hide();
                }
            }
        }

        void StickyNoteManagerPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			this.ReloadStickyNotesForPage();
		}

		// update our "docked" notes
		private void ReloadStickyNotesForPage()
		{
			Misc.LoggerFactory.Logger.LogDebug("PDFViewerPage.ReloadStickyNotesForPage");

			// With no canvas, nothing is drawn, and the notes stay only in the manager.
			if (_stickiesCanvas == null)
				return;

			// Dock_state 0 marks a sticky whose popup is open (see ShowStickyPopup), so it gets no
			// button. The offsets are computed lazily when OrderBy enumerates the query.
			var visibleStickies = from x in _stickyNoteManager.Stickies
				where x.Dock_state != 0
				select new
				{
					Sticky = x,
					VerticalOffset = GetDockedStickyVerticalOffset(x)
				};

			// Stickies are placed top to bottom, so each free-position lookup sees the ones above
			// it. For example, offsets 300 and 120 are placed as 120 first, then 300.
			var orderedVisibleStickies = visibleStickies.OrderBy(p => p.VerticalOffset);

			// The old buttons are removed before rebuilding, so a reload never duplicates buttons.
			_stickiesCanvas.Children.Clear();
			foreach (var stickyCoordsPair in orderedVisibleStickies)
			{
				var sticky = stickyCoordsPair.Sticky;
				var verticalOffset = stickyCoordsPair.VerticalOffset;

				// this is to fix problem when sticky was added from some other screen and position top/left for the page image
				var leftTopCoordinates = _mPageProvider.ConvertPageToSurfaceCoordinates(Convert.ToInt32(sticky.Left_position), verticalOffset);

				// calc first free vertical offset position on sticky canvas (take previous stickies into account)
				var nextFreeTopDockPosition = _stickyNoteManager.GetNextFreePosition(leftTopCoordinates.Item2);

				var stickyColor = StickyColorModel.GetColorForType(sticky.HighlightType);
				var dockedSticky = new DockedStickyButton(stickyColor)
				{
					StickyId = sticky.Id,
					HighlightId = sticky.Highlight_id,
					HighlightType = sticky.HighlightType,
					VerticalOffset = nextFreeTopDockPosition
				};

				// A click opens this sticky's popup, or closes any popup that is already open.
				dockedSticky.OnClick += this.ShowStickyButtonClick;

				// Every button sits at x = 1 on the canvas. Only its top varies.
				Canvas.SetLeft(dockedSticky, 1);
				Canvas.SetTop(dockedSticky, nextFreeTopDockPosition);
				Panel.SetZIndex(dockedSticky, 1);
				_stickiesCanvas.Children.Add(dockedSticky);
			}

			Misc.LoggerFactory.Logger.LogDebug(_stickyNoteManager.ToString());

			_stickiesCanvas.Visibility = Visibility.Visible;

			Canvas.SetZIndex(_stickiesCanvas, 1);
		}

		// determine vertical offset for a sticky
		// drawings can be located based on where they were highlighted
		// so we need to take this influence into account
		private int GetDockedStickyVerticalOffset(EnhancedStickyNoteDAO sticky)
		{
			// A Highlight_id of zero or less, such as the -1 used by AddStickyButtonClick, means
			// the stored Top_position is used as it is.
			if (sticky.Highlight_id <= 0)
				return Convert.ToInt32(sticky.Top_position);

			// is this sticky note tied to a highlight/drawing?
			var highlightTopLeftPosition = _mPageProvider.GetHighlightStartPosition(sticky.Highlight_id);

			// convert these coordinates to page coordinates
			var pageCoordinates = _mPageProvider.ConvertSurfaceToPageCoordinates(highlightTopLeftPosition.Item1, highlightTopLeftPosition.Item2);

			// Only the Y value of the highlight's start is used. The X value is discarded.
			return pageCoordinates.Item2;
		}
		
		public void AddStickyButtonClick()
		{
			_parent.HideLeftBar();
			_parent.HideRightBar();
			// The side bars are hidden even when the stickies feature is off.
			var stickiesFeatureActive = _features.IsActive(Features.Stickies);
			if (!stickiesFeatureActive)
			{
				return;
			}

			// position sticky popup in center of current screen view
			var x = _parent.WindowWidth/2d - StickyNotePopup.PopupWidth/2;
			var y = _parent.WindowHeight/2d - StickyNotePopup.PopupHeight/2;

			var globalColor = StickyColorModel.GlobalStickyColor;
			// A highlightId of -1 marks a sticky that is not tied to any highlight.
			AddSticky(-1, globalColor, x, y);
		}
		
		// adds a new sticky note with the specified color
		public void AddSticky(int highlightId, StickyColor color, double x, double y)
		{
			// While a popup is open, the call returns silently and no sticky is created.
			if (_stickyPopup != null && _stickyPopup.IsOpen)
				return;

			// The positions are stored as strings of the raw x and y values. The content page
			// comes from the current page at the time of the call.
			var newSticky = new EnhancedStickyNoteDAO
			{
				Top_position = y.ToString(),
				Left_position = x.ToString(),
				ContentPageId = _bookInstance.GetContentPageIdForAbsPagePage(_currentPage()),
				Highlight_id = highlightId
			};

			var stickiesFeatureActive = _features.IsActive(Features.Stickies);
			// The popup receives the clamping converter below as a callback, together with the
			// feature flag.
			_stickyPopup = new StickyNotePopup(newSticky, _stickyNoteManager, ConvertSurfaceToPageCoordinates, color, stickiesFeatureActive);
			_stickyPopup.PlacementTarget = _parent.PageSurface;
			_stickyPopup.Show(Convert.ToInt32(x), Convert.ToInt32(y));
		}

		private Tuple<int, int> ConvertSurfaceToPageCoordinates(double x, double y)
		{
			// make sure sticky does not leave the visible area from below
			x = Math.Min(Math.Max(0, x), _parent.PageSurface.Width - 50);
			y = Math.Min(Math.Max(0, y), _parent.PageSurface.Height - 100);

			var middleOfLeftColumnCoords = _mPageProvider.ConvertSurfaceToPageCoordinates(Convert.ToInt32(x), Convert.ToInt32(y));
			return new Tuple<int, int>(middleOfLeftColumnCoords.Item1, middleOfLeftColumnCoords.Item2);
		}

		private void ShowStickyButtonClick(DockedStickyButton sender)
		{
			ShowStickyPopup(sender);
		}

		// displays the popup for the sticky specified in the passed in button
		private void ShowStickyPopup(DockedStickyButton btn)
		{
			// This works as a toggle: any open popup is hidden and nothing else happens, even if
			// the button belongs to another sticky.
			if (_stickyPopup != null && _stickyPopup.IsOpen)
			{
				_stickyPopup.Hide();
				return;
			}
            
			// An unknown StickyId does nothing.
			var sticky = _stickyNoteManager.GetStickyById(btn.StickyId);
			if (sticky != null)
			{
				// it will be closed
				sticky.Dock_state = 0;

				// update dock button
				btn.Visibility = Visibility.Hidden;

				var stickiesFeatureActive = _features.IsActive(Features.Stickies);

				// The popup opens at the stored Left and Top positions, not at the
				// highlight-derived offset used for docking.
				var coordinatePair = _mPageProvider.ConvertPageToSurfaceCoordinates(Convert.ToInt32(sticky.Left_position),
					Convert.ToInt32(sticky.Top_position));

				var x = coordinatePair.Item1;
				var y = coordinatePair.Item2;

				_stickyPopup = new StickyNotePopup(sticky, _stickyNoteManager, ConvertSurfaceToPageCoordinates, StickyColorModel.GetColorForType(btn.HighlightType), stickiesFeatureActive);
				_stickyPopup.PlacementTarget = _parent.PageSurface;
				_stickyPopup.Show(x, y);
				// The handler is first declared as null so the lambda can refer to itself and
				// unsubscribe after the first close.
				StickyNotePopup.ClosedHandler handler = null;
				handler = (sender, args) =>
				{
					_stickyPopup.StickyClosed -= handler;
					btn.Visibility = Visibility.Visible;
				};
				_stickyPopup.StickyClosed += handler;
			}
		}

		/// <summary>
		/// An open popup is saved and hidden. When no popup is open, the call does nothing.
		/// </summary>
		public void SaveIfOpen()
		{
			if (_stickyPopup != null && _stickyPopup.IsOpen)
			{
				_stickyPopup.SaveAndHide();
				return;
			}
		}

		public void HidePopup()
		{
			if (_stickyPopup != null && _stickyPopup.IsOpen)
			{
				_stickyPopup.Hide();
			}
		}

		public bool AssociatedStickyExists(int highlightId)
		{
			// Only the first sticky with this highlight id is considered.
			var sticky = _stickyNoteManager.Stickies.FirstOrDefault(x => x.Highlight_id == highlightId);
			return sticky != null;
		}

		public void DeleteAssociatedSticky(int highlightId)
		{
			var sticky = _stickyNoteManager.Stickies.FirstOrDefault(x => x.Highlight_id == highlightId);
			if(sticky != null)
				_stickyNoteManager.DeleteStickyNote(sticky);
		}

		/// <summary>
		/// The search covers only the buttons on the canvas, so a sticky without a docked button
		/// does not open.
		/// </summary>
		public void ShowStickyPopup(int highlightId)
		{
			var btn = _stickiesCanvas.Children.OfType<DockedStickyButton>().FirstOrDefault(x => x.HighlightId == highlightId);
			if (btn != null)
			{
				ShowStickyPopup(btn);
			}
		}

		// change the highlight type for the sticky note associated with a highlight
		public void UpdateAssociatedStickyColor(int highlightId, int colorType)
		{
			var sticky = _stickyNoteManager.Stickies.FirstOrDefault(x => x.Highlight_id == highlightId);
			if (sticky != null)
			{
				sticky.HighlightType = colorType;
			}

			// The analytics call runs even when no sticky matches the highlight.
			AnalyticsLogger.LogHighlightColorUpdate(colorType);

			// The button is recoloured directly, because changing HighlightType does not rebuild
			// the canvas here.
			var btn = _stickiesCanvas.Children.OfType<DockedStickyButton>().FirstOrDefault(x => x.HighlightId == highlightId);
			if (btn != null)
			{
				btn.StickyColor = StickyColorModel.GetColorForType(colorType);
				btn.HighlightType = colorType;
			}
		}

		public void UpdateCurrentUser(int currentUser)
		{
			_stickyNoteManager.CurrentUser = currentUser;
		}

		public void UpdateAssociatedStickyPosition(int currentHlId)
		{
			// This recomputes Top_position from the highlight's current start, leaves
			// Left_position unchanged, then saves and refreshes the manager.
			var stickyNote = _stickyNoteManager.Stickies.FirstOrDefault(s => s.Highlight_id == currentHlId);

			if (stickyNote != null)
			{
				var highLightTopLeftOnSurface = _mPageProvider.GetHighlightStartPosition(currentHlId);
				var pageCoordinates = _mPageProvider.ConvertSurfaceToPageCoordinates(highLightTopLeftOnSurface.Item1, highLightTopLeftOnSurface.Item2);
				stickyNote.Top_position = pageCoordinates.Item2.ToString();
				_stickyNoteManager.SaveOrUpdateStickyNote(stickyNote);

				// Reload everything so we can update the positions of the buttons!
				_stickyNoteManager.Refresh();
			}
		}

		public void Clear()
		{
			// Only the buttons are removed. The manager and its event subscriptions remain.
			_stickiesCanvas.Children.Clear();
		}
	}
}
