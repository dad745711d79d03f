/*
 * Presents a go-to panel for a book reader, where a page is chosen by typing a page label, picking
 * a table-of-contents chapter or picking a bookmark. Every path ends in SelectionChanged, which
 * carries the absolute page number minus one. The book instance from the constructor or Show turns
 * labels into absolute pages and supplies the page count. BookmarksManager turns bookmarks into
 * absolute pages. Typing only stores a validated target in goToPage, and Enter or the button acts
 * on it later. The constructor subscribes to the main window's Activated event, and only Hide or
 * Cleanup remove that subscription.
 */
using Evvezo.Analytics;
using Evvezo.DataAccess.BookReader;
using Evvezo.TextBooks.View.Registration;
using System.Collections.Generic;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.ComponentModel;
using System.Windows.Input;
using TextBookReader = Evvezo.DataAccess.BookReader;
using DataViewModel.Model;

namespace Evvezo.TextBooks.Reader
{    
    public sealed partial class ReaderGotoControl : UserControl, INotifyPropertyChanged
    {
        /// <summary>
        /// Hide takes this value but does not branch on it.
        /// </summary>
        public enum CloseReason
        {
            BackButton,
            LightDismissal,
            Other
        }

        /// <summary>
        /// Handlers receive CurrentPageNr as the absolute page minus one, so absolute page 5
        /// arrives as 4.
        /// </summary>
        public delegate void PageSelectionChanged(object sender, PageChangedEventArgs events);
        public event PageSelectionChanged SelectionChanged;
        
        private DataViewModel.Model.BookInstance _dataProvider;

        public BookmarksManager BookmarksManager { get; set; }

        public DataViewModel.Model.BookInstance DataProvider
        {
            get { return _dataProvider; }
            set
            {
                _dataProvider = value;

                OnPropertyChanged("DataProvider");
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Reports true in every state, and neither Show nor Hide changes it.
        /// </summary>
        public bool IsOpen
        {
            get { return true; }
        }

        public ReaderGotoControl(BookmarksManager bookmarksManager, DataViewModel.Model.BookInstance mstore)
        {
            this.BookmarksManager = bookmarksManager;

            // The named elements used below, such as txtGoToPage, are only assigned once
            // InitializeComponent has run.
            this.InitializeComponent();            
            
            // The main window holds a reference to this control through this handler until Hide or
            // Cleanup removes it.
            Application.Current.MainWindow.Activated += OnWindowActivated;
            
            // set the Data Provider
            this.DataContext = this;
            
            // Keeps the brush from the markup so a valid entry can restore it after
            // SetErrorBorderOnTextbox has painted the border red.
            defaultTextBoxBrush = txtGoToPage.BorderBrush;

            this.DataProvider = mstore;
            
            txtGoToPage.KeyUp += new System.Windows.Input.KeyEventHandler(txtGoToPage_KeyUp);

            // initialize sections
            sections = new List<string>();
            // The table of contents is added first and Bookmarks second.
            Sections.Add(AppResources.Localized.Strings.TableOfContentsText);
            Sections.Add(AppResources.Localized.Strings.BookmarksText);

            // need to intercept mouse up so we don't bubble up to reader view and goto next page on touch up.
            this.MouseUp += ReaderGotoControl_MouseUp;
        }

        void ReaderGotoControl_MouseUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            e.Handled = true;
        }

        void txtGoToPage_KeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Acts on the page stored by the last TextChanged, so invalid text does nothing here.
            if (e.Key == System.Windows.Input.Key.Return)
            {
                GoToPage(sender);
            }
        }

        public void Show(DataViewModel.Model.BookInstance mStore)
        {
            // Clearing both selections means choosing the same chapter or bookmark again is a real
            // change and raises SelectionChanged again.
            bookmarksList.SelectedIndex = -1;
            chaptersList.SelectedIndex = -1;

            DataProvider = mStore;

            // Matches the border to the main window's height at the moment the panel is shown.
            this.mainBorder.Height = Application.Current.MainWindow.ActualHeight;
        }

        /// <summary>
        /// In certain cases, we need to cleanup whatever the byte itself can't.
        /// </summary>
        public void Cleanup()
        {            
            Application.Current.MainWindow.Activated -= OnWindowActivated;
        }

        public void Hide(CloseReason reason)
        {            
            Application.Current.MainWindow.Activated -= OnWindowActivated;
        }

        /// <summary>
        /// Turns off all four ways to navigate, and EnableLists turns them back on.
        /// </summary>
        public void DisableLists()
        {
            this.bookmarksList.IsEnabled = false;
            this.chaptersList.IsEnabled = false;
            this.txtGoToPage.IsEnabled = false;
            this.btnGoToPage.IsEnabled = false;
        }

        public void EnableLists()
        {
            this.bookmarksList.IsEnabled = true;
            this.chaptersList.IsEnabled = true;
            this.txtGoToPage.IsEnabled = true;
            this.btnGoToPage.IsEnabled = true;
        }

        #region Private Methods

        private void OnWindowActivated(object sender, EventArgs e)
        {            
        }

        private void OnPopupClosed(object sender, object e)
        {
            Hide(CloseReason.LightDismissal);
        }

