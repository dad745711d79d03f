using System.Formats.Tar;
using System.IO.Compression;
using System.Text;
using Misc;
using Misc.Unpack;
using Xunit;

namespace Evvezo.Tests.Misc
{
    public class PackagesTests
    {
        private static DirectoryInfo NewFolder()
        {
            return Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "evvezo-misc-" + Guid.NewGuid().ToString("N")));
        }

        private static byte[] TarGz(params (string Name, byte[] Data)[] files)
        {
            var output = new MemoryStream();
            using (var gzip = new GZipStream(output, CompressionLevel.Fastest, true))
            using (var tar = new TarWriter(gzip, TarEntryFormat.Ustar, true))
            {
                foreach (var file in files)
                {
                    tar.WriteEntry(new UstarTarEntry(TarEntryType.RegularFile, file.Name) { DataStream = new MemoryStream(file.Data) });
                }
            }
            return output.ToArray();
        }

        private static void WriteAr(string path, params (string Name, byte[] Data)[] members)
        {
            using (var ar = File.Create(path))
            {
                ar.Write(Encoding.ASCII.GetBytes("!<arch>\n"));
                foreach (var member in members)
                {
                    var header = string.Format("{0,-16}{1,-12}{2,-6}{3,-6}{4,-8}{5,-10}`\n", member.Name + "/", 0, 0, 0, 100644, member.Data.Length);
                    ar.Write(Encoding.ASCII.GetBytes(header));
                    ar.Write(member.Data);
                    if (member.Data.Length % 2 == 1)
                    {
                        ar.WriteByte((byte)'\n');
                    }
                }
            }
        }

        [Fact]
        public async Task DebPackageUnpacksThroughDecompressor()
        {
            var folder = NewFolder();
            var pdf = Encoding.ASCII.GetBytes("%PDF-1.4 book");
            // An odd-sized first member checks the ar padding byte.
            WriteAr(Path.Combine(folder.FullName, "book.deb"),
                    ("debian-binary", Encoding.ASCII.GetBytes("2.0")),
                    ("control.tar.gz", TarGz(("./control", Encoding.ASCII.GetBytes("Package: p1\n")))),
                    ("data.tar.gz", TarGz(("./var/data/books/p1.pdf", pdf),
                                          ("./var/data/books/indexes/segments_3", new byte[] { 1, 2, 3 }))));
            var output = folder.CreateSubdirectory("out");

            await new Decompressor(folder, "book.deb").DecompressDebTo(output);

            Assert.Equal(pdf, File.ReadAllBytes(Path.Combine(output.FullName, "var", "data", "books", "p1.pdf")));
            // Names without an extension get ".txt", the name the search-index copy looks for.
            Assert.True(File.Exists(Path.Combine(output.FullName, "var", "data", "books", "indexes", "segments_3.txt")));
            Assert.True(File.Exists(Path.Combine(output.FullName, "control.txt")));
        }

        [Fact]
        public void ArchiveUnzipsAZippedFolder()
        {
            var folder = NewFolder();
            File.WriteAllText(Path.Combine(folder.FullName, "file__0.db"), "db");
            File.WriteAllText(Path.Combine(folder.CreateSubdirectory("sub").FullName, "a.txt"), "a");
            var zipPath = Path.Combine(folder.FullName, "databases.db.gz");
            var archive = new Archive();

            archive.ZipFolder(folder.FullName, zipPath);
            var target = NewFolder();
            Assert.True(archive.UnzipToFolder(zipPath, target.FullName));

            Assert.Equal("db", File.ReadAllText(Path.Combine(target.FullName, "file__0.db")));
            Assert.Equal("a", File.ReadAllText(Path.Combine(target.FullName, "sub", "a.txt")));
            Assert.False(archive.UnzipToFolder(Path.Combine(folder.FullName, "sub", "a.txt"), target.FullName));
        }
    }
}
