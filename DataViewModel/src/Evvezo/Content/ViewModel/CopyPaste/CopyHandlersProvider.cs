/*
 * Holds the registered validators and interceptors and hands out the ones that apply to content
 * type T. Both sequences are copied into lists at construction, so later changes to the sources
 * are not seen, and a null sequence throws there.
 */
using System.Collections.Generic;
using System.Linq;

namespace Evvezo.Content.ViewModel.CopyPaste
{
    public class CopyHandlersProvider : ICopyHandlersProvider
    {
        private readonly IEnumerable<ICopyValidator> m_copyValidators;
        private readonly IEnumerable<ICopyInterceptor> m_copyInterceptors;

        public CopyHandlersProvider(IEnumerable<ICopyInterceptor> copyInterceptors, IEnumerable<ICopyValidator> copyValidators)
        {
            m_copyInterceptors = copyInterceptors.ToList();
            m_copyValidators = copyValidators.ToList();
        }

        public IEnumerable<ICopyInterceptor<T>> GetInterceptors<T>()
        {
            // OfType keeps only the items implementing ICopyInterceptor<T>; the filter is lazy and
            // runs again on each enumeration.
            return m_copyInterceptors.OfType<ICopyInterceptor<T>>();
        }

        public IEnumerable<ICopyValidator<T>> GetValidators<T>()
        {
            return m_copyValidators.OfType<ICopyValidator<T>>();
        }
    }
}
