/*
 * Routes licence events between components through one shared instance. saveLicense raises
 * saveLicenseHandler so that subscribers can persist a licence. updateLicenseHandler carries a
 * product id to listeners such as Book.licenseUpdated.
 */
using System;

namespace NativeReader
{
    public delegate void SaveLicenseHandler(ProductLicenseManager sender, ProductLicense license);
    public delegate void LicenseUpdatedHandler(ProductLicenseManager sender, string managedProductId);
    public sealed partial class ProductLicenseManager : IDisposable
    {
        private static ProductLicenseManager singleton;

        unsafe private std.NativeLicenses* m_Licenses;
        public event SaveLicenseHandler saveLicenseHandler;
        public event LicenseUpdatedHandler updateLicenseHandler;

        private void raise_saveLicenseHandler(ProductLicenseManager sender, ProductLicense license)
        {
            SaveLicenseHandler handler = this.saveLicenseHandler;
            if (handler != null)
                handler(sender, license);
        }

        /// <summary>
        /// Uses the same copy-then-check pattern as raise_saveLicenseHandler, so a concurrent
        /// unsubscribe cannot leave a null delegate between the test and the call.
        /// </summary>
        private void raise_updateLicenseHandler(ProductLicenseManager sender, string managedProductId)
        {
            LicenseUpdatedHandler handler = this.updateLicenseHandler;
            if (handler != null)
                handler(sender, managedProductId);
        }

        public static ProductLicenseManager Instance()
        {
            // The first call builds the manager; every later call returns that same object.
            if (singleton == null)
                ProductLicenseManager.singleton = new ProductLicenseManager();

            return ProductLicenseManager.singleton;
        }

        /// <summary>
        /// The licence is not stored here. If no subscriber is attached, the licence is dropped
        /// without notice.
        /// </summary>
        public void saveLicense(ProductLicense license)
        {
            raise_saveLicenseHandler(this, license);
        }
        #region IDisposable Members

        private void Dispose(bool disposing)
        {
            if (disposing)
            {
                Cleanup();
            }
        }
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
            #endregion----------------------------------------------------------------------
    }
}
