/*
 * Pairs copied content with the outcome of one copy attempt, for the copy controller's callback;
 * the content must not be null.
 */
using System;

namespace Evvezo.Content.ViewModel.CopyPaste
{
    public class CopyActionResult<T> : ICopyActionResult<T>
    {
        public ICopyContent<T> Content { get; set; }

        public CopyResult Result { get; set; }

        public CopyActionResult(ICopyContent<T> content, CopyResult result)
        {
            if (content == null) throw new ArgumentNullException("content");

            Content = content;
            Result = result;
        }
    }
}
