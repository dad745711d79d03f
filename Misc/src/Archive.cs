using System;
using System.IO;
using System.IO.Compression;

namespace Misc
{
    /// <summary>
    /// gzip of single files and zip of whole folders, for uploads and packaged content.
    /// </summary>
    public class Archive
    {
        /// <summary>
        /// Writes src gzipped to outName in folder, replacing a file of that name.
        /// </summary>
        public void GZipFileBlocking(DirectoryInfo folder, FileInfo src, string outName)
        {
            using (var input = src.OpenRead())
            using (var output = File.Create(Path.Combine(folder.FullName, outName)))
            using (var gzip = new GZipStream(output, CompressionMode.Compress))
            {
                input.CopyTo(gzip);
            }
        }

        /// <summary>
        /// Zips every file below folder into zipPath. The zip may lie inside folder; it is not
        /// added to itself.
        /// </summary>
        public void ZipFolder(string folder, string zipPath)
        {
            var zipFullPath = Path.GetFullPath(zipPath);
            using (var zipStream = new FileStream(zipFullPath, FileMode.Create, FileAccess.ReadWrite))
            using (var zip = new ZipArchive(zipStream, ZipArchiveMode.Create))
            {
                foreach (var file in Directory.GetFiles(folder, "*", SearchOption.AllDirectories))
                {
                    if (string.Equals(Path.GetFullPath(file), zipFullPath, StringComparison.OrdinalIgnoreCase))
                    {
                        continue;
                    }
                    zip.CreateEntryFromFile(file, Path.GetRelativePath(folder, file).Replace('\\', '/'));
                }
            }
        }

        /// <summary>
        /// Extracts zip into folder, overwriting files already there. Failures are logged and give
        /// false.
        /// </summary>
        public bool UnzipToFolder(string zip, string folder)
        {
            try
            {
                ZipFile.ExtractToDirectory(zip, folder, true);
                return true;
            }
            catch (Exception ex)
            {
                LoggerFactory.Logger.LogError(ex);
                return false;
            }
        }
    }
}
