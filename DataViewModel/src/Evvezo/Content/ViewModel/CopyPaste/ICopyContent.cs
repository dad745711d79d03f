/*
 * Bundles copied content of type T with its book, DRM attributes and user id.
 */
using NativeReader;

namespace Evvezo.Content.ViewModel.CopyPaste
{
	public interface ICopyContent<T>
	{
		T Content { get; set; }
		BookDetails BookDetails { get; set; }
		DrmAttributes DrmAttributes { get; set; }
		string UserId { get; set; }
	}
}
