/*
 * Keeps the file paths of three branding images (background texture, logo and splash screen) and
 * lets a folder for the device's distributor replace any of them. Each image starts as a relative
 * path under Assets. The single shared instance resolves the application path once and fixes the
 * partners base folder. SetAssetPathsForId then looks for a subfolder named after the id and swaps
 * in only the images whose files exist there, raising a change notification for each one it
 * replaces.
 */
using System;
using System.IO;
using System.ComponentModel;
using Evvezo.DataAccess;
using Misc;
using Evvezo.ContentDelivery;
using Evvezo.ContentDelivery.ToDo;
using System.Windows.Controls;
using System.Windows;
using DataViewModel;
using Evvezo.TextBooks.Common;

namespace Evvezo.TextBooks
{
    // Static assets that may change per partnership based on the device's distributor ID
    public class AssetsManager : INotifyPropertyChanged
    {
        /// <summary>
        /// Server reply meaning the device has no distributor; it is handled the same as a blank
        /// id.
        /// </summary>
        private const string ServerNoDistributorIdResponse = "-1";
        private string _assetsBase = String.Empty;
        /// <summary>
        /// These defaults are relative paths; an override replaces them with absolute paths under
        /// the distributor folder.
        /// </summary>
        private string _backgroundTextureImage = @"Assets\background_texture.png";
        private string _contentManagerLogoImage = @"Assets\course_manager_logo.png";
        private string _splashScreenImage = @"Assets\splash_screen.png";

        /// <summary>
        /// The constructor is private, so this is the only instance, and the application path is
        /// resolved when the type is first used.
        /// </summary>
        public static readonly AssetsManager Instance = new AssetsManager();

        public string BackgroundTextureImage
        {
            get { return _backgroundTextureImage; }
            set 
            {
                _backgroundTextureImage = value;
                OnPropertyChanged("BackgroundTextureImage");
            }
        }

        public string ContentManagerLogoImage
        {
            get { return _contentManagerLogoImage; }
            set 
            {
                _contentManagerLogoImage = value;
                OnPropertyChanged("ContentManagerLogoImage");
            }
        }

        public string SplashScreenImage
        {
            get { return _splashScreenImage; }
            set
            {
                _splashScreenImage = value;
                OnPropertyChanged("SplashScreenImage");
            }
        }

        private AssetsManager()
        {
            // Blocks until the application path is available; for an application path of C:\App
            // the base becomes C:\App\Assets\partners.
            var exePath = WindowsStorageWrapperFactory.GetWrapper().GetApplicationPath().Result;
            _assetsBase = Path.Combine(exePath, @"Assets\partners");
        }

        public void SetAssetPathsForId(string distributorId)
        {
            // Returning early leaves whatever paths are already set unchanged.
            if (string.IsNullOrWhiteSpace(distributorId) ||
                 string.Equals(ServerNoDistributorIdResponse, distributorId, System.StringComparison.Ordinal)) return;

            // For id "42" this is the partners base folder plus "\42".
            var containerPath = Path.Combine(_assetsBase, distributorId);
            if (Directory.Exists(containerPath))
            {
                // The override background is a .jpg, while the default texture is a .png.
                var bgPath = Path.Combine(containerPath, "course_manager_background.jpg");
                if (File.Exists(bgPath))
                {
                    // Assigning through the property rather than the field makes bound views get
                    // the change notification.
                    BackgroundTextureImage = bgPath;
                }

                var cmlPath = Path.Combine(containerPath, "course_manager_logo.png");
                if (File.Exists(cmlPath))
                {
                    ContentManagerLogoImage = cmlPath;
                }

                var sspPath = Path.Combine(containerPath, "splash_screen.png");
                if (File.Exists(sspPath))
                {
                    SplashScreenImage = sspPath;
                }
            }
            else
            {
                // No override is applied, so the current paths stay in effect.
                LoggerFactory.Logger.LogWarning(string.Format("Distributor assets folder not found. Distributor id: '{0}' ", distributorId));
            }
        }

        #region INotifyPropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion
    }
}
