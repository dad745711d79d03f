using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Media;
using DataViewModel.Model;
using Evvezo.ContentDelivery.Sync;
using Evvezo.DataAccess;
using Evvezo.DataAccess.BookReader;
using Misc;
using Point = System.Windows.Point;
using Rect = NativeReader.Rect;

namespace Evvezo.TextBooks.Reader
{
    /// <summary>
    /// The bridge between the reader page and the native book. Each page of the book has an
    /// ImageData; the page on show gets a native page that renders into its buffer, and while the
    /// rendering loop runs the buffer is copied to the page's bitmap on each frame after the native
    /// page repainted it. Coordinates convert between page points (as the native page and the
    /// stored notes use them) and surface pixels. Highlights the native page makes, changes or
    /// deletes are stored in the book database and queued for cloud sync, and the page draws the
    /// stored highlights of the user whose notes are shown.
    /// </summary>
    public abstract class PageImageProvider : IDisposable
    {
        protected readonly BookInstance _bookInstance;

        /// <summary>
        /// Widest surface a page is rendered at, in pixels.
        /// </summary>
        protected int _maxWidth = 1100;

        private readonly HashSet<int> _visiblePages = new HashSet<int>();
        private bool _renderingLoopStarted;

        protected PageImageProvider(BookInstance bookInstance)
        {
            _bookInstance = bookInstance;
            PagesImageData = new List<ImageData>();
        }

        protected abstract Rect DeviceBoundary { get; set; }

        public abstract Rect ImageBoundary { get; set; }

        protected abstract Task AddLinkIndicatorToPage(string bookPath, SmartLinkBaseObject link);

        protected abstract Task ProcessHighlightSnapshot(int highlightId, HighlightChangedState state);

        /// <summary>
        /// One entry per page, indexed by the zero-based page number.
        /// </summary>
        public List<ImageData> PagesImageData { get; private set; }

        public int CurrentUser { get; set; }

        /// <summary>
        /// The native page last requested; null before the first request.
        /// </summary>
        protected NativeReader.Page CurrentPage { get; private set; }

        public HightlightGrabberControl CurrentGrabber { get; set; }

        /// <summary>
        /// Raised with a highlight of the current page that is made, changed or tapped, so the page
        /// shows its grabbers and menu.
        /// </summary>
        public event Action<NativeReader.Highlight> HighlightSelected;

        /// <summary>
        /// True when the last gesture made a highlight that the reader has not tapped since.
        /// </summary>
        public bool IsLastHighlightInactive { get; private set; }

        private NativeReader.Highlight _selectedHighlight;
        private NativeReader.Highlight _editedHighlight;

        protected void InitBrushSrc(int numberOfPages)
        {
            PagesImageData.Clear();
            for (int i = 0; i < numberOfPages; i++)
            {
                PagesImageData.Add(new ImageData { PageNumber = i });
            }
            SetPageSizes();
        }

        /// <summary>
        /// Every page is laid out like the book's first page, whose size in points BookInstance
        /// holds: ImageBoundary wide, and as high as that size's ratio gives.
        /// </summary>
        private void SetPageSizes()
        {
            var ratio = (double)_bookInstance.PageRect.height / _bookInstance.PageRect.width;
            foreach (var imageData in PagesImageData)
            {
                imageData.Ratio = ratio;
                imageData.PageWidth = ImageBoundary.width;
                imageData.PageHeight = (int)(ImageBoundary.width * ratio);
            }
        }

        /// <summary>
        /// Renders the page (zero-based) unless it is rendered already. The other pages' buffers are
        /// released, so only the page on show holds one.
        /// </summary>
        public Task RequestImageForPage(int pageIndex, CancellationToken token)
        {
            foreach (var other in PagesImageData.Where(p => p.PageNumber != pageIndex && p.Page != null))
            {
                ReleasePage(other);
            }

            var imageData = PagesImageData[pageIndex];
            if (imageData.Page == null && !token.IsCancellationRequested)
            {
                // The native page counts from 1.
                var page = new NativeReader.Page(_bookInstance.PdfBook, pageIndex + 1);
                page.repaintHandler += imageData.repaintHandler;
                AttachHighlights(page);
                imageData.Page = page;
                imageData.CreateBuffers();
            }
            CurrentPage = imageData.Page;
            return Task.FromResult(true);
        }

        /// <summary>
        /// Lets the page draw the stored highlights and store the ones it makes, changes or deletes.
        /// </summary>
        internal void AttachHighlights(NativeReader.Page page)
        {
            page.getHighlightsHandler += LoadHighlights;
            page.saveHighlightHandler += SaveHighlight;
            page.deleteHighlightHandler += DeleteHighlight;
        }

