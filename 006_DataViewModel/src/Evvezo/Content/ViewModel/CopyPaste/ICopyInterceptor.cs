using System.Threading.Tasks;

namespace Evvezo.Content.ViewModel.CopyPaste
{
	/// <summary>
	/// Hooks that run before and after content is copied.
	/// </summary>
	public interface ICopyInterceptor<T> : ICopyInterceptor
	{
		Task OnBeforeCopy(ICopyContent<T> content);
		Task OnAfterCopy(ICopyContent<T> content);
	}
}
