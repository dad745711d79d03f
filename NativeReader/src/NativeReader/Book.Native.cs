using System;

namespace NativeReader
{
    public sealed partial class Book
    {
        /// <summary>
        /// Opens a store book for this device; the native engine decrypts it with the key of the
        /// product's licence in the Sushi store. A book it cannot open throws. The page count of
        /// the opened PDF is written back into metadata.m_pageCount.
        /// </summary>
        public unsafe Book(string deviceId, string sushiStoragePath, BookMetadata metadata)
        {
            this.m_metadata = metadata;
            this.m_deviceId = Module1.NewNativeString(deviceId);
            this.m_sushiStoragePath = Module1.NewNativeString(sushiStoragePath);
            this.m_nativeMetadata = Module1.NewBookMetadata(metadata.m_pdfFileName, metadata.m_productId, metadata.m_name, metadata.m_pageCount);
            this.m_drmAttributes = ProductLicenseManager.Instance().playByProductId(sushiStoragePath, deviceId, metadata.m_productId);
            this.m_muBook = Module1.OpenMuBook(this.m_nativeMetadata, this.m_deviceId, this.m_sushiStoragePath);
            if (this.m_muBook == null)
            {
                Cleanup();
                throw new Exception("could not open the book " + metadata.m_pdfFileName);
            }
            metadata.m_pageCount = getPageCount();
            ProductLicenseManager.Instance().updateLicenseHandler += this.licenseUpdated;
        }

        /// <summary>
        /// Opens a PDF without licence, such as a user-imported file. A file that needs a key
        /// throws.
        /// </summary>
        public unsafe Book(string pdfFileName)
        {
            this.m_metadata = new BookMetadata { m_pdfFileName = pdfFileName, m_pageCount = -1 };
            this.m_nativeMetadata = Module1.NewBookMetadata(pdfFileName, null, null, -1);
            this.m_muBook = Module1.OpenMuBook(this.m_nativeMetadata, null, null);
            if (this.m_muBook == null)
            {
                Cleanup();
                throw new Exception("could not open the book " + pdfFileName);
            }
            this.m_metadata.m_pageCount = getPageCount();
        }

        private unsafe void Cleanup()
        {
            ProductLicenseManager.Instance().updateLicenseHandler -= this.licenseUpdated;
            if (this.m_drmAttributes != null)
            {
                this.m_drmAttributes.Dispose();
                this.m_drmAttributes = null;
            }
            if (this.m_muBook != null)
            {
                Module1.CloseMuBook(this.m_muBook);
                this.m_muBook = null;
            }
            Module1.DeleteBookMetadata(this.m_nativeMetadata);
            this.m_nativeMetadata = null;
            Module1.DeleteNativeString(this.m_deviceId);
            this.m_deviceId = null;
            Module1.DeleteNativeString(this.m_sushiStoragePath);
            this.m_sushiStoragePath = null;
        }

        /// <summary>
        /// Reads the product's licence again from the store, after the licence manager reported
        /// an updated licence.
        /// </summary>
        private unsafe void updateLicense()
        {
            DrmAttributes drmAttributes = ProductLicenseManager.Instance().playByProductId(Module1.ReadNativeString(this.m_sushiStoragePath), Module1.ReadNativeString(this.m_deviceId), this.m_metadata.m_productId);
            if (this.m_drmAttributes != null)
            {
                this.m_drmAttributes.Dispose();
            }
            this.m_drmAttributes = drmAttributes;
        }

        public unsafe int getPageCount()
        {
            int result = Module1.GetPageCount(this.m_muBook);
            return result;
        }

        /// <summary>
        /// The size of the first page at 100 %, in PDF points; x and y are 0.
        /// </summary>
        public unsafe Rect getNaturalPageDims()
        {
            int width = 0;
            int height = 0;
            Module1.GetNaturalPageSize(this.m_muBook, 1, &width, &height);
            return new Rect { x = 0, y = 0, width = width, height = height };
        }

        /// <summary>
        /// Renders the page (1 is the first) fitted into width by height pixels and writes it as a
        /// PNG file of that size.
        /// </summary>
        public unsafe void dumpToPngFile(int pageNumber, int width, int height, string fileName)
        {
            Module1.DumpPageToPng(this.m_muBook, pageNumber, width, height, fileName);
        }
    }
}