        private void ReleasePage(ImageData imageData)
        {
            var page = imageData.Page;
            page.repaintHandler -= imageData.repaintHandler;
            page.getHighlightsHandler -= LoadHighlights;
            page.saveHighlightHandler -= SaveHighlight;
            page.deleteHighlightHandler -= DeleteHighlight;
            if (page == CurrentPage)
            {
                CurrentPage = null;
            }
            imageData.CleanPixmap();
            page.Dispose();
        }

        public void StartRenderingLoop()
        {
            if (!_renderingLoopStarted)
            {
                _renderingLoopStarted = true;
                CompositionTarget.Rendering += OnRendering;
            }
        }

        public void StopRenderingLoop()
        {
            if (_renderingLoopStarted)
            {
                _renderingLoopStarted = false;
                CompositionTarget.Rendering -= OnRendering;
            }
        }

        private void OnRendering(object sender, EventArgs e)
        {
            foreach (var pageIndex in _visiblePages)
            {
                PagesImageData[pageIndex].Render();
            }
        }

        public void MakePageImageVisible(int pageIndex)
        {
            _visiblePages.Add(pageIndex);
        }

        public void MakePagesImagesInvisible()
        {
            _visiblePages.Clear();
        }

        public void UpdateSurfaceWidth(int width)
        {
            DeviceBoundary.width = width;
            ImageBoundary.width = Math.Min(width, _maxWidth);
        }

        /// <summary>
        /// Lays the pages out again for the current boundaries. Rendered pages whose size changed
        /// are released, or all of them with fullRefresh, so the next request renders them anew.
        /// </summary>
        public Task DisplaySurfaceChanged(object sender = null, bool fullRefresh = true)
        {
            var oldWidths = PagesImageData.ToDictionary(p => p.PageNumber, p => p.PageWidth);
            SetPageSizes();
            foreach (var imageData in PagesImageData.Where(p => p.Page != null && (fullRefresh || oldWidths[p.PageNumber] != p.PageWidth)))
            {
                ReleasePage(imageData);
            }
            return Task.FromResult(true);
        }

        public void SetDefaultHighlightType(int highlightType)
        {
            _bookInstance.PdfBook.setDefaultHighlightType(highlightType);
        }

        public void HighlightSearchTerm(string[] searchTerms)
        {
            if (CurrentPage != null)
            {
                CurrentPage.setSearchTerms(searchTerms);
            }
        }

        public void RemovePageSearchTermHiglights(int pageIndex)
        {
            Maybe.Do(PagesImageData[pageIndex].Page, page => page.setSearchTerms(null));
        }

        /// <summary>
        /// The picture of the current page under a surface point, or null.
        /// </summary>
        public object GetTappedImage(int x, int y)
        {
            return CurrentPage == null ? null : CurrentPage.getPictureAt(x, y);
        }

        /// <summary>
        /// The tapped picture to zoom, at its page (zero-based) and place on it.
        /// </summary>
        public Task<ZoomedImage> GetImageAtPoint(object tappedImage)
        {
            var picture = tappedImage as NativeReader.PagePicture;
            if (picture == null || CurrentPage == null)
            {
                return Task.FromResult<ZoomedImage>(null);
            }
            return Task.FromResult(new ZoomedImage
            {
                X = picture.x,
                Y = picture.y,
                OrigWidth = picture.width,
                OrigHeight = picture.height,
                Width = picture.pixelWidth,
                Height = picture.pixelHeight,
                DisplayWidth = picture.pixelWidth,
                DisplayHeight = picture.pixelHeight,
                PixelData = picture.pixels,
                AbsPageNumber = CurrentPage.PageNumber - 1
            });
        }

        /// <summary>
        /// Highlights the text of the current page between two surface points; false when there is
        /// none. The page hands the highlight to SaveHighlight.
        /// </summary>
        public bool AddNewHighlight(Point from, Point to, int mode)
        {
            IsLastHighlightInactive = CurrentPage != null && CurrentPage.addHighlight((int)from.X, (int)from.Y, (int)to.X, (int)to.Y);
            return IsLastHighlightInactive;
        }

        /// <summary>
        /// Selects the highlight under a surface point of the current page; false when there is none.
        /// </summary>
        public bool SelectHighlightAt(Point point)
        {
            var highlight = CurrentPage == null ? null : CurrentPage.getHighlightAt((int)point.X, (int)point.Y);
            if (highlight == null)
            {
                return false;
            }
            IsLastHighlightInactive = false;
            Select(highlight);
            return true;
        }

