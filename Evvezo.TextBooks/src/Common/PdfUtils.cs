using System;
using System.IO;

namespace Evvezo.TextBooks.Common
{
    public static class PdfUtils
    {
        /// <summary>
        /// True for an existing file with the .pdf extension, in any case.
        /// </summary>
        public static bool CheckIfFileIsPdf(string filePath)
        {
            return string.Equals(Path.GetExtension(filePath), ".pdf", StringComparison.OrdinalIgnoreCase)
                && File.Exists(filePath);
        }
    }
}
