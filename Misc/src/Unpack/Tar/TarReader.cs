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

        public TarReader(Stream tarredData)
        {
            _inStream = tarredData;
        }

        public async Task ReadToEnd(DirectoryInfo outFolder)
        {
            using (var reader = new System.Formats.Tar.TarReader(_inStream, true))
            {
                System.Formats.Tar.TarEntry entry;
                while ((entry = await reader.GetNextEntryAsync()) != null)
                {
                    var relativeName = entry.Name.TrimStart('.', '/');
                    if (relativeName.Length == 0)
                    {
                        continue;
                    }

                    var fullPath = Path.Combine(outFolder.FullName, relativeName);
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
