/*
 * Bindable thumbnail entry holding an image source, an optional video address and a page label,
 * each raising a change notification when its value differs.
 */
using System;
using System.Windows.Media;

namespace DataViewModel.Model
{
    /// <summary>
    /// The class implementation has PageLabel,ImageFile path required for Thumbnails
    /// </summary>
    public class ThumbnailImagePreview : ViewModelBase
    {

        #region Constructor
        public ThumbnailImagePreview()
        {
           
        }
        #endregion

        #region Public Properties
        /// <summary>
        /// All three start null until assigned, so bindings see empty values first.
        /// </summary>
        ImageSource imgSrc=null;
        Uri videoSrc=null;
        string pageLabel=null;

        public ImageSource ImgSrc
        {
            get
            {
                return imgSrc;
            }
            set
            {
                // ImageSource does not overload equality, so this is a reference check: a new
                // instance showing the same picture still raises a notification.
                if (imgSrc != value)
                {
                    imgSrc = value;
                    OnPropertyChanged("ImgSrc");
                }
            }
        }

        public string PageLabel
        {
            get
            {
                return pageLabel;
            }
            set
            {
                if (pageLabel != value)
                {
                    pageLabel = value;
                    OnPropertyChanged("PageLabel");
                }
            }
        }
        public Uri VideoSrc
        {
            get
            {
                return videoSrc;
            }
            set
            {
                // Uri defines equality on the address, so assigning a separate Uri for the same
                // address raises nothing.
                if (videoSrc != value)
                {
                    videoSrc = value;
                    OnPropertyChanged("VideoSrc");
                }
            }
        }
        #endregion

    }
}
