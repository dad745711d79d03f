/*
 * Holds one ProductLicense given by the caller. On saveLicense it hands that licence to the shared
 * ProductLicenseManager, which passes it to any saveLicenseHandler subscribers. Cleanup does
 * nothing, so Dispose only suppresses finalisation.
 */
using System;

namespace NativeReader
{
    public sealed class LicenseDAOWinRT : IDisposable
    {
        private ProductLicense m_License;

        public LicenseDAOWinRT()
        {
        }

        private void Cleanup()
        {
        }

        /// <summary>
        /// Call setLicense first; otherwise a null licence is raised to the handlers.
        /// </summary>
        public void saveLicense()
        {
            ProductLicenseManager.Instance().saveLicense(this.m_License);
        }

        public ProductLicense getLicense()
        {
            return this.m_License;
        }

        public void setLicense(ProductLicense license)
        {
            this.m_License = license;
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
