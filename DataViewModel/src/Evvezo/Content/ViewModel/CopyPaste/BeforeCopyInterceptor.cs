using System.Threading.Tasks;

namespace Evvezo.Content.ViewModel.CopyPaste
{
    /// <summary>
    /// Designed to modify the content that is sent to the <see cref="IClipboard"/>.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public abstract class BeforeCopyInterceptor<T> : ICopyInterceptor<T>
    {
        public abstract Task OnBeforeCopy(ICopyContent<T> content);

        public async Task OnAfterCopy(ICopyContent<T> content)
        {
            // no-op
        }
    }
}
