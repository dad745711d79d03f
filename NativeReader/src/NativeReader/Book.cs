/*
 * Wraps a native book handle and its metadata for managed callers. It exposes the raw book pointer
 * and forwards the default highlight type to the native engine. licenseUpdated has the
 * LicenseUpdatedHandler shape, so it can be attached to ProductLicenseManager's update event, and
 * it refreshes the licence only for this book's product id.
 */
using System;

namespace NativeReader
{
    public sealed partial class Book : IDisposable
    {
        private DrmAttributes m_drmAttributes;
        private BookMetadata m_metadata;

        unsafe private Kakai.MuBook* m_muBook;
        unsafe private NativeEngine.BookMetadata* m_nativeMetadata;
        unsafe private std.NativeString* m_deviceId;
        unsafe private std.NativeString* m_sushiStoragePath;

        public BookMetadata getBookMetadata()
        {
            return this.m_metadata;
        }
        unsafe public IntPtr getNativeBook()
        {
            IntPtr nativeBook;
            IntPtr intPtr = new IntPtr(this.m_muBook);
            nativeBook = intPtr;

            return nativeBook;
        }

        unsafe public void setDefaultHighlightType(int highlightType)
        {
            // The int is cast to uint, so a negative value arrives as a large unsigned number; for
            // example, -1 becomes 4294967295.
            Module1.SetDefaultHighlightType((Kakai.Book*)this.m_muBook, (uint)highlightType);
        }
        public void licenseUpdated(ProductLicenseManager sender, string managedProductId)
        {
            // A null managedProductId throws here rather than counting as no match, and the
            // comparison is case-sensitive.
            if (managedProductId.Equals(getBookMetadata().m_productId))
            {
                updateLicense();
            }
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
