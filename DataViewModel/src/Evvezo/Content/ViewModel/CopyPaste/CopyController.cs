/*
 * Runs one copy operation in order: fetch DRM attributes, validate, run before-copy interceptors,
 * push to the clipboard, run after-copy interceptors, then report through the callback. A failed
 * validation goes straight to the callback, and the clipboard and interceptors are never touched.
 * The content object is shared and mutable across all stages, so attributes or text set by one
 * stage are seen by every later one. An exception from any stage propagates out of TryCopy, and
 * the callback is not called.
 */
using System;
using System.Linq;
using System.Threading.Tasks;

namespace Evvezo.Content.ViewModel.CopyPaste
{
    public class CopyController : ICopyController
    {
        private readonly IBookDrmAttributesProvider m_bookDrmAttributesProvider;
        private readonly ICopyHandlersProvider m_copyHandlersProvider;
        private readonly IClipboard m_clipboard;

        public CopyController(ICopyHandlersProvider copyHandlersProvider, IBookDrmAttributesProvider bookDrmAttributesProvider, IClipboard clipboard)
        {
            if (copyHandlersProvider == null) throw new ArgumentNullException("copyHandlersProvider");
            if (clipboard == null) throw new ArgumentNullException("clipboard");

            // A null DRM provider falls back to the default one, while a null handlers provider or
            // clipboard throws.
            m_bookDrmAttributesProvider = bookDrmAttributesProvider ?? new BookDrmAttributesProvider();
            m_copyHandlersProvider = copyHandlersProvider;
            m_clipboard = clipboard;
        }

        public async Task TryCopy<T>(ICopyContent<T> content, Action<ICopyActionResult<T>> callback)
        {
            if (content == null) throw new ArgumentNullException("content");
            if (callback == null) throw new ArgumentNullException("callback");

            var copyResult = await Validate(content);
            if (copyResult != CopyResult.Successful)
            {
                callback(new CopyActionResult<T>(content, copyResult));
                return;
            }

            // The list is built once, so the same interceptors in the same order receive both the
            // before call and the after call.
            var interceptors = m_copyHandlersProvider.GetInterceptors<T>().ToList();

            foreach (var beforeCopyInterceptor in interceptors)
            {
                await beforeCopyInterceptor.OnBeforeCopy(content);
            }

            // The clipboard receives the content after every before-copy change, such as
            // watermarked text.
            await m_clipboard.Push(content);

            foreach (var interceptor in interceptors)
            {
                await interceptor.OnAfterCopy(content);
            }

            callback(new CopyActionResult<T>(content, CopyResult.Successful));
        }

        private async Task<CopyResult> Validate<T>(ICopyContent<T> content)
        {
            // Fetched before any validator runs, because the validators and the after-copy
            // interceptors read content.DrmAttributes.
            var drmAttributes = await m_bookDrmAttributesProvider.GetDrmAttributes(content.BookDetails.ProductId);
            content.DrmAttributes = drmAttributes;

            // Books marked IsOobe skip every validator.
            if (content.BookDetails.IsOobe)
            {
                return CopyResult.Successful;
            }

            // The first validator that returns anything other than Successful ends the loop, and
            // the remaining validators do not run.
            var validators = m_copyHandlersProvider.GetValidators<T>().ToList();

            foreach (var copyValidator in validators)
            {
                var result = await copyValidator.Validate(content);
                if (result != CopyResult.Successful)
                {
                    return result;
                }
            }

            return CopyResult.Successful;
        }

    }
}
