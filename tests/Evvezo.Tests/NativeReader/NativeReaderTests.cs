using System.IO.Compression;
using System.Text;
using NativeReader;
using Xunit;

namespace Evvezo.Tests.NativeReader
{
    public class NativeReaderTests
    {
        [Fact]
        public void AnImportedPdfGivesItsPageCountAndAPngOfPageOne()
        {
            var pdf = WritePdf("Introduction", "Mitochondria are organelles");
            var png = Path.ChangeExtension(pdf, ".png");
            using (var book = new Book(pdf))
            {
                Assert.Equal(2, book.getPageCount());
                Assert.Equal(200, book.getNaturalPageDims().width);
                book.dumpToPngFile(1, 100, 150, png);
            }

            var file = File.ReadAllBytes(png);
            Assert.Equal(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, file.Take(8));
            Assert.Equal(100, BigEndian(file, 16));
            Assert.Equal(150, BigEndian(file, 20));
            var rows = new MemoryStream();
            using (var zlib = new ZLibStream(new MemoryStream(file, 41, BigEndian(file, 33)), CompressionMode.Decompress))
            {
                zlib.CopyTo(rows);
            }
            // Each row is a filter byte and 100 RGBA pixels; the page's text leaves dark pixels on white.
            Assert.Equal(150 * 401, rows.Length);
            Assert.Contains(rows.ToArray().Where((b, i) => i % 401 != 0), b => b < 100);
        }

        private static int BigEndian(byte[] bytes, int offset)
        {
            return (bytes[offset] << 24) | (bytes[offset + 1] << 16) | (bytes[offset + 2] << 8) | bytes[offset + 3];
        }

        /// <summary>
        /// Writes a PDF of 200 x 300 point pages, one line of Helvetica text on each.
        /// </summary>
        internal static string WritePdf(params string[] pageTexts)
        {
            var objects = new List<string>
            {
                "<< /Type /Catalog /Pages 2 0 R >>",
                "<< /Type /Pages /Kids [" + string.Concat(pageTexts.Select((t, i) => (4 + 2 * i) + " 0 R ")) + "] /Count " + pageTexts.Length + " >>",
                "<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica >>"
            };
            for (int i = 0; i < pageTexts.Length; i++)
            {
                var content = "BT /F1 24 Tf 20 150 Td (" + pageTexts[i] + ") Tj ET";
                objects.Add("<< /Type /Page /Parent 2 0 R /MediaBox [0 0 200 300] /Resources << /Font << /F1 3 0 R >> >> /Contents " + (5 + 2 * i) + " 0 R >>");
                objects.Add("<< /Length " + content.Length + " >>\nstream\n" + content + "\nendstream");
            }
            var pdf = new StringBuilder("%PDF-1.4\n");
            var offsets = new List<int>();
            for (int i = 0; i < objects.Count; i++)
            {
                offsets.Add(pdf.Length);
                pdf.Append(i + 1).Append(" 0 obj\n").Append(objects[i]).Append("\nendobj\n");
            }
            var xref = pdf.Length;
            pdf.Append("xref\n0 ").Append(objects.Count + 1).Append("\n0000000000 65535 f \n");
            offsets.ForEach(o => pdf.Append(o.ToString("D10")).Append(" 00000 n \n"));
            pdf.Append("trailer\n<< /Size ").Append(objects.Count + 1).Append(" /Root 1 0 R >>\nstartxref\n").Append(xref).Append("\n%%EOF\n");

            var path = Path.Combine(Path.GetTempPath(), "evvezo-nativereader-" + Guid.NewGuid().ToString("N") + ".pdf");
            File.WriteAllBytes(path, Encoding.ASCII.GetBytes(pdf.ToString()));
            return path;
        }
    }
}
