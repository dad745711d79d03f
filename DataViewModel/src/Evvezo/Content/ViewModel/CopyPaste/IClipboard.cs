/*
 * Pushes copied content of any type to the clipboard asynchronously.
 */
using NativeReader;
using System.Threading.Tasks;

namespace Evvezo.Content.ViewModel.CopyPaste
{
	public interface IClipboard
	{
		Task Push<T>(ICopyContent<T> content);
	}
}
