/*
 * A popup context menu for one text highlight that offers recolouring, deletion, sticky notes,
 * copying, searches, smart links and a dictionary lookup. Callers set ParentContainer, then
 * OriginPoint or GrabberPositions, then Highlight, and open the menu through IsOpen. SetupOffsets
 * turns the grabber or origin point into a placement rectangle that is adjusted to stay inside the
 * container. Most buttons do not change the highlight themselves: they close the popup and raise
 * an event with the highlight id for the host to handle. The four submenus (color, search, define,
 * smart links) exclude one another through ResetButtonStates, and setting Highlight starts an
 * asynchronous definitions fetch that fills Glossary.
 */
using DataViewModel;
using DataViewModel.Model;
using Evvezo.DataAccess;
using Evvezo.DataAccess.BookReader;
using Evvezo.TextBooks.Controls;
using Evvezo.TextBooks.Reader.SmartLinks;
using Evvezo.TextBooks.WebViewer;
using Misc;
using Newtonsoft.Json;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using Highlight = NativeReader.Highlight;

namespace Evvezo.TextBooks.Controls
{
    public sealed partial class HighlightContextMenu : UserControl, INotifyPropertyChanged
    {
        /// <summary>
        /// Base address of the page opened from the define submenu; btnGoToWordnik_Click appends
        /// the highlight text to it directly.
        /// </summary>
        private const string WordnikDefineTermBaseUrl = "http://www.wordnik.com/words/";

        public delegate void OpenedEventHandler(int highlightId);

        public delegate void ClosedEventHandler(int highlightId);
        /// <summary>
        /// Wires the popup's open and close handlers and the smart-link count watcher, then
        /// defaults the selected color to yellow. The CollectionChanged handler is attached to the
        /// collection that exists at construction, so btnSmartLinks visibility follows that
        /// instance.
        /// </summary>
        public HighlightContextMenu()
        {
            this.InitializeComponent();

            HighlightPopupMenu.Closed += HighlightPopupMenu_Closed;
            HighlightPopupMenu.Opened += HighlightPopupMenu_Opened;
            _smartLinks.CollectionChanged += _smartLinks_CollectionChanged;

            HighlightColors = HighlightColorModel.HighlightColors;

            SelectedColor = HighlightColorModel.GetColorForType(DataViewModel.HighlightType.Yellow);

            // Binds the XAML to this control's own properties, which is why every setter raises
            // PropertyChanged.
            this.DataContext = this;
        }

        /// <summary>
        /// Public field rather than a property, so replacing it raises no change notification.
        /// btnSmartLinks_Click hands SmartLinks to it, and UpdateSmartSearch reads its ListSource
        /// back.
        /// </summary>
        public SmartlinkListViewModel SmartlinkListViewModel = new SmartlinkListViewModel();
        /// <summary>
        /// Read only by GetTerm, which moves the popup up by 50 when this is true.
        /// </summary>
        private bool _showingAbovePressedPoint;


        private bool _hasStickyNote;
        /// <summary>
        /// Setting true recomputes the placement before the popup opens, so the current
        /// GrabberPositions or OriginPoint take effect. Setting false closes it, which runs
        /// HighlightPopupMenu_Closed.
        /// </summary>
        public bool IsOpen
        {
            get { return HighlightPopupMenu.IsOpen; }
            set
            {
                if (value)
                    this.SetupOffsets();
                HighlightPopupMenu.IsOpen = value;
            }
        }


        public event OpenedEventHandler Opened;
        public event ClosedEventHandler Closed;

        public double HorizontalOffset
        {
            get { return HighlightPopupMenu.HorizontalOffset; }
            set { HighlightPopupMenu.HorizontalOffset = value; }
        }

        public double VerticalOffset
        {
            get { return HighlightPopupMenu.VerticalOffset; }
            set { HighlightPopupMenu.VerticalOffset = value; }
        }

        /// <summary>
        /// Serves as the placement target and as the bounds for fitting and submenu direction. It
        /// must be set again before each opening, because the Closed handler resets it to null.
        /// </summary>
        public FrameworkElement ParentContainer { get; set; }

        /// <summary>
        /// Anchor used only when GrabberPositions is null.
        /// </summary>
        public Point OriginPoint { get; set; }

        public bool HasStickyNote
        {
            get { return _hasStickyNote; }
            set
            {
                _hasStickyNote = value;
                this.OnPropertyChanged("HasStickyNote");
            }
        }

