using System.Threading.Tasks;

namespace Evvezo.Content.ViewModel.CopyPaste
{
	/// <summary>
	/// Common base of the copy interceptors, so one list holds them whatever content type they handle.
	/// </summary>
	public interface ICopyInterceptor
	{
	}

	/// <summary>
	/// Hooks that run before and after content is copied.
	/// </summary>
	public interface ICopyInterceptor<T> : ICopyInterceptor
	{
		Task OnBeforeCopy(ICopyContent<T> content);
		Task OnAfterCopy(ICopyContent<T> content);
	}
}
