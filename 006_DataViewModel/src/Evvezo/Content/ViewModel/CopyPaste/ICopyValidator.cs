using System.Threading.Tasks;

namespace Evvezo.Content.ViewModel.CopyPaste
{
	/// <summary>
	/// Any CopyResult other than Successful stops the copy.
	/// </summary>
	public interface ICopyValidator<T> : ICopyValidator
	{
		Task<CopyResult> Validate(ICopyContent<T> content);
	}
}