        private HighlightColor _selectedColor;
        public HighlightColor SelectedColor
        {
            get { return _selectedColor; }
            set
            {
                _selectedColor = value;
                this.OnPropertyChanged("SelectedColor");
            }
        }

        private ObservableCollection<HighlightColor> _highlightColors = new ObservableCollection<HighlightColor>();
        public ObservableCollection<HighlightColor> HighlightColors
        {
            get { return _highlightColors; }
            set
            {
                _highlightColors = value;
                this.OnPropertyChanged("HighlightColors");
            }
        }


        private Highlight _highlight;
        /// <summary>
        /// Maps the stored numeric highlightType to a color through a cast to HighlightType. It
        /// disables the define button until a lookup succeeds, then starts GetTerm without awaiting
        /// it, so Glossary can change after this setter has returned.
        /// </summary>
        public Highlight Highlight
        {
            get { return _highlight; }
            set
            {
                _highlight = value;

                this.SelectedColor = HighlightColorModel.GetColorForType((DataViewModel.HighlightType)_highlight.highlightType);

                btnDefineTerm.IsEnabled = false;
                GetTerm();

                this.OnPropertyChanged("Highlight");
            }
        }


        private ObservableCollection<SmartLinkBaseObject> _smartLinks = new ObservableCollection<SmartLinkBaseObject>();
        public ObservableCollection<SmartLinkBaseObject> SmartLinks
        {
            get { return _smartLinks; }
            set
            {
                _smartLinks = value;
                this.OnPropertyChanged("SmartLinks");
            }
        }

        /// <summary>
        /// Sets SmartLinks to null and then back to the same instance. Bindings get two change
        /// notifications and re-read the collection even though the reference has not changed.
        /// </summary>
        public void RaiseSmartlinksChanged()
        {
            var smartlinks = SmartLinks;
            SmartLinks = null;
            SmartLinks = smartlinks;
        }

        private ObservableCollection<WordnikResult> _glossary = new ObservableCollection<WordnikResult>();
        public ObservableCollection<WordnikResult> Glossary
        {
            get { return _glossary; }
            set
            {
                _glossary = value;
                this.OnPropertyChanged("Glossary");
            }
        }

        /// <summary>
        /// Treats the menu and an open submenu as 700 wide from the current horizontal offset.
        /// Example: offset 500 in a container 1000 wide gives 1200 &gt; 1000, so submenus open to
        /// the left. The getter also sets this control's Width to the container width, and it needs
        /// ParentContainer to be non-null.
        /// </summary>
        public bool SubmenuShouldDisplayToRight
        {
            get
            {
                double submenuWidth = this.HorizontalOffset + 700;

                this.Width = ParentContainer.ActualWidth;

                if (submenuWidth > this.Width)
                    return false;

                return true;
            }
        }

        /// <summary>
        /// When not null, indexes 2 and 3 are read as the end point's X and Y and indexes 4 and 5
        /// as the start point's, so the array needs at least six elements.
        /// </summary>
        public int[] GrabberPositions { get; set; }

        /// <summary>
        /// Placement is computed here as well, which covers openings that do not go through the
        /// IsOpen property. It then raises Opened with the highlight id.
        /// </summary>
        private void HighlightPopupMenu_Opened(object sender, object e)
        {
            SetupOffsets();
            if (Opened != null)
                Opened(Highlight.highlightId);
        }

        private void SetupOffsets()
        {
            var origin = GrabberPositions == null ? OriginPoint : GetHighlightPosition(GrabberPositions);
            var position = FitPositionIntoWindow(origin);

            HighlightPopupMenu.PlacementTarget = ParentContainer;
            // The popup is anchored to a 10 by 10 rectangle at the adjusted point, relative to
            // ParentContainer.
            HighlightPopupMenu.PlacementRectangle = new Rect(position, new Size(10, 10));
        }

        /// <summary>
        /// If the popup would run past the container's bottom, it is flipped above the point.
        /// Example: Y 600, height 270, container 800 gives 870 &gt; 800, so Y becomes 330.
        /// Horizontal overflow is corrected only when grabber positions exist: X becomes the
        /// smaller of the two grabber X values minus the width minus 10, which puts the popup left
        /// of the selection.
        /// </summary>
        private Point FitPositionIntoWindow(Point position)
        {
            var probablePosition = position;
            var popupWidth = GetPopupWidth();
            var popupHeight = GetPopupHeight();

            if ((position.Y + popupHeight) > ParentContainer.ActualHeight)
            {
                probablePosition.Y = probablePosition.Y - popupHeight;
            }

            if (GrabberPositions != null && (position.X + popupWidth) > ParentContainer.ActualWidth)
            {
                probablePosition.X = (Math.Min(GrabberPositions[2], GrabberPositions[4]) - popupWidth - 10);
            }
            return probablePosition;


        }

