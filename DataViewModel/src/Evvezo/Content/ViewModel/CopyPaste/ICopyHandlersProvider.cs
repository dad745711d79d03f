/*
 * Supplies the interceptors and validators that apply to content of type T.
 */
using System.Collections.Generic;

namespace Evvezo.Content.ViewModel.CopyPaste
{
	public interface ICopyHandlersProvider
	{
		IEnumerable<ICopyInterceptor<T>> GetInterceptors<T>();
		IEnumerable<ICopyValidator<T>> GetValidators<T>();
	}
}
