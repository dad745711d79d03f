/*
 * Unpacks a Debian-style package. DecompressDebTo first splits the ar archive into the output
 * folder with ArReader. It then gunzips data.tar.gz and control.tar.gz there, and extracts the
 * resulting data.tar and control.tar with TarReader. Each step builds a new Decompressor aimed at
 * the output folder, so each step reads files that the earlier steps wrote.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Threading.Tasks;
using Misc.Unpack.Ar;
using Misc.Unpack.Tar;

namespace Misc.Unpack
{
    public sealed class Decompressor
    {
        public string archiveName;
        public DirectoryInfo archiveFolder;

        public Decompressor(DirectoryInfo inFolder, string inFileName)
        {
            archiveName = inFileName;
            archiveFolder = inFolder;
        }
        
        private async Task DecompressFileTo(DirectoryInfo outFolder)
        {
            using (Stream gzip = new FileStream(Path.Combine(archiveFolder.FullName, archiveName), FileMode.Open,
                FileAccess.Read))
            {
                // Only the last extension is dropped, so "data.tar.gz" becomes "data.tar", the
                // name DecompressTarTo later opens.
                var filename = Path.GetFileNameWithoutExtension(archiveName);
                using (var zipStream = new System.IO.Compression.GZipStream(gzip, CompressionMode.Decompress))
                using (Stream outStream = new FileStream(Path.Combine(outFolder.FullName, filename), FileMode.Create, FileAccess.Write))
                {
                    try
                    {
                        // Copy failures are logged and swallowed here, so DecompressDebTo goes on
                        // to the next step. Opening the input file happens outside this try, so a
                        // missing .gz throws to the caller.
                        await zipStream.CopyToAsync(outStream);
                        await outStream.FlushAsync();
                    }
                    catch (Exception e)
                    {
                        LoggerFactory.Logger.LogError(e);
                    }
                }
            }
        }

        private async Task DecompressTarTo(DirectoryInfo outFolder)
        {
            // The tar is read on a thread-pool task. The file stream stays open until ReadToEnd
            // completes.
            await Task.Run(async () =>
            {
                var fileInfo = new FileInfo(Path.Combine(archiveFolder.FullName, archiveName));
                using (var fileinfo = new FileStream(fileInfo.FullName, FileMode.Open, FileAccess.Read))
                {
                    TarReader tarReader = new TarReader(fileinfo);
                    await tarReader.ReadToEnd(outFolder);
                }
            });
        }

        public async Task DecompressDebTo(DirectoryInfo outFolder)
        {
            try
            {
                var fileInfo = new FileInfo(Path.Combine(archiveFolder.FullName, archiveName));
                using (var fileinfo = new FileStream(fileInfo.FullName, FileMode.Open, FileAccess.Read))
                {
                    ArReader arReader = new ArReader(fileinfo);
                    await arReader.ReadToEnd(outFolder);
                }
                // Order matters: both gunzip steps must finish before the tar steps open their
                // output. Any exception that escapes a step skips all remaining steps and is
                // logged below.
                await new Decompressor(outFolder, "data.tar.gz")
                    .DecompressFileTo(outFolder);
                await new Decompressor(outFolder, "control.tar.gz")
                    .DecompressFileTo(outFolder);
                await new Decompressor(outFolder, "data.tar")
                    .DecompressTarTo(outFolder);
                await new Decompressor(outFolder, "control.tar")
                    .DecompressTarTo(outFolder);
            }
            catch (Exception e)
            {
                LoggerFactory.Logger.LogError(e);
                LoggerFactory.Logger.LogError(e.Message);
            }
        }

        public static DirectoryInfo CreateFolder(DirectoryInfo dataFolder, string folderName)
        {
            // If the subdirectory already exists, CreateSubdirectory returns it rather than
            // failing.
            return dataFolder.CreateSubdirectory(folderName);
        }
    }
}
