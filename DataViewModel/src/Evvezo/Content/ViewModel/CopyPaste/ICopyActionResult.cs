/*
 * Pairs copied content with its outcome, as handed to the TryCopy callback.
 */
namespace Evvezo.Content.ViewModel.CopyPaste
{
	public interface ICopyActionResult<T>
	{
		ICopyContent<T> Content { get; set; }
		CopyResult Result { get; set; }
	}
}
