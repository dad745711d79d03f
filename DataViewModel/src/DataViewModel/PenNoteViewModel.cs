using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using DataViewModel.Model;
using Evvezo.DataAccess;
using Misc;

namespace DataViewModel
{
    /// <summary>
    /// Saves the older journal's pen notes: the strokes in an .isf file, a PNG of them beside it
    /// with the same base name, and a journal asset that points at the PNG. One instance is shared
    /// by every pen note control.
    /// </summary>
    public class PenNoteViewModel : ViewModelBase
    {
        private const int PenNoteUgcType = 5;
        private const string InkFileExtension = ".isf";

        private static readonly PenNoteViewModel _sharedVM = new PenNoteViewModel();

        private Visibility _penNoteVisibility = Visibility.Collapsed;

        public static PenNoteViewModel SharedVM()
        {
            return _sharedVM;
        }

        /// <summary>
        /// Whether the editor for a new pen note shows.
        /// </summary>
        public Visibility PenNoteVisibility
        {
            get { return _penNoteVisibility; }
            set { SetProperty(ref _penNoteVisibility, value); }
        }

        /// <summary>
        /// Returns the new journal asset's id, or 0 when nothing was stored.
        /// </summary>
        public int InsertPenNote(InkCanvas canvas, int pageIndex)
        {
            var folder = Path.Combine(WindowsStorageWrapperFactory.GetWrapper().GetAppDataPath().Result, Common.JOURNAL_FOLDER_NAME, Common.PENNOTE_FOLDER);
            Directory.CreateDirectory(folder);
            var now = DateTimeUtils.ConvertToUnixTimeSTamp(DateTime.Now);
            var entityGuid = string.Format("{0}{1}{2}", DeviceUtils.DeviceId, Common.ENTITY_GUID, now);
            var imagePath = Path.Combine(folder, entityGuid + Common.IMAGE_TYPE_PNG);
            SaveCanvas(canvas, imagePath);

            var journalStore = JournalStore.Instance;
            var markupId = journalStore.CreateJournalAssetMarkupDAO(BookBroker.Instance.CurrentOpenBookId, Common.PRODUCT_VERSION, PenNoteUgcType,
                Common.STATUS_LIVE, entityGuid, DeviceUtils.DeviceId, Common.VERSION, pageIndex, Common.CONTENT_BLOCK_ORDER, now, now);
            if (markupId <= 0)
            {
                return 0;
            }
            return journalStore.CreateJournalAssetDAO(markupId, 0, Common.NOT_STAND_ALONE_ENTRY, imagePath, imagePath,
                (int)canvas.ActualWidth, (int)canvas.ActualHeight, null, null, null, null, Common.BOOK_FORMAT_ENABLED, now, now);
        }

        public void UpdatePenNote(InkCanvas canvas, JournalNote note)
        {
            SaveCanvas(canvas, note.PenNoteImagePath);
        }

        public void DeletePenNote(JournalNote note)
        {
            JournalStore.Instance.DeleteJournalAssetDAO(note.JournalAssetId);
            JournalStore.Instance.DeleteJournalAssetMarkupDAO(note.JournalAssetMarkupId);
            File.Delete(note.PenNoteImagePath);
            File.Delete(InkFilePath(note.PenNoteImagePath));
            note.PenNoteVisibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Ends editing; an existing note shows its saved image again.
        /// </summary>
        public void ClosePenNote(JournalNote note)
        {
            Common.EditMode = false;
            if (note != null)
            {
                note.ControlsVisibility = Visibility.Collapsed;
            }
        }

        public void CollapsePennote()
        {
            PenNoteVisibility = Visibility.Collapsed;
        }

        private static string InkFilePath(string imagePath)
        {
            return Path.ChangeExtension(imagePath, InkFileExtension);
        }

        private static void SaveCanvas(InkCanvas canvas, string imagePath)
        {
            using (var inkStream = new FileStream(InkFilePath(imagePath), FileMode.Create, FileAccess.Write))
            {
                canvas.Strokes.Save(inkStream);
            }

            var bitmap = new RenderTargetBitmap(Math.Max(1, (int)canvas.ActualWidth), Math.Max(1, (int)canvas.ActualHeight), 96, 96, PixelFormats.Pbgra32);
            bitmap.Render(canvas);
            var encoder = new PngBitmapEncoder();
            encoder.Frames.Add(BitmapFrame.Create(bitmap));
            using (var imageStream = new FileStream(imagePath, FileMode.Create, FileAccess.Write))
            {
                encoder.Save(imageStream);
            }
        }
    }
}
