/*
 * Bindable models for the list of book downloads shown to the user. BookData holds one book's
 * display and download state, with each setter passing through SetProperty so bound views are
 * notified, and its image is loaded from ImagePath on first read. BookDownloadModel is a single
 * shared instance owning the observable list. Its AddItem merges incoming entries into the list by
 * product id and download event.
 */
using Misc;
using System;
using System.Collections.ObjectModel;
using System.IO;

namespace Evvezo.ContentDelivery.Model
{
    public class BookData : BindableBase
    {
        /// <summary>
        /// Relative image paths are resolved against this base before being mapped onto the
        /// application directory.
        /// </summary>
        private static Uri _baseUri = new Uri("ms-appx:///");
        
        public BookData(string prodId, BookDownloadEventType eventType)
        {
            _prodId = prodId;
            // The event type is stored as its description text. AddItem compares entries by this
            // text rather than by the enum value.
            _event = Enumerations.BookDownloadEventTypeDescription[eventType];
            
        }
        private int _uniqueId;
        public int UniqueId
        {
            get { return _uniqueId; }
            set { this.SetProperty(ref _uniqueId, value); }
        }

        private string _title = string.Empty;
        public string Title
        {
            get { return _title; }
            set { this.SetProperty(ref _title, value); }
        }

        /// <summary>
        /// Holds the loaded or assigned image. It stays null until Image is first read with a path,
        /// or is set directly.
        /// </summary>
        private System.Windows.Media.ImageSource _image;
        private string _imagePath = null;
        public string ImagePath
        {
            get
            {
                return _imagePath;
            }
            set
            {
                // Setting a new path does not clear an image already loaded. The getter loads only
                // while _image is null, so the old bitmap stays until Image is assigned.
                this.SetProperty(ref this._imagePath, value);
            }
        }
        public System.Windows.Media.ImageSource Image
        {
            get
            {
                if ((this._image == null) && (_imagePath != null))
                {
                    // The path is resolved against the ms-appx base; file URIs are opened by their
                    // local path, others by their unescaped path under the application directory.
                    Uri uri = new Uri(BookData._baseUri, _imagePath);
                    this._image = LoadBitmap(uri.IsFile ? uri.LocalPath : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, Uri.UnescapeDataString(uri.AbsolutePath).TrimStart('/')));
                }
                return this._image;
            }

            set
            {
                // The path is cleared first, so assigning null leaves Image null instead of
                // reloading it from the old path on the next read.
                this._imagePath = null;
                this.SetProperty(ref this._image, value);
            }
        }

        private System.Windows.Media.ImageSource LoadBitmap(string inputPath)
        {
            FileStream fs = null;
            System.Windows.Media.Imaging.BitmapImage bitmapImage=null;
            try
            {
                fs = new FileStream(inputPath, FileMode.Open, FileAccess.Read, FileShare.Read);
                bitmapImage = new System.Windows.Media.Imaging.BitmapImage();
                bitmapImage.BeginInit();
                // OnLoad makes EndInit read the whole stream, so the file can be closed in finally
                // without losing the pixels. Freeze makes the bitmap read-only, so it can be used
                // from other threads.
                bitmapImage.CacheOption = System.Windows.Media.Imaging.BitmapCacheOption.OnLoad;               
                bitmapImage.StreamSource = fs;               
                bitmapImage.EndInit();
                bitmapImage.Freeze();

            }
            finally
            {
                // The stream is closed whether decoding succeeds or throws. An exception from
                // opening or decoding escapes through the Image getter, and the image stays
                // unloaded.
                if (fs!= null)
                {
                    fs.Close();
                    fs.Dispose();
                }
                
            }

            return bitmapImage;
        }
        private string _bookPath = string.Empty;
        public string BookPath
        {
            get { return _bookPath; }
            set { this.SetProperty(ref _bookPath, value); }
        }

        private string _prodId = string.Empty;
        public string ProductId
        {
            get { return _prodId; }
            set { this.SetProperty(ref _prodId, value); }
        }

        private string _event = string.Empty;
        public string DownloadEvent
        {
            get { return _event; }
            set { this.SetProperty(ref _event, value); }
        }

        /// <summary>
        /// The percentage starts at -1 until a value is assigned, so zero progress can be told
        /// apart from no value.
        /// </summary>
        private float _downloadPercentage = -1f;
        public float DownloadPercentage
        {
            get { return _downloadPercentage; }
            set { this.SetProperty(ref _downloadPercentage, value); }
        }

        private string _state = string.Empty;
        public string State
        {
            get { return _state; }
            set { this.SetProperty(ref _state, value); }
        }

        private bool _indexAvailable = false;
        public bool IndexAvailable
        {
            get { return _indexAvailable; }
            set { this.SetProperty(ref _indexAvailable, value); }
        }

        private bool _ecAvailable = false;
        public bool EcAvailable
        {
            get { return _ecAvailable; }
            set { this.SetProperty(ref _ecAvailable, value); }
        }
        private BookKind _kind;
        public BookKind Kind
        {
            get { return _kind; }
            set { this.SetProperty(ref _kind, value); }
        }
    }

    
    public class BookDownloadModel : BindableBase
    {
        /// <summary>
        /// Created once with the class. With the private constructor below, Instance is the only
        /// BookDownloadModel.
        /// </summary>
        static readonly BookDownloadModel instance = new BookDownloadModel();

        public static BookDownloadModel Instance
        {
            get
            {
                return instance;
            }

        }
        private ObservableCollection<BookData> _bookDataList = new ObservableCollection<BookData>();

        private BookDownloadModel()
        {
        }

        public ObservableCollection<BookData> BookDataList
        {
            get
            {
                return this._bookDataList;
            }
            set
            {
                this.SetProperty(ref this._bookDataList, value);
            }
        }

        public void AddItem(BookData b)
        {
            bool found = false;
            foreach (BookData item in _bookDataList)
            {
                // An entry matches only on both product id and event text. The same product under
                // a different event is kept as a separate entry.
                if ((item.ProductId == b.ProductId) && (item.DownloadEvent == b.DownloadEvent))
                {
                    // Only the percentage, state and index flag are copied. The existing entry
                    // keeps its title, image, paths, kind and EcAvailable value.
                    item.DownloadPercentage = b.DownloadPercentage;
                    item.State = b.State;
                    item.IndexAvailable = b.IndexAvailable;
                    found = true;
                    break;
                }
            }
            if (!found)
            {
                _bookDataList.Add(b);
            }
            this.OnPropertyChanged("_bookDataList");
        }
    }
}
