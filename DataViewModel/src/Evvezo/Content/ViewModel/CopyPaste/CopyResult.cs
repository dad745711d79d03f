/*
 * Outcome of a copy attempt. Successful is zero, so a default value reads as success.
 */
namespace Evvezo.Content.ViewModel.CopyPaste
{
	public enum CopyResult
	{
		Successful,
		FailedWithReentrace,
		FailedWithoutReentrace
	}
}
