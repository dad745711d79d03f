using System.Threading.Tasks;

namespace Evvezo.Content.ViewModel.CopyPaste
{
	/// <summary>
	/// Common base of the copy validators, so one list holds them whatever content type they handle.
	/// </summary>
	public interface ICopyValidator
	{
	}

	/// <summary>
	/// Any CopyResult other than Successful stops the copy.
	/// </summary>
	public interface ICopyValidator<T> : ICopyValidator
	{
		Task<CopyResult> Validate(ICopyContent<T> content);
	}
}
