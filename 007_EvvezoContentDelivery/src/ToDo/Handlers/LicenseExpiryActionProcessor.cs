using Evvezo.Content.ViewModel.ECM;
using Misc;
using Newtonsoft.Json;
using System.Windows;
using Evvezo.Storage.DataAccess.Ootbe;
using CacheManager = Evvezo.ContentDelivery.Cache.CacheManager;

namespace Evvezo.ContentDelivery.ToDo.Handlers
{
    internal class LicenseExpiryActionProcessor
    {
        /// <summary>
        /// Always returns false, so LicenseExpiry events are always reported as Failed whatever
        /// their payload holds.
        /// </summary>
        public bool Process(DeviceAction action)
        {
            return false;
        }
    }
}
