/*
 * Maps each DeviceAction service type to its service identifier in a static dictionary filled once
 * by the static constructor, and looks it up in both directions. Types with no entry, such as
 * NONE, get no identifier and count as unsupported.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Evvezo.ContentDelivery.ToDo
{
    public class ServiceTypeHelper
    {
        /// <summary>
        /// Public and mutable; all three lookups read it, so entries changed elsewhere change their
        /// results.
        /// </summary>
        public static Dictionary<DeviceAction.ServiceTypeEnum, string> Services;

        static ServiceTypeHelper()
        {
            Services = new Dictionary<DeviceAction.ServiceTypeEnum, string>();
            AddAvailableServices();
        }

        /// <summary>
        /// Dictionary.Add throws on a duplicate key, so each type may appear only once; the sixteen
        /// identifiers are also distinct, which keeps the reverse lookup unambiguous.
        /// </summary>
        private static void AddAvailableServices()
        {
            Services.Add(DeviceAction.ServiceTypeEnum.APT_MANAGER, "com.evvezo.AptManager");
            Services.Add(DeviceAction.ServiceTypeEnum.BOOK_CLEANUP, "com.evvezo.BookCleanup");
            Services.Add(DeviceAction.ServiceTypeEnum.BOOK_INDEX, "com.evvezo.BookIndex");
            Services.Add(DeviceAction.ServiceTypeEnum.CLOUD_CONTENT_DOWNLOAD, "com.evvezo.cloud.ContentDownload");
            Services.Add(DeviceAction.ServiceTypeEnum.DRM_UTIL, "com.evvezo.DrmUtil");
            Services.Add(DeviceAction.ServiceTypeEnum.ENHANCED_CONTENT, "com.evvezo.EnhancedContent");
            Services.Add(DeviceAction.ServiceTypeEnum.NOTIFY_EVENT, "com.evvezo.NotifyEvent");
            Services.Add(DeviceAction.ServiceTypeEnum.PERSONALIZATION_MANAGER, "com.evvezo.PersonalizationManager");
            Services.Add(DeviceAction.ServiceTypeEnum.RENTAL_EXPIRY, "com.evvezo.RentalExpiry");
            Services.Add(DeviceAction.ServiceTypeEnum.RETURN_FLAG, "com.evvezo.ReturnFlag");
            Services.Add(DeviceAction.ServiceTypeEnum.UPDATE_CONTENT, "com.evvezo.UpdateContent");
            Services.Add(DeviceAction.ServiceTypeEnum.ASSET_DOWNLOAD_STATUS, "com.evvezo.cloud.AssetDownloadStatus");
            Services.Add(DeviceAction.ServiceTypeEnum.COPY_PASTE, "com.evvezo.CopyPaste");
            Services.Add(DeviceAction.ServiceTypeEnum.RESET_DEVICE, "com.evvezo.ResetDevice");
            Services.Add(DeviceAction.ServiceTypeEnum.AUTO_SIGNIN, "com.evvezo.SignIn");
            Services.Add(DeviceAction.ServiceTypeEnum.FEATURE_SET, "com.evvezo.FeatureSet");
        }

        public static string GetServiceUrl(DeviceAction.ServiceTypeEnum typeEnum)
        {
            if (Services.ContainsKey(typeEnum))
            {
                return Services[typeEnum];
            }
            // Unmapped types give an empty string rather than null.
            return String.Empty;
        }

        public static DeviceAction.ServiceTypeEnum GetServiceEnum(string url)
        {
            if (Services.ContainsValue(url))
            {
                // Linear scan with case-sensitive ordinal comparison, e.g. "com.evvezo.SignIn"
                // maps to AUTO_SIGNIN while other casing falls through to NONE.
                return Services.FirstOrDefault(k => k.Value.Equals(url)).Key;
            }
            return DeviceAction.ServiceTypeEnum.NONE;
        }

        public static bool IsServiceSupported(DeviceAction.ServiceTypeEnum service)
        {
            // Same test GetServiceUrl makes, so this is true exactly when that method finds an
            // entry.
            if (Services.ContainsKey(service))
            {
                return true;
            }
            return false;

        }
    }
}