        private double GetPopupWidth()
        {
            // Before the first layout bgGrid.ActualWidth is 0, so an estimated width of 250 is
            // used instead.
            var popupWidth = bgGrid.ActualWidth >= 1 ? bgGrid.ActualWidth : 250;
            return popupWidth;
        }

        private int GetPopupHeight()
        {
            // Reserves 300 in height when any smart link is present and 270 otherwise.
            int popupHeight = SmartLinks.Return(s => s.Any(), false) ? 300 : 270;
            return popupHeight;
        }



        /// <summary>
        /// Picks the anchor from grabber coordinates, with the popup size padded by 10. It returns
        /// the start point when the selection is on about one line, is wider or taller than the
        /// popup, or ends left of where it starts. Otherwise the popup's right edge is aligned with
        /// the end X at the start's Y. Example: width 250 is padded to 260, and start (100,50) with
        /// end (300,120) gives left 40, so the anchor is (40,50).
        /// </summary>
        private Point GetHighlightPosition(int[] grabberPositions)
        {
            var popupWidth = GetPopupWidth() + 10;
            var popupHeight = GetPopupHeight() + 10;

            var start = new Point(grabberPositions[4], grabberPositions[5]);
            var end = new Point(grabberPositions[2], grabberPositions[3]);

            if (Math.Abs(start.Y - end.Y) < 10)
                return start;

            if ((end.X - start.X) > popupWidth)
                return start;

            if ((end.Y - start.Y) > popupHeight)
                return start;

            if (end.X <= start.X)
                return start;
            double left = end.X - popupWidth;

            // If aligning to the end would push the popup past the left edge, it is placed just
            // right of the end point instead.
            if (left < 0)
                left = end.X + 10;

            var origin2 = new Point(left, start.Y);

            return origin2;
        }

        /// <summary>
        /// Clears ParentContainer, collapses every submenu, restores the default button styles and
        /// then raises Closed with the highlight id.
        /// </summary>
        private void HighlightPopupMenu_Closed(object sender, object e)
        {
            ParentContainer = null;

            ResetButtonStates("");
            ColorMenu.Visibility = Visibility.Collapsed;

            if (Closed != null)
                Closed(Highlight.highlightId);
        }

        /// <summary>
        /// The argument names the one submenu to leave as it is; "" collapses all four. Button
        /// styles are reset every time, including the kept menu's button, so callers apply the
        /// selected style again after toggling.
        /// </summary>
        private void ResetButtonStates(string menu)
        {
            #region Menu Resets

            if (menu != "ColorMenu")
                this.ColorMenu.Visibility = Visibility.Collapsed;

            if (menu != "SearchMenu")
                this.SearchMenu.Visibility = Visibility.Collapsed;

            if (menu != "DefineMenu")
                this.DefineMenu.Visibility = Visibility.Collapsed;

            if (menu != "SmartLinksMenu")
                SmartLinksMenu.Visibility = Visibility.Collapsed;

            #endregion Menu Resets

            #region Icon Resets

            btnDefineTerm.Style = Resources["ContextMenuButtonStyle"] as Style;
            btnSearch.Style = Resources["ContextMenuButtonStyle"] as Style;
            btnSelectColor.Style = Resources["ContextMenuColorButtonStyle"] as Style;

            btnSmartLinks.Style = Resources["ContextMenuButtonStyle"] as Style;

            #endregion Icon Resets
        }

