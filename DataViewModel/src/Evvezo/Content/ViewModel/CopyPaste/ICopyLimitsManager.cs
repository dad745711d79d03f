/*
 * Tracks copied character counts per product. It also answers, from the product's DRM attributes,
 * whether the offline copy quota has been reached.
 */
using NativeReader;
using System.Threading.Tasks;

namespace Evvezo.Content.ViewModel.CopyPaste
{
	public interface ICopyLimitsManager
	{
		void SaveUsage(string productId, int charactersCount);
		Task<int> GetCharactersUsed(string productId);
		Task ProcessOperation(string productId, int copyContentLength);
		Task<bool> IsOfflineCopyQuotaReached(string productId, DrmAttributes drmAttributes);
	}
}