        private void Select(NativeReader.Highlight highlight)
        {
            _selectedHighlight = highlight;
            var handler = HighlightSelected;
            if (handler != null)
            {
                handler(highlight);
            }
        }

        /// <summary>
        /// Starts changing the extent of the selected highlight: the grabber the reader drops
        /// (CurrentGrabber) gives its new end.
        /// </summary>
        public void EditHighlight()
        {
            _editedHighlight = _selectedHighlight;
        }

        /// <summary>
        /// Drops the edit unless a grabber was dropped for it.
        /// </summary>
        public void CancelEditHighlight()
        {
            if (CurrentGrabber == null)
            {
                _editedHighlight = null;
            }
        }

        /// <summary>
        /// Moves the edited highlight's start (the start grabber was dragged), or else its end, to the
        /// text at the dropped grabber; the page hands the changed highlight to SaveHighlight.
        /// </summary>
        public void CreateHighlightFromEditor(bool moveStart)
        {
            if (_editedHighlight != null && CurrentGrabber != null && CurrentPage != null)
            {
                var point = CurrentGrabber.Position;
                IsLastHighlightInactive = CurrentPage.editHighlight(_editedHighlight.highlightId, (int)point.X, (int)point.Y, moveStart);
            }
            _editedHighlight = null;
            CurrentGrabber = null;
        }

        /// <summary>
        /// Draws the indicator of each link that has one onto the current page.
        /// </summary>
        public async Task AddSmartlinksFromList(List<SmartLinkBaseObject> links)
        {
            if (links == null || CurrentPage == null)
            {
                return;
            }
            var bookPath = await WindowsStorageWrapperFactory.GetWrapper().GetBookFolderNameAsync(_bookInstance.ProductId);
            foreach (var link in links.Where(l => !string.IsNullOrEmpty(l.LinkIndicatorName)))
            {
                await AddLinkIndicatorToPage(bookPath, link);
            }
        }

        /// <summary>
        /// Surface pixels per page point for the page on show.
        /// </summary>
        private double Scale
        {
            get { return (double)ImageBoundary.width / _bookInstance.PageRect.width; }
        }

        public Tuple<int, int> ConvertPageToSurfaceCoordinates(int x, int y)
        {
            return new Tuple<int, int>((int)Math.Round(x * Scale), (int)Math.Round(y * Scale));
        }

        public Tuple<int, int> ConvertSurfaceToPageCoordinates(int x, int y)
        {
            return new Tuple<int, int>((int)Math.Round(x / Scale), (int)Math.Round(y / Scale));
        }

        /// <summary>
        /// The top left corner of a highlight of the current page, on the surface.
        /// </summary>
        public Tuple<int, int> GetHighlightStartPosition(int highlightId)
        {
            if (CurrentPage == null)
            {
                return new Tuple<int, int>(0, 0);
            }
            int[] coordinates = CurrentPage.getHighlightSnapshotCoords(highlightId);
            return new Tuple<int, int>(coordinates[0], coordinates[1]);
        }

        /// <summary>
        /// Where the grabbers of a highlight of the current page go on the surface: its start, then
        /// its end.
        /// </summary>
        public Tuple<Point, Point> GetHighlightGrabberPositions(int highlightId)
        {
            int[] coordinates = CurrentPage == null ? new int[4] : CurrentPage.getHighlightGrabberCoords(highlightId);
            return new Tuple<Point, Point>(new Point(coordinates[0], coordinates[1]), new Point(coordinates[2], coordinates[3]));
        }

        #region Highlights in the book database

        /// <summary>
        /// Hands the page the stored highlights of the user whose notes are shown.
        /// </summary>
        private void LoadHighlights(NativeReader.Page page)
        {
            page.setHighlights(CustomDataStore.Instance.GetActiveHighlights(page.PageNumber, _bookInstance.ProductId, CurrentUser)
                .Cast<HighlightDAO>()
                .Select(h => new NativeReader.Highlight
                {
                    highlightId = h.Id,
                    highlightType = h.Type,
                    text = h.Text,
                    PageNumber = page.PageNumber,
                    startPosition = h.Start_position,
                    endPosition = h.End_position
                }).ToArray());
        }

