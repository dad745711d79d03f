using System;
using System.IO;
using System.Threading.Tasks;

namespace Misc.Unpack.Tar
{
    /// <summary>
    /// Extracts a tar stream into a folder, keeping the entries' relative paths. Like ArReader, a
    /// file name without an extension gets ".txt".
    /// </summary>
    public class TarReader
    {
        private readonly Stream _inStream;
        private readonly TarHeader _header = new TarHeader();

        public TarReader(Stream tarredData)
        {
            _inStream = tarredData;
        }

        public ITarHeader FileInfo
        {
            get { return _header; }
        }

        public async Task ReadToEnd(DirectoryInfo outFolder)
        {
            string basePath = Path.GetFullPath(outFolder.FullName).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
            using (var reader = new System.Formats.Tar.TarReader(_inStream, true))
            {
                System.Formats.Tar.TarEntry entry;
                while ((entry = await reader.GetNextEntryAsync()) != null)
                {
                    _header.UpdateFrom(entry);
                    var relativeName = entry.Name.TrimStart('.', '/');
                    if (relativeName.Length == 0)
                    {
                        continue;
                    }

                    var fullPath = Path.GetFullPath(Path.Combine(basePath, relativeName));
                    if (!fullPath.StartsWith(basePath, StringComparison.OrdinalIgnoreCase))
                    {
                        throw new Exception("Invalid entry name");
                    }

                    if (entry.EntryType == System.Formats.Tar.TarEntryType.Directory)
                    {
                        Directory.CreateDirectory(fullPath);
                        continue;
                    }
                    if (entry.DataStream == null)
                    {
                        continue;
                    }

                    if (Path.GetExtension(fullPath).Length == 0)
                    {
                        fullPath += ".txt";
                    }
                    Directory.CreateDirectory(Path.GetDirectoryName(fullPath));
                    using (Stream destination = new FileStream(fullPath, FileMode.Create, FileAccess.Write))
                    {
                        await entry.DataStream.CopyToAsync(destination);
                    }
                }
            }
        }
    }
}