        #endregion

        #region Event Handlers        

        /// <summary>
        /// pageNr is a one-based absolute page. With no subscribers, nothing is raised.
        /// </summary>
        private void OnSelectionChanged(object sender, int pageNr)
        {
            if(SelectionChanged != null)
            {
                SelectionChanged(sender, new PageChangedEventArgs()
                {
                    CurrentPageNr = pageNr - 1
                });
            }   
        }

        private void btnGoToPage_Click_1(object sender, RoutedEventArgs e)
        {
            GoToPage(sender);
        }

        private void GoToPage(object sender)
        {
            // A value of -1 means nothing valid has been typed yet, or the current text is
            // invalid.
            if (goToPage > -1)
            {
                OnSelectionChanged(sender, goToPage);
            }
        }

        private Brush defaultTextBoxBrush;

        private Brush errorTextBoxBrush = new SolidColorBrush(Colors.Red);

        private int goToPage = -1;

        private void txtGoToPage_TextChanged_1(object sender, TextChangedEventArgs e)
        {
            // The typed text is looked up as a page label and not parsed as a number.
            int pageNumber = _dataProvider.GetPageAbsPageForPageLabel(txtGoToPage.Text);

            // 0 means page label not found.
            if(pageNumber == 0)
            {
                // invalid page number.
                SetErrorBorderOnTextbox();
                return;
            }

            // A label that resolves beyond the book, such as 350 in a 300-page book, is rejected
            // the same way as an unknown label.
            if (pageNumber > DataProvider.NumberOfPages)
            {
                // invalid page number
                SetErrorBorderOnTextbox();
                return;
            }

            // A valid page is stored for GoToPage, and the error border is removed.
            this.goToPage = pageNumber;
            this.txtGoToPage.BorderThickness = new Thickness(0);
            this.txtGoToPage.BorderBrush = defaultTextBoxBrush;
        }

        private void SetErrorBorderOnTextbox()
        {
            // Resetting goToPage stops an earlier valid page from being used once the text becomes
            // invalid.
            this.goToPage = -1;
            this.txtGoToPage.BorderThickness = new Thickness(1);
            this.txtGoToPage.BorderBrush = errorTextBoxBrush;
        }

        private void bookmarksList_SelectionChanged_1(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            // SelectedItem becomes null when Show or ClearSelection sets the index to -1, and the
            // null check keeps those resets from navigating.
            var bookmarkDAO = bookmarksList.SelectedItem as TextBookReader.BookmarkDAO;

            if (bookmarkDAO == null)
            {
                return;
            }            

            // The absolute page from BookmarksManager goes through OnSelectionChanged, which
            // subtracts one.
            int pageNumber = this.BookmarksManager.GetAbsolutePageNumber(bookmarkDAO);
            
            AnalyticsLogger.LogGoToPageFromUserBookmark();

            OnSelectionChanged(sender, pageNumber);
        }

        private void chaptersList_SelectionChanged_1(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            var chapter = chaptersList.SelectedItem as TextBookReader.EnhancedContentSectionDAOView;

            if (chapter == null)
            {
                return;
            }

            AnalyticsLogger.LogGoToPageFromChapterBookmark();
                        
            // The chapter's first absolute page is handled like any other one-based absolute page.
            OnSelectionChanged(sender, chapter.FirstAbsPageForSection);
        }

        #endregion

        #region Helper Methods

        protected void OnPropertyChanged(string propertyName = null)
        {
            var handler = this.PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Returns Bookmarks whenever the chapters pane is not visible, including when both panes
        /// are collapsed.
        /// </summary>
        public TocSections CurrentOpenedSection 
        {
            get
            {
                if (pageChapters.Visibility == System.Windows.Visibility.Visible)
                {
                    return TocSections.Toc;
                }

                return TocSections.Bookmarks;
            }
        }

        List<string> sections;

        public List<string> Sections
        {
            get
            {
                return sections;
            }
        }

        /// <summary>
        /// Both panes are collapsed first, so only the element passed in is left visible.
        /// </summary>
        private void ToggleTocSection(FrameworkElement f)
        {
            pageChapters.Visibility = System.Windows.Visibility.Collapsed;
            pageBookmarks.Visibility = System.Windows.Visibility.Collapsed;

            f.Visibility = System.Windows.Visibility.Visible;
        }

        private void cboSections_SelectionChanged_1(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
        }

        /// <summary>
        /// Clearing both lists lets the next pick of an item that was already selected fire
        /// SelectionChanged again.
        /// </summary>
        public void ClearSelection(int currentPage)
        {
            this.chaptersList.SelectedIndex = -1;
            this.bookmarksList.SelectedIndex = -1;
        }

        /// <summary>
        /// A value other than Toc or Bookmarks leaves the visibility of both panes as it was.
        /// </summary>
        public void SetSection(TocSections toc)
        {
            switch (toc)
            {
                case TocSections.Toc:
                    ToggleTocSection(pageChapters);
                    break;
                case TocSections.Bookmarks:
                    ToggleTocSection(pageBookmarks);
                    break;                
            }
        }

        #endregion        
    }
}
