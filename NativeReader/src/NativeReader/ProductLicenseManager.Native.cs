using System;
using NativeEngine;

namespace NativeReader
{
    public sealed partial class ProductLicenseManager
    {
        private unsafe ProductLicenseManager()
        {
            this.m_Licenses = Module1.NewLicenses();
        }

        private unsafe void Cleanup()
        {
            if (this.m_Licenses != null)
            {
                Module1.DeleteLicenses(this.m_Licenses);
                this.m_Licenses = null;
            }
        }

        /// <summary>
        /// Hands the licence to the native store; an updated licence (licenseUpdate != 0) is
        /// reported through updateLicenseHandler so open books of that product refresh theirs.
        /// </summary>
        public unsafe void addLicense(ProductLicense license)
        {
            Module1.AddLicense(this.m_Licenses, license.productId, license.licenseInfo, license.licenseUpdate);
            if (license.licenseUpdate != 0)
            {
                raise_updateLicenseHandler(this, license.productId);
            }
        }

        /// <summary>
        /// The native answer for the product's licence, never null. The caller owns the result and
        /// disposes it.
        /// </summary>
        public unsafe DrmAttributes playByProductId(string sushiDbLocation, string deviceId, string productId)
        {
            EvvezoDrmResult* drmResult = Module1.PlayByProductId(this.m_Licenses, sushiDbLocation, deviceId, productId);
            DrmAttributes result = Module1.aqr(drmResult);
            Module1.aqs(drmResult, 1u);
            return result;
        }

        public unsafe bool invalidateReturn(string sushiDbLocation, string deviceId, string productId)
        {
            bool result = Module1.InvalidateReturn(this.m_Licenses, sushiDbLocation, deviceId, productId);
            return result;
        }
    }
}
