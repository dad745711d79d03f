/*
 * Holds one page's identity, label and thumbnail data for binding, and raises change notifications
 * for most of its settable properties. Reading Thumbnail while it is null first builds a
 * BitmapImage from the full file name under the app-package base URI. It then starts
 * LoadThumbnail, which asynchronously replaces that image with one from
 * ThumbnailsGenerator.Instance and notifies bindings. CleanUp clears the cached image, so the next
 * read repeats this sequence.
 */
using System;
using System.ComponentModel;
using System.Windows.Media;
using System.Windows;
using System.Windows.Media.Imaging;
using System.Threading.Tasks;

namespace DataViewModel.Model
{
    public class PageModel :INotifyPropertyChanged
    {
        private int _id;
        private int _absolute_page_number;
        private string _page_label;
        private int _content_section_id;
        private string _bookProductId;
        private string _thumbnailFileName;
        private string _thumbnailFullFileName;
        private ImageSource _thumbnail;

        private static Uri _baseUri = new Uri("ms-appx:///");

        public int Id
        {
            get { return _id; }
            set { _id = value; this.OnPropertyChanged("Id"); }
        }

        public int AbsolutePageNumber
        {
            get { return _absolute_page_number; }
            set { _absolute_page_number = value; this.OnPropertyChanged("AbsolutePageNumber"); }
        }

        public string PageLabel
        {
            get { return _page_label; }
            set { _page_label = value; this.OnPropertyChanged("PageLabel"); }
        }

        public int ContentSectionId
        {
            get { return _content_section_id; }
            set { _content_section_id = value; this.OnPropertyChanged("ContentSectionId"); }
        }

        public string BookProductId
        {
            get { return _bookProductId; }
            set
            {
                if (_bookProductId != value)
                {
                    _bookProductId = value;
                    OnPropertyChanged("BookProductId");
                }
            }
        }

        public string ThumbnailFileName
        {
            get { return _thumbnailFileName; }
            set
            {
                // Unlike the other setters, the two file-name setters raise no change
                // notification.
                if (_thumbnailFileName != value)
                { _thumbnailFileName = value; ; }
            }
        }

        public string ThumbnailFullFileName
        {
            get { return _thumbnailFullFileName; }
            set
            {
                if (_thumbnailFullFileName != value)
                { _thumbnailFullFileName = value; ; }
            }
        }

        public ImageSource Thumbnail
        {
            get
            {
                if (_thumbnail == null)
                {
                    // The placeholder is stored before the load starts, so reads during the load
                    // return it and start no second load.
                    _thumbnail = new BitmapImage(new Uri(_baseUri, _thumbnailFullFileName));
                    // The task is not awaited: the getter returns the placeholder, and the loaded
                    // image arrives later through the setter's notification.
                    LoadThumbnail();
                }
                return _thumbnail;
            }
            set
            {
                _thumbnail = value;
                OnPropertyChanged("Thumbnail");
            }
        }

        public bool IsFirstPageInChapter { get; set; }

        public async Task LoadThumbnail()
        {
            Thumbnail = await ThumbnailsGenerator.Instance.GetThumbnailFor(BookProductId, AbsolutePageNumber, ThumbnailFullFileName);
        }

        public void CleanUp()
        {
            // Clears the field without notifying, so bound views keep their image until Thumbnail
            // is read again.
            _thumbnail = null;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(String propertyName)
        {
            var handler = PropertyChanged;
            if (handler != null)
            { handler(this, new PropertyChangedEventArgs(propertyName)); }
        }
    }
}
