/*
 * Rewrites text content before it reaches the clipboard by wrapping it in a localized watermark
 * format. The result replaces content.Content, so the clipboard and every after-copy interceptor
 * see the watermarked text.
 */
using System;
using System.Threading.Tasks;
using AppResources;

namespace Evvezo.Content.ViewModel.CopyPaste.CopyInterceptors
{
    public class StringContentWatermarkerCopyInterceptor : BeforeCopyInterceptor<string>
    {
        private const string CopyContentWatermarkFormatResourceKey = "CopyPaste_WatermarkFormat";

        private readonly AppResourceManager m_appResourceManager;

        public StringContentWatermarkerCopyInterceptor(AppResourceManager appResourceManager)
        {
            if (appResourceManager == null) throw new ArgumentNullException("appResourceManager");

            m_appResourceManager = appResourceManager;
        }

        public override async Task OnBeforeCopy(ICopyContent<string> content)
        {
            var copyWatermarkFormat = m_appResourceManager.GetLocalizedString(CopyContentWatermarkFormatResourceKey);
            // Format arguments are {0} the copied text, {1} the book name, {2} the ISBN and {3}
            // the user id; the resource string decides which of them appear.
            var watermarkedText = string.Format(copyWatermarkFormat, content.Content, content.BookDetails.BookName, content.BookDetails.Isbn, content.UserId);

            content.Content = watermarkedText;
        }
    }
}
