/*
 * A popup that shows one zoomed region of a book page as a bitmap, centred over the main window or
 * its monitor, and lets the user toggle that region as an important journal image. ShowImage is
 * the entry point: it records the region's page and rectangle in ImageData, looks up whether the
 * book already holds a matching saved image, positions the popup and opens it. The important
 * button then either writes two PNG copies under the product's journal folder and registers them
 * with the BookInstance, or removes the saved entry and deletes its files. Publisher rule
 * validators, built once from the book's publisher attribute, decide whether the button is shown
 * and what IsDoubleTap2ZoomDisabled reports.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using AppResources;
using AppResources.Localized;
using Misc;

using DataViewModel.Model;
using Evvezo.Analytics;
using Evvezo.DataAccess;
using Evvezo.DataAccess.Journal;
using Evvezo.TextBooks.Common;

namespace Evvezo.TextBooks.Reader
{
    public sealed partial class ZoomedImagePopover : UserControl, INotifyPropertyChanged
    {
        private const string Dt2zMessage = "dt2zMessage";
        private const string PublisherAttribute = "publisher";

        /// <summary>
        /// Shared store used only to read the publisher attribute of the book's content in
        /// GetPublisherName.
        /// </summary>
        private readonly ContentManagerStore m_contentManagerStore = ContentManagerStore.Instance;

        /// <summary>
        /// Saved entry for the currently shown region, or null when it is not marked; its setter
        /// drives IsImportant.
        /// </summary>
        private BookInstance.SavedBookImage m_existingImage;
        private PublisherRuleValidator m_publisherMarkAsImportantRulesValidator;
        private PublisherRuleValidator m_publisherDoubleTap2ZoomRulesValidator;
        private readonly BookInstance m_bookInstance;
        private readonly string m_publisherName;

        public bool IsOpen
        {
            get { return DT2ZoomPopup.IsOpen; }
        }

        public ZoomedImagePopover(BookInstance bookInstance)
        {
            InitializeComponent();

            // m_bookInstance must be assigned before GetPublisherName runs, because that method
            // reads BInstance.ContentId.
            m_bookInstance = bookInstance;
            m_publisherName = GetPublisherName();
            SetupMarkAsImportantAvailability();
            SetupDoubleTap2ZoomAvailability();
            // Set last so XAML bindings on IsImportant and the other properties resolve against
            // this instance once the validators exist.
            DataContext = this;
        }

        private void SetupDoubleTap2ZoomAvailability()
        {
            m_publisherDoubleTap2ZoomRulesValidator = new PublisherRuleValidator(m_publisherName);
            // The validator is built from the publisher name read in the constructor;
            // ValidateRules on it becomes the value of IsDoubleTap2ZoomDisabled.
            m_publisherDoubleTap2ZoomRulesValidator.Rules.Add("WILEY", m_publisherDoubleTap2ZoomRulesValidator.CaseSensitiveEqualsRule);
        }

        private void SetupMarkAsImportantAvailability()
        {
            // Each entry pairs a text with one of the validator's own comparison rules; ShowImage
            // hides the important button when ValidateRules returns true.
            m_publisherMarkAsImportantRulesValidator = new PublisherRuleValidator(m_publisherName);
            m_publisherMarkAsImportantRulesValidator.Rules.Add("cengage", m_publisherMarkAsImportantRulesValidator.CaseInsensitiveContainsRule);
            m_publisherMarkAsImportantRulesValidator.Rules.Add("delmar", m_publisherMarkAsImportantRulesValidator.CaseInsensitiveContainsRule);
            m_publisherMarkAsImportantRulesValidator.Rules.Add("Course Technology PTR", m_publisherMarkAsImportantRulesValidator.CaseSensitiveEqualsRule);
        }

        private string GetPublisherName()
        {
            return m_contentManagerStore.GetBookAttribute(PublisherAttribute, BInstance.ContentId);
        }

        public BookInstance BInstance { get { return m_bookInstance; } }

        public void PositionPopup()
        {
            if (ZImage == null) return;
            // By default the popup is centred on the main window's own size and position.
            int screenWidth = (int)Application.Current.MainWindow.Width,
                screenHeight = (int)Application.Current.MainWindow.Height,
                offsetX = (int)Application.Current.MainWindow.Left,
                offsetY = (int)Application.Current.MainWindow.Top;
            // When maximized, the full bounds of the monitor containing the window's absolute
            // position are used instead.
            if (Application.Current.MainWindow.WindowState == WindowState.Maximized)
            {
                var absPosition = Application.Current.MainWindow.GetAbsolutePosition();
                var screen = System.Windows.Forms.Screen.FromPoint(new System.Drawing.Point((int)absPosition.X, (int)absPosition.Y));
                screenWidth = screen.Bounds.Width; screenHeight = screen.Bounds.Height; offsetX = screen.Bounds.X; offsetY = screen.Bounds.Y;
            }
            // Integer centring: with offsetX 0, screen width 1920 and a display width of 1000, the
            // horizontal offset is 0 + 920 / 2 = 460.
            DT2ZoomPopup.HorizontalOffset = offsetX + (screenWidth - ZImage.DisplayWidth) / 2;
            DT2ZoomPopup.VerticalOffset = offsetY + (screenHeight - ZImage.DisplayHeight) / 2;
            DT2ZoomBgGrid.Width = ZImage.DisplayWidth;
            DT2ZoomBgGrid.Height = ZImage.DisplayHeight;
        }

        private WriteableBitmap BitmapImageForPixelData(ZoomedImage zi)
        {
            // Pixel data is read as Bgra32, four bytes per pixel, so the stride is Width * 4; a
            // 300-pixel-wide image gives a stride of 1200 bytes.
            var pixelData = new WriteableBitmap(zi.Width, zi.Height, 96, 96, PixelFormats.Bgra32, null);
            pixelData.Lock();
            pixelData.WritePixels(new Int32Rect(0, 0, zi.Width, zi.Height), zi.PixelData, zi.Width * 4, 0);
            pixelData.Unlock();
            return pixelData;
        }

        private async Task<int> NextJournalImageIndex(DirectoryInfo sf)
        {
            // Returns the lowest i with no "image-i.png" in the folder. The loop runs to the file
            // count inclusive, and n files can occupy at most n such names, so a free index is
            // always found before the -1 fallback. With image-0.png and image-2.png present, the
            // result is 1.
            var pngFiles = sf.EnumerateFiles("*.png");
            for (int i = 0; i <= pngFiles.Count(); i++)
            {
                string checkFName = string.Format("image-{0}.png", i);
                if (!pngFiles.Any(x => x.Name.Equals(checkFName)))
                {
                    return i;
                }
            }
            return -1;
        }

        private async void DeleteImageDataFromFolder(DirectoryInfo sf)
        {
            // The file root is the last backslash-separated segment of the saved FilePath, cut at
            // its first dot, so "...\image-3.png" yields "image-3".
            string filePath = ExistingImage.FilePath;
            string fName = filePath.Split('\\').Last();
            string fRoot = fName.Split('.').First();
            string fRootSmall = fRoot + AppResourceManager.Instance.JournalImageSmallSuffix;

            var allFiles = sf.EnumerateFiles();

            // Matches both the full-size copy and the copy carrying the small suffix, ignoring
            // extensions.
            var uselessFiles = allFiles.Where(x =>
            {
                string name = Path.GetFileNameWithoutExtension(x.Name);
                return name.Equals(fRoot) || name.Equals(fRootSmall);
            });

            // The first failed delete logs and stops, so files after it in the enumeration are
            // left in place.
            try
            {
                foreach (var file in uselessFiles)
                {
                    file.Delete();

                }
            }
            catch (Exception)
            {
                Misc.LoggerFactory.Logger.LogError("some images could not be deleted or weren't there");
                return;
            }
        }

        private async Task<string> WritePixelDataToFolder(ZoomedImage zi, DirectoryInfo sf, int fileIdx, bool small)
        {
            string smallFileName = String.Format("image-{0}.png", fileIdx);
            string largeFileName = String.Format("image-{0}{1}.png", fileIdx, AppResourceManager.Instance.JournalImageSmallSuffix);
            var pixelData = BitmapImageForPixelData(zi);
            var encoder = new PngBitmapEncoder();
            encoder.Frames.Add(BitmapFrame.Create(pixelData));
            // When small is true, the file name carries JournalImageSmallSuffix after the index;
            // otherwise it is plain "image-{index}.png". The full path is returned so the caller
            // can take its file name.
            var f = new FileInfo(Path.Combine(sf.FullName, small ? largeFileName : smallFileName));
            using (var fileStream = f.OpenWrite())
            {
                encoder.Save(fileStream);
                await fileStream.FlushAsync();
            }
            return f.FullName;
        }

        public void Hide()
        {
            if (DT2ZoomPopup.IsOpen) DT2ZoomPopup.IsOpen = false;
        }

        public bool IsDoubleTap2ZoomDisabled
        {
            get { return m_publisherDoubleTap2ZoomRulesValidator.ValidateRules(); }
        }

        public async void ShowImage(ZoomedImage zmdImg)
        {
            // The one-time notice is awaited before the popup opens, so it appears first.
            if (m_publisherMarkAsImportantRulesValidator.ValidateRules())
            {
                await ShowDt2ZDisabledMessage();
                ImportantBtn.Visibility = Visibility.Collapsed;
            }
            else
            {
                ImportantBtn.Visibility = Visibility.Visible;
            }

            ZImage = zmdImg;
            // ImageData is rebuilt on every call and describes the current region whether or not
            // it was saved before.
            ImageData = new BookInstance.SavedBookImage { PageIndex = zmdImg.AbsPageNumber, PageLabel = BInstance.GetPageLabelForAbsPage(zmdImg.AbsPageNumber) };
            // The unique id is the region's corners: X 10, Y 20, width 100 and height 50 give
            // "10_20_110_70".
            ImageData.UniqueId = String.Format("{0}_{1}_{2}_{3}", zmdImg.X, zmdImg.Y, zmdImg.X + zmdImg.Width, zmdImg.Y + zmdImg.Height);
            ImageData.OriginalImageSize = String.Format("{0}_{1}", zmdImg.OrigWidth, zmdImg.OrigHeight);
            // The BookInstance's match, or null if none, also raises the IsImportant change.
            ExistingImage = BInstance.IsImageImportant(ImageData);
            // Must follow the ZImage assignment, since PositionPopup returns early when ZImage is
            // null and otherwise sizes from it.
            PositionPopup();
            BGImage.Source = BitmapImageForPixelData(zmdImg);
            DT2ZoomPopup.IsOpen = true;

            // Paired with PopDoubleTap2ZoomSession in DT2ZoomPopup_OnClosed.
            await AnalyticsLogger.PushDoubleTap2ZoomSession(BInstance.ProductId, zmdImg.AbsPageNumber, zmdImg.Guid);
        }

        public BookInstance.SavedBookImage ImageData { get; set; }
        public ZoomedImage ZImage { get; private set; }
        private BookInstance.SavedBookImage ExistingImage
        {
            get { return m_existingImage; }
            set
            {
                m_existingImage = value;
                OnPropertyChanged("IsImportant");
            }
        }
        public Boolean IsImportant
        {
            get
            {
                return !(ExistingImage == null);
            }
        }

        public async Task ShowDt2ZDisabledMessage()
        {
            // Key is the product id followed by "dt2zMessage", so product "123" uses
            // "123dt2zMessage" and each book shows the notice once.
            var isNotifiedByUser = CommonSettings.Instance.GetAppDataSettingsValue(BInstance.ProductId + Dt2zMessage);
            if (string.IsNullOrWhiteSpace(isNotifiedByUser as string))
            {
                var mainWindow = Application.Current.MainWindow.As<MainWindow>();
                var title = Strings.DT2ZDisabledMessage_Title;
                var message = Strings.DT2ZDisabledMessage_Text;
                var okText = Strings.DT2ZDisabledMessage_Ok_Label;

                await mainWindow.DisplayConfirmation(title, message, okText, () => { }, null, null);

                // Written only after the confirmation is awaited.
                CommonSettings.Instance.SetAppDataSettingsValue(BInstance.ProductId + Dt2zMessage, "shown");
            }
        }

        private async void ImportantButton_OnClick(object sender, RoutedEventArgs e)
        {
            int bookVersion = 1;
            // Builds, or reuses if already present, the folder chain <journal>/1/<page>/image for
            // this product.
            var folder = await WorkingFolders.Instance.JournalFolder(BInstance.ProductId);
            var sf = folder.CreateSubdirectory(String.Format("{0}", bookVersion));
            sf = sf.CreateSubdirectory(String.Format("{0}", ZImage.AbsPageNumber));
            sf = sf.CreateSubdirectory(String.Format("{0}", "image"));
            // Stored paths are relative to the journal root: ProductId, version, page, "image",
            // then the file name.
            string journalImgURIPrefix = Path.Combine(BInstance.ProductId, String.Format("{0}", bookVersion), String.Format("{0}", ZImage.AbsPageNumber), String.Format("{0}", "image"));
            if (ExistingImage == null)
            {
                // Both copies share one index, so removal can find them by the common root name.
                int fileIndex = await NextJournalImageIndex(sf);
                string imgPath = await WritePixelDataToFolder(ZImage, sf, fileIndex, false);
                string imgPathSmall = await WritePixelDataToFolder(ZImage, sf, fileIndex, true);
                string uriString = imgPath.Substring(imgPath.LastIndexOf("Journal", StringComparison.Ordinal));
                ImageData.FilePath = Path.Combine(journalImgURIPrefix, Path.GetFileName(imgPath));
                ImageData.ThumbPath = Path.Combine(journalImgURIPrefix, Path.GetFileName(imgPathSmall));
                bool success = BInstance.MarkImageAsImportant(ImageData, ZImage.Width, ZImage.Height, true);

                // ExistingImage is set only when the BookInstance accepts the entry, so a failed
                // save leaves the button unmarked.
                if (success)
                {
                    ExistingImage = ImageData;
                    await AnalyticsLogger.LogZoomedImage(important: true);
                }
            }
            else
            {
                BInstance.RemoveImage(ExistingImage);
                // Must run before ExistingImage is cleared, because it reads
                // ExistingImage.FilePath to find the files.
                DeleteImageDataFromFolder(sf);
                ExistingImage = null;
                await AnalyticsLogger.LogZoomedImage(important: false);
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// CallerMemberName fills the name when omitted; the ExistingImage setter passes
        /// "IsImportant" explicitly because that is the bound property that changes.
        /// </summary>
        private void OnPropertyChanged([CallerMemberName]string propertyName = null)
        {
            var handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Closing the popup ends the analytics session that ShowImage started.
        /// </summary>
        private async void DT2ZoomPopup_OnClosed(object sender, EventArgs eventArgs)
        {
            await AnalyticsLogger.PopDoubleTap2ZoomSession();
        }
    }
}
