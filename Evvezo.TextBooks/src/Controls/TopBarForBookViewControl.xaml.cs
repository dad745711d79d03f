/*
 * Implements the top bar shown over a book view. Title, chapter title, button captions and page
 * type are dependency properties bound by the control's own markup. Each button click is forwarded
 * to a parameterless event. After construction, Initialize shows or hides buttons according to
 * which features are active, and enables Share and Sync only on reader and journal pages.
 */
using System;
using System.CodeDom.Compiler;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using Evvezo.TextBooks.Common.Model;
using Evvezo.TextBooks.Common;
using Evvezo.TextBooks.Helpers;
using Evvezo.TextBooks.Reader;
using Localized = AppResources.Localized;

namespace Evvezo.TextBooks.Controls
{
    public partial class TopBarForBookViewControl
    {
        public static readonly DependencyProperty TitleDependencyProperty = DependencyProperty.Register("Title", typeof (string),
            typeof (TopBarForBookViewControl), new PropertyMetadata(null));

        public string Title
        {
            get { return (string) GetValue(TitleDependencyProperty); }
            set { SetValue(TitleDependencyProperty, value); }
        }

        public static readonly DependencyProperty ChapterTitleProperty = DependencyProperty.Register("ChapterTitle", typeof (string),
            typeof (TopBarForBookViewControl), new PropertyMetadata(null));

        public string ChapterTitle
        {
            get { return (string) GetValue(ChapterTitleProperty); }
            set { SetValue(ChapterTitleProperty, value); }
        }

        public static readonly DependencyProperty ReadButtonSubtitleProperty = DependencyProperty.Register("ReadButtonSubtitle",
            typeof (string), typeof (TopBarForBookViewControl), new PropertyMetadata(null));

        public string ReadButtonSubtitle
        {
            get { return (string) GetValue(ReadButtonSubtitleProperty); }
            set { SetValue(ReadButtonSubtitleProperty, value); }
        }

        public static readonly DependencyProperty ShareButtonTextProperty = DependencyProperty.Register("ShareButtonText", typeof (string),
            typeof (TopBarForBookViewControl), new PropertyMetadata(null));

        public string ShareButtonText
        { 
            get { return (string) GetValue(ShareButtonTextProperty); }
            set { SetValue(ShareButtonTextProperty, value); }
        }
        
        /// <summary>
        /// Until Initialize assigns a page type, the bar reports BookReader.
        /// </summary>
        public static readonly DependencyProperty PageTypeProperty = DependencyProperty.Register("PageType", typeof (PageType),
            typeof (TopBarForBookViewControl), new PropertyMetadata(PageType.BookReader));

        public PageType PageType
        {
            get { return (PageType) GetValue(PageTypeProperty); }
            set { SetValue(PageTypeProperty, value); }
        }

        /// <summary>
        /// ReadButtonSubtitle is not set here and stays null until a caller assigns it.
        /// </summary>
        public TopBarForBookViewControl(string title, string subtitle)
        {
            InitializeComponent();

            // Lets the markup bind to Title, ChapterTitle and the other properties declared on
            // this control.
            DataContext = this;

            Title = title;
            ChapterTitle = subtitle;
            ShareButtonText = Localized.Strings.PDFViewerPage_LoadTopBar_My_Content;
        }

        /// <summary>
        /// Starting with an empty delegate lets the click handler invoke the event without a null
        /// check, even when nothing has subscribed.
        /// </summary>
        public event Action ReadButtonClicked = () => { };

        private void ReadButton_OnClick(object sender, RoutedEventArgs e) 
        {
            ReadButtonClicked();
        }

        public event Action JournalButtonClicked = () => { };

        private void JournalButton_OnClick(object sender, RoutedEventArgs e) 
        {
            JournalButtonClicked();
        }

        public event Action FlashCardsButtonClicked = () => { };

        private void FlashCardsButton_OnClick(object sender, RoutedEventArgs e) 
        {
            FlashCardsButtonClicked();
        }

        public event Action SyncButtonClicked = () => { };

        private void SyncButton_OnClick(object sender, RoutedEventArgs e) 
        {
            SyncButtonClicked();
        }

        public event Action ShareButtonClicked = () => { };

        private void ShareButton_OnClick(object sender, RoutedEventArgs e) 
        {
            ShareButtonClicked();
        }

        public event Action FindButtonClicked = () => { };

        private void FindButton_OnClicked(object sender, RoutedEventArgs e)
        {
            FindButtonClicked();
        }

        /// <summary>
        /// PageType is always updated, but visibility changes only when featureSet is non-null;
        /// with null, every button keeps the visibility given in the markup.
        /// </summary>
        public void Initialize(PageType pageType, FeatureSet featureSet)
        {
            PageType = pageType;
            if (featureSet != null)
            {
                JournalButton.Visibility = featureSet.IsActive(Features.Journal) ? Visibility.Visible : Visibility.Collapsed;
                FlashCardsButton.Visibility = featureSet.IsActive(Features.Flashcards) ? Visibility.Visible : Visibility.Collapsed;
                // The separator is needed if either button after it shows. For example, with Sync
                // inactive and Share active, the separator and ShareButton are visible while
                // SyncButton is collapsed.
                SeparatorRectangleBeforeSync.Visibility = featureSet.IsActive(Features.Sync) || featureSet.IsActive(Features.Share)
                    ? Visibility.Visible
                    : Visibility.Collapsed;
                SyncButton.Visibility = featureSet.IsActive(Features.Sync) ? Visibility.Visible : Visibility.Collapsed;
                ShareButton.Visibility = featureSet.IsActive(Features.Share) ? Visibility.Visible : Visibility.Collapsed;
                FindButton.Visibility = featureSet.IsActive(Features.Find) ? Visibility.Visible : Visibility.Collapsed;
                // The search separator mirrors FindButton, so the two appear and disappear
                // together.
                SeparatorRectangleBeforeSearch.Visibility = FindButton.Visibility;
            }
            // Enabled state is set separately from visibility. On any other page type, an active
            // Share feature leaves the button visible but disabled.
            ShareButton.IsEnabled = (pageType == PageType.BookReader || pageType == PageType.Journal);
            // Sync follows the same page-type rule as Share.
            SyncButton.IsEnabled = (pageType == PageType.BookReader || pageType == PageType.Journal);
        }
    }
}