        private async void SaveHighlight(NativeReader.Page page, NativeReader.Highlight highlight)
        {
            var stored = CustomDataStore.Instance.GetHighlightWithHighlightId(highlight.highlightId);
            int contentMarkupId;
            if (stored != null)
            {
                stored.Type = highlight.highlightType;
                stored.Text = highlight.text;
                stored.Start_position = highlight.startPosition;
                stored.End_position = highlight.endPosition;
                stored.Modified_ts = DateTimeUtils.ConvertToUnixTimeSTamp(DateTime.Now);
                CustomDataStore.Instance.UpdateHighlight(stored);
                contentMarkupId = stored.Content_markup_id;
            }
            else
            {
                var contentMarkup = new ContentMarkupDAO
                {
                    Content_id = _bookInstance.ContentId,
                    Content_markup_type_id = (int)ContentMarkupType.Highlight,
                    Absolute_page_number = page.PageNumber,
                    Product_id = _bookInstance.ProductId,
                    Product_version = 1,
                    Version = 0,
                    Status = (int)ContentMarkupStatus.Published,
                    Device_id = DeviceUtils.DeviceId,
                    UserId = DeviceUtils.UserId
                };
                contentMarkupId = CustomDataStore.Instance.InsertHighlightIntoDataBase(new HighlightDAO
                {
                    Type = highlight.highlightType,
                    Text = highlight.text,
                    Start_position = highlight.startPosition,
                    End_position = highlight.endPosition
                }, contentMarkup);
            }

            if (contentMarkupId > 0)
            {
                highlight.highlightId = StoreInUgcToCloud(contentMarkupId);
                LoadHighlights(page);
                if (page == CurrentPage)
                {
                    Select(highlight);
                }
                await ProcessHighlightSnapshot(highlight.highlightId, HighlightChangedState.Saved);
            }
        }

        private void DeleteHighlight(NativeReader.Page page, NativeReader.Highlight highlight)
        {
            DeleteHighlight(highlight.highlightId);
        }

        /// <summary>
        /// Marks the highlight removed and queues the change; false when no active highlight has
        /// the id.
        /// </summary>
        public bool DeleteHighlight(int highlightId)
        {
            var stored = CustomDataStore.Instance.GetHighlightWithHighlightId(highlightId);
            if (stored == null)
            {
                return false;
            }
            BookReaderStore.Instance.UpdateContentMarkupDAO(stored.Content_markup_id, "status", (int)ContentMarkupStatus.Removed);
            StoreInUgcToCloud(stored.Content_markup_id);
            ProcessHighlightSnapshot(highlightId, HighlightChangedState.Deleted);
            return true;
        }

        /// <summary>
        /// Gives the highlight another colour (a HighlightType value) and queues the change.
        /// </summary>
        public bool UpdateHighlightType(int highlightId, int highlightType)
        {
            var stored = CustomDataStore.Instance.GetHighlightWithHighlightId(highlightId);
            if (stored == null)
            {
                return false;
            }
            stored.Type = highlightType;
            stored.Modified_ts = DateTimeUtils.ConvertToUnixTimeSTamp(DateTime.Now);
            CustomDataStore.Instance.UpdateHighlight(stored);
            StoreInUgcToCloud(stored.Content_markup_id);
            Maybe.Do(CurrentPage, LoadHighlights);
            return true;
        }

        /// <summary>
        /// Replaces the highlight's pending sync entry with one holding its stored state, as the
        /// bookmarks and sticky notes do. Returns the highlight's id.
        /// </summary>
        private static int StoreInUgcToCloud(int contentMarkupId)
        {
            var contentMarkup = CustomDataStore.Instance.LoadContentMarkupDAOByID(contentMarkupId);
            var highlight = CustomDataStore.Instance.LoadHighlightDAOByMarkupID(BookReaderStore.Instance.GetDataStore(), contentMarkupId);
            CustomDataStore.Instance.DeleteInitiatedSyncUgcToCloud(TodoClientStore.Instance.GetDataStore(), contentMarkup.Entity_guid);

            var entityJson = SyncUtils.GetJsonFromUgc(highlight, contentMarkup);
            TodoClientStore.Instance.GetDataStore().ExecuteStatementInTransaction(() =>
            {
                return TodoClientStore.Instance.CreateSyncUgcToCloudDAO(contentMarkup.Entity_guid, entityJson,
                    Enumerations.GetUgcType(Enumerations.UgcType.Highlight), contentMarkup.Product_id, 1) > 0;
            });
            return highlight.Id;
        }

        #endregion

        public void Dispose()
        {
            StopRenderingLoop();
            foreach (var imageData in PagesImageData.Where(p => p.Page != null))
            {
                ReleasePage(imageData);
            }
        }
    }
}
