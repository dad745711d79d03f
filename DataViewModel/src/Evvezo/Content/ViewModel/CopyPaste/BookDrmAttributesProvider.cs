/*
 * Looks up a book's DRM attributes by product id, running the blocking license-manager call on a
 * thread-pool task so that the caller can await it instead of waiting.
 */
using System.Threading.Tasks;
using Misc;
using NativeReader;

namespace Evvezo.Content.ViewModel.CopyPaste
{
    public class BookDrmAttributesProvider : IBookDrmAttributesProvider
    {
        public Task<DrmAttributes> GetDrmAttributes(string productId)
        {
            var attributes = Task.Run(() => ProductLicenseManager.Instance()
                .playByProductId(
                    DeviceUtils.SushiDbLocation, 
                    DeviceUtils.DeviceName, 
                    productId));

            return attributes;
        }
    }
}
