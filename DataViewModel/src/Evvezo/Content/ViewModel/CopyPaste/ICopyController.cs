/*
 * Attempts a copy. The task carries no result; content and outcome go to the callback.
 */
using System;
using System.Threading.Tasks;

namespace Evvezo.Content.ViewModel.CopyPaste
{
	public interface ICopyController
	{
		Task TryCopy<T>(ICopyContent<T> content, Action<ICopyActionResult<T>> callback);
	}
}