        /// <summary>
        /// The smart links button is visible only while the collection has items.
        /// </summary>
        void _smartLinks_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            if (_smartLinks.Count > 0)
                btnSmartLinks.Visibility = Visibility.Visible;
            else
                btnSmartLinks.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Toggles the color submenu. It opens with a left margin of -200 when there is no room on
        /// the right, otherwise 250, and marks the color button as selected.
        /// </summary>
        private void btnSelectColor_Click(object sender, RoutedEventArgs e)
        {
            ResetButtonStates("ColorMenu");

            ColorMenu.Visibility = ColorMenu.Visibility == Visibility.Collapsed ? Visibility.Visible : Visibility.Collapsed;

            if (ColorMenu.Visibility == Visibility.Visible)
            {
                if (!this.SubmenuShouldDisplayToRight)
                    ColorMenu.Margin = new Thickness(-200, ColorMenu.Margin.Top, ColorMenu.Margin.Right, ColorMenu.Margin.Bottom);
                else
                    ColorMenu.Margin = new Thickness(250, ColorMenu.Margin.Top, ColorMenu.Margin.Right, ColorMenu.Margin.Bottom);

                btnSelectColor.Style = Resources["ContextMenuSelectedColorButtonStyle"] as Style;
            }
        }

        /// <summary>
        /// The chosen color is the clicked button's DataContext, an item of HighlightColors. The
        /// popup closes first and SelectedColor is updated here, but applying the color is left to
        /// ChangeColor subscribers, who get the id and the numeric type.
        /// </summary>
        private void btnSelectNewColor_Click(object sender, RoutedEventArgs e)
        {
            ResetButtonStates("ColorMenu");

            HighlightPopupMenu.IsOpen = false;

            Button button = sender as Button;
            if (button != null)
            {
                HighlightColor color = button.DataContext as HighlightColor;
                if (color != null)
                {
                    btnSelectColor.Style = Resources["ContextMenuColorButtonStyle"] as Style;

                    this.SelectedColor = color;

                    ColorMenu.Visibility = Visibility.Collapsed;

                    if (this.ChangeColor != null) this.ChangeColor(this.Highlight.highlightId, (int)this.SelectedColor.HighlightType);
                }
            }
        }

        public delegate void ChangeColorEventHandler(int highlightId, int colorType);
        public event ChangeColorEventHandler ChangeColor;

        /// <summary>
        /// Delete, add-note and show-note all follow the same pattern: collapse the submenus, close
        /// the popup, then raise their event with the highlight id.
        /// </summary>
        private void btnDeleteHightlight_Click(object sender, RoutedEventArgs e)
        {
            ResetButtonStates("");

            HighlightPopupMenu.IsOpen = false;

            if (DeleteHightlight != null)
                DeleteHightlight(Highlight.highlightId);
        }

        public delegate void DeleteHightlightEventHandler(int highlightId);
        public event DeleteHightlightEventHandler DeleteHightlight;

        private void btnAddStickyNote_Click(object sender, RoutedEventArgs e)
        {
            ResetButtonStates("");

            HighlightPopupMenu.IsOpen = false;

            if (AddStickyNote != null)
                AddStickyNote(Highlight.highlightId);
        }

        public delegate void AddStickyNoteEventHandler(int highlightId);
        public event AddStickyNoteEventHandler AddStickyNote;

        private void btnShowStickyNote_Click(object sender, RoutedEventArgs e)
        {
            ResetButtonStates("");

            HighlightPopupMenu.IsOpen = false;

            if (ShowStickyNote != null)
                ShowStickyNote(Highlight.highlightId);
        }

        public delegate void ShowStickyNoteEventHandler(int highlightId);
        public event ShowStickyNoteEventHandler ShowStickyNote;

        /// <summary>
        /// Toggles the search submenu with the same left or right placement as the color submenu.
        /// </summary>
        private void btnSearch_Click(object sender, RoutedEventArgs e)
        {
            ResetButtonStates("SearchMenu");

            this.ColorMenu.Visibility = Visibility.Collapsed;

            this.SearchMenu.Visibility = this.SearchMenu.Visibility == Visibility.Collapsed ? Visibility.Visible : Visibility.Collapsed;

            if (this.SearchMenu.Visibility == Visibility.Visible)
            {
                if (!this.SubmenuShouldDisplayToRight)
                    this.SearchMenu.Margin = new Thickness(-200, this.SearchMenu.Margin.Top, this.SearchMenu.Margin.Right, this.SearchMenu.Margin.Bottom);
                else
                    this.SearchMenu.Margin = new Thickness(250, this.SearchMenu.Margin.Top, this.SearchMenu.Margin.Right, this.SearchMenu.Margin.Bottom);


                btnSearch.Style = Resources["ContextMenuSelectedButtonStyle"] as Style;
            }
        }

