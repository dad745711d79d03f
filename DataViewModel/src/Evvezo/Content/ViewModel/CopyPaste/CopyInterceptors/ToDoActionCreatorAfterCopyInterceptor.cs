/*
 * After a text copy, reports the book's product id and the number of copied characters to the copy
 * limits manager.
 */
using System;
using System.Threading.Tasks;

namespace Evvezo.Content.ViewModel.CopyPaste.CopyInterceptors
{
    /// <summary>
    /// Designed to count copied data for particular pub id.
    /// </summary>
    public class ToDoActionCreatorAfterCopyInterceptor : AfterCopyInterceptor<string>
    {
        private readonly ICopyLimitsManager m_copyLimitsManager;

        public ToDoActionCreatorAfterCopyInterceptor(ICopyLimitsManager copyLimitsManager)
        {
            if (copyLimitsManager == null) throw new ArgumentNullException("copyLimitsManager");

            m_copyLimitsManager = copyLimitsManager;
        }

        public override async Task OnAfterCopy(ICopyContent<string> content)
        {
            // The length is measured after all before-copy interceptors have run, so with a
            // watermarker registered it counts the watermarked text, not only the selection.
            await m_copyLimitsManager.ProcessOperation(content.BookDetails.ProductId, content.Content.Length);
        }
    }
}
