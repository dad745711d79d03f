/*
 * Saves each copy's length per product and returns a single value for the pending operations.
 */
using System.Threading.Tasks;

namespace Evvezo.Content.ViewModel.CopyPaste
{
	public interface ICopyOperationsRepository
	{
		Task Save(string productId, int copyContentLength);
		Task<int> GetPendingOperationsValue(string productId);
	}
}