        /// <summary>
        /// The three search buttons raise Search with only the search type; the event carries no
        /// highlight text.
        /// </summary>
        private void btnSearchWikipedia_Click(object sender, RoutedEventArgs e)
        {
            ResetButtonStates("SearchMenu");

            HighlightPopupMenu.IsOpen = false;

            if (this.Search != null) this.Search(HighlightContextMenuSearchType.Wikipedia);
        }

        private void btnSearchBook_Click(object sender, RoutedEventArgs e)
        {
            ResetButtonStates("SearchMenu");

            HighlightPopupMenu.IsOpen = false;

            if (this.Search != null) this.Search(HighlightContextMenuSearchType.Book);
        }

        private void btnSearchWeb_Click(object sender, RoutedEventArgs e)
        {
            ResetButtonStates("SearchMenu");

            HighlightPopupMenu.IsOpen = false;

            if (this.Search != null) this.Search(HighlightContextMenuSearchType.Web);
        }

        public delegate void SearchEventHandler(HighlightContextMenuSearchType type);
        public event SearchEventHandler Search;

        /// <summary>
        /// The smart links submenu is shifted further left (-400) than the color and search menus.
        /// Opening it clears LastExpandedSearchSmartlink and hands the current SmartLinks
        /// collection to the list view model.
        /// </summary>
        private void btnSmartLinks_Click(object sender, RoutedEventArgs e)
        {
            ResetButtonStates("SmartLinksMenu");

            SmartLinksMenu.Visibility = SmartLinksMenu.Visibility == Visibility.Collapsed ? Visibility.Visible : Visibility.Collapsed;

            if (SmartLinksMenu.Visibility == Visibility.Visible)
            {
                if (!this.SubmenuShouldDisplayToRight)
                    SmartLinksMenu.Margin = new Thickness(-400, SmartLinksMenu.Margin.Top, SmartLinksMenu.Margin.Right, SmartLinksMenu.Margin.Bottom);
                else
                    SmartLinksMenu.Margin = new Thickness(250, SmartLinksMenu.Margin.Top, SmartLinksMenu.Margin.Right, SmartLinksMenu.Margin.Bottom);

                btnSmartLinks.Style = Resources["ContextMenuSelectedButtonStyle"] as Style;

                SmartlinkListViewModel.LastExpandedSearchSmartlink = null;
                SmartlinkListViewModel.ListSource = SmartLinks;

            }
        }

        /// <summary>
        /// Does nothing while ListSource is null, which in this file is set only when the smart
        /// links submenu opens. Afterwards it assigns SmartLinks from ListSource so bindings are
        /// notified.
        /// </summary>
        public void UpdateSmartSearch(SmartLinkBaseObject searchSmartlink, SearchResultCollection searchResults)
        {
            if (SmartlinkListViewModel != null && SmartlinkListViewModel.ListSource != null)
            {
                SmartlinkListViewModel.UpdateSmartSearch(searchSmartlink, searchResults);
                SmartLinks = SmartlinkListViewModel.ListSource;
            }
        }

        /// <summary>
        /// Smart-search links leave the popup open; any other link closes it. SmartLinkSelected is
        /// raised in both cases.
        /// </summary>
        private void btnSmartLink_Click(object sender, RoutedEventArgs e)
        {
            ResetButtonStates("SmartLinksMenu");

            var button = sender as Button;
            if (button != null)
            {
                var object2Show = button.DataContext as SmartLinkBaseObject;
                if (object2Show != null)
                {
                    if (!(object2Show is SmartSearchSmartLink))
                        HighlightPopupMenu.IsOpen = false;

                    if (this.SmartLinkSelected != null) this.SmartLinkSelected(object2Show);
                }
            }
        }

        public delegate void SmartLinkSelectedHandler(SmartLinkBaseObject type);
        public event SmartLinkSelectedHandler SmartLinkSelected;

        /// <summary>
        /// Toggles the define submenu, which uses the wider -400 left margin.
        /// </summary>
        private void btnDefineTerm_Click(object sender, RoutedEventArgs e)
        {
            ResetButtonStates("DefineMenu");

            DefineMenu.Visibility = DefineMenu.Visibility == Visibility.Collapsed ? Visibility.Visible : Visibility.Collapsed;

            if (DefineMenu.Visibility == Visibility.Visible)
            {
                if (!this.SubmenuShouldDisplayToRight)
                    DefineMenu.Margin = new Thickness(-400, DefineMenu.Margin.Top, DefineMenu.Margin.Right, DefineMenu.Margin.Bottom);
                else
                    DefineMenu.Margin = new Thickness(250, DefineMenu.Margin.Top, DefineMenu.Margin.Right, DefineMenu.Margin.Bottom);

                btnDefineTerm.Style = Resources["ContextMenuSelectedButtonStyle"] as Style;
            }
        }

