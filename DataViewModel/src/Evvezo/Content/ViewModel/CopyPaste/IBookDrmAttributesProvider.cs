/*
 * Looks up a book's DRM attributes asynchronously by product id.
 */
using NativeReader;
using System.Threading.Tasks;

namespace Evvezo.Content.ViewModel.CopyPaste
{
	public interface IBookDrmAttributesProvider
	{
		Task<DrmAttributes> GetDrmAttributes(string productId);
	}
}
