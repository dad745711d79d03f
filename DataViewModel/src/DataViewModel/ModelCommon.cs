/*
 * A base class for bindable shelf items holding an id, title, image path and edit/delete flags;
 * changes are raised through ViewModelBase's SetProperty. Image loads lazily from the file path on
 * first read when that path ends in .jpg or .png, then stays cached until SetImage clears it.
 * ImageStreamRef resolves the path against the app package root instead and re-encodes it as PNG
 * on a worker thread.
 */
using System;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Threading.Tasks;
using System.IO;

namespace DataViewModel
{
    public class ModelCommon : ViewModelBase
    {
		private int _uniqueId;
		private string _imagePath;
		private ImageSource _image;
		private bool _canDelete;
		private bool _canEdit;
        /// <summary>
        /// Every instance blocks on .Result to fetch the app data path synchronously during
        /// construction.
        /// </summary>
        protected string _basePath = Misc.WindowsStorageWrapperFactory.GetWrapper().GetAppDataPath().Result;

        /// <summary>
        /// Relative image paths in ImageStreamRef are resolved against this package root.
        /// </summary>
        static Uri _baseUri = new Uri("ms-appx:///");

		private string _title = string.Empty;

		public ModelCommon(int uniqueId)
		{
			_uniqueId = uniqueId;
		}

        public ModelCommon(int uniqueId, string title)
        {
            _uniqueId = uniqueId;
            _title = title;
        }

        public ModelCommon(int uniqueId, string title, string imagePath, bool canEdit, bool canDelete)
        {
            _uniqueId = uniqueId;
            _title = title;
            _imagePath = imagePath;
            _canEdit = canEdit;
            _canDelete = canDelete;
        }

        /// <summary>
		/// Group Unique Identifier
		/// </summary>
		public int UniqueId
		{
			get { return _uniqueId; }
			set { SetProperty(ref _uniqueId, value); }
		}

		/// <summary>
		/// Bookshelf Title
		/// </summary>
		public string Title
		{
			get { return _title; }
			set { SetProperty(ref _title, value); }
		}

		public string ImagePath
		{
			get { return _imagePath; }
			set { SetProperty(ref _imagePath, value); }
		}

        /// <summary>
        /// Loads the image on a worker thread and returns it as a PNG-encoded stream positioned at
        /// the start.
        /// </summary>
        public async Task<Stream> ImageStreamRef()
        {
            return await Task.Run<Stream>(
                () =>
                {

                    Uri uri = new Uri(_baseUri, this._imagePath);

                    BitmapImage img = new BitmapImage();
                    img.BeginInit();
                    img.UriSource = uri;
                    // OnLoad decodes the whole image at EndInit, so the returned PNG holds no link
                    // to the source.
                    img.CacheOption = BitmapCacheOption.OnLoad;
                    img.EndInit();

                    PngBitmapEncoder encoder = new PngBitmapEncoder();
                    encoder.Frames.Add(BitmapFrame.Create(img));
                    MemoryStream ms = new MemoryStream();
                    encoder.Save(ms);
                    // Rewound so the caller reads from the start; the caller owns and must dispose
                    // the stream.
                    ms.Position = 0;
                    return ms;
                });
        }

		public ImageSource Image
		{
			get
			{
				if ( _image == null && _imagePath != null)
				{
                    // The check is case-sensitive, so a path ending in ".JPG" yields a null Image.
                    // A failed load also leaves _image null, so the next read tries again.
                    if (_imagePath.EndsWith(".jpg") || _imagePath.EndsWith(".png"))
                    {
                        // LoadBitmap opens the path as a file-system path, unlike ImageStreamRef's
                        // package URI.
                        _image = LoadBitmap(_imagePath);
                    }
				}
				return _image;
			}
			set { SetProperty(ref _image, value); }
		}

        private ImageSource LoadBitmap(string inputPath)
        {
            FileStream stream = null;
            System.Windows.Media.Imaging.BitmapImage image = null;
            try
            {

                stream = new FileStream(inputPath, FileMode.Open, FileAccess.Read);
                image = new System.Windows.Media.Imaging.BitmapImage();
                image.BeginInit();
                // OnLoad reads the whole stream during EndInit, which is why the stream can be
                // closed in finally. Freeze then lets the image be used from other threads.
                image.CacheOption = System.Windows.Media.Imaging.BitmapCacheOption.OnLoad;
                image.StreamSource = stream;
                image.EndInit();
                image.Freeze();

            }
            finally
            {

                // If the FileStream constructor throws, stream stays null and the exception
                // propagates out of the Image getter.
                if (stream != null)
                {
                    stream.Close();
                    stream.Dispose();
                }

            }

            return image;
        }

		public bool CanDelete
		{
			get { return _canDelete; }
			set { SetProperty(ref _canDelete, value); }
		}

		public bool CanEdit
		{
			get { return _canEdit; }
			set { SetProperty(ref _canEdit, value); }
		}

		public void SetImage(string path)
		{
			// Clearing the cache makes the next Image read reload from the new path. _imagePath is
			// set directly, so only an Image change is raised, not ImagePath.
			_image = null;

			_imagePath = path;

			OnPropertyChanged("Image");
		}

	}
}