        /// <summary>
        /// Requests up to 10 definitions for the highlight text. Any failure in the request or the
        /// parsing leaves Glossary as an empty collection. The define button changes state only
        /// when at least one definition arrived.
        /// </summary>
        public async void GetTerm()
        {
            try
            {
                string urlToCall = string.Format("http://api.wordnik.com//v4/word.json/{0}/definitions?includeRelated=false&includeTags=false&limit=10&sourceDictionaries=wiktionary&useCanonical=true&api_key=YOUR_WORDNIK_API_KEY", Highlight.text);

                // Logs the URL cut off before the api_key parameter so the key is not written to
                // the log; this relies on "&api_key=" being present in the format string.
                LoggerFactory.Logger.LogInfo(urlToCall.Substring(0, urlToCall.IndexOf("&api_key=", StringComparison.Ordinal)));
                using (IEvvezoHttpClient client = Misc.Windows7.EvvezoHttpClientFactory.GetHttpClientForUrl(urlToCall))
                {
                    string response = await client.GetAsync();

                    String jsonResponse = response;
                    // The body is parsed as a JSON array; if it parses to null, Glossary becomes
                    // null, which the check below allows for.
                    ObservableCollection<WordnikResult> wordnikResults = JsonConvert.DeserializeObject<ObservableCollection<WordnikResult>>(jsonResponse);
                    Glossary = wordnikResults;                    
                }
            }
            catch
            {
                Glossary = new ObservableCollection<WordnikResult>();
                
            }
             if (Glossary != null && Glossary.Count > 0)
             {
                    // When the current culture's LCID is 2052 the define button is hidden instead
                    // of enabled.
                    if (CultureInfo.CurrentCulture.LCID != 2052)
                    {
                        btnDefineTerm.IsEnabled = true;
                    }
                    else
                    {
                        btnDefineTerm.Visibility = Visibility.Collapsed;
                    }
                   
                        if (_showingAbovePressedPoint)
                        {
                            this.VerticalOffset = this.VerticalOffset - 50;
                        }
                    }
                    return;
        }

        #region Property Changed

        protected void OnPropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion Property Changed

        /// <summary>
        /// The URL is built before the connectivity check. With no connection, a toast is shown and
        /// the menu stays open; it closes only when navigation succeeds.
        /// </summary>
        private void btnGoToWordnik_Click(object sender, RoutedEventArgs e)
        {
            var url = WordnikDefineTermBaseUrl +Highlight.text;
            var vm = new WebViewerViewModel(DataViewModel.Enum.WebViewerFeature.GenericUrl, url);

            if (!NetworkConnectionHelper.Instance.InternetConnectionIsOn)
            {
                ToastNotificationService.Instance.Notify(AppResources.Localized.Strings.NoConnectivityTitle, AppResources.Localized.Strings.NoConnectivityContent);
                return;
            }
            if (WebViewerPage.NavigateTo(vm))
            {
                IsOpen = false;
                DefineMenu.Visibility = Visibility.Collapsed;
            }
        }

        public event System.Action<Highlight> Copied;

        private void OnCopied(Highlight highlight)
        {
            // Copies the handler to a local so an unsubscribe between the null check and the call
            // cannot cause a null invocation.
            var handler = Copied;
            if (handler != null) handler(highlight);
        }
        /// <summary>
        /// Unlike the other actions, copying neither closes the popup nor resets the submenus.
        /// </summary>
        private void btnCopyHightlight_Click(object sender, RoutedEventArgs e)
        {
                OnCopied(Highlight);
        }

        /// <summary>
        /// Starts with an empty delegate so it can be invoked without a null check.
        /// </summary>
        public event Action<SmartLinkBaseObject> AddUserLink = delegate { };

        private void AddSmartLinkHyperlink_OnClick(object sender, RoutedEventArgs e)
        {

            // Only the first smart link in the collection is passed to AddUserLink.
            SmartLinks.With(l => l.FirstOrDefault()).Do(s =>
            {
                AddUserLink(s);
            });
        }
    }
}
