// Stand-in for the native C++ PDF/DRM engine behind NativeReader: the PNG encoder it wrote page images
// with. Writes 8-bit RGBA PNG files (file format only: signature, IHDR, one zlib IDAT, IEND).
using System;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace NativeEngine
{
    internal static class PngWriter
    {
        private static readonly uint[] s_crcTable = CreateCrcTable();

        /// <summary>Writes a Bgra32 buffer (width * 4 bytes a row) as a PNG file.</summary>
        internal static void Write(string fileName, int width, int height, byte[] bgra)
        {
            byte[] raw = new byte[height * (width * 4 + 1)];
            for (int y = 0; y < height; y++)
            {
                int row = y * (width * 4 + 1);
                // Filter type 0 (none) starts each row.
                raw[row] = 0;
                for (int x = 0; x < width; x++)
                {
                    int s = (y * width + x) * 4;
                    int t = row + 1 + x * 4;
                    raw[t] = bgra[s + 2];
                    raw[t + 1] = bgra[s + 1];
                    raw[t + 2] = bgra[s];
                    raw[t + 3] = bgra[s + 3];
                }
            }
            MemoryStream compressed = new MemoryStream();
            using (ZLibStream zlib = new ZLibStream(compressed, CompressionLevel.Optimal, true))
            {
                zlib.Write(raw, 0, raw.Length);
            }
            byte[] header = new byte[13];
            WriteBigEndian(header, 0, (uint)width);
            WriteBigEndian(header, 4, (uint)height);
            header[8] = 8;  // bits per channel
            header[9] = 6;  // RGBA
            using (FileStream file = File.Create(fileName))
            {
                file.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
                WriteChunk(file, "IHDR", header);
                WriteChunk(file, "IDAT", compressed.ToArray());
                WriteChunk(file, "IEND", new byte[0]);
            }
        }

        private static void WriteChunk(Stream stream, string type, byte[] data)
        {
            byte[] chunk = new byte[data.Length + 12];
            WriteBigEndian(chunk, 0, (uint)data.Length);
            Encoding.ASCII.GetBytes(type, 0, 4, chunk, 4);
            Buffer.BlockCopy(data, 0, chunk, 8, data.Length);
            // The CRC covers the type and the data.
            uint crc = 0xFFFFFFFF;
            for (int i = 4; i < data.Length + 8; i++)
            {
                crc = s_crcTable[(crc ^ chunk[i]) & 0xFF] ^ (crc >> 8);
            }
            WriteBigEndian(chunk, data.Length + 8, crc ^ 0xFFFFFFFF);
            stream.Write(chunk, 0, chunk.Length);
        }

        private static void WriteBigEndian(byte[] buffer, int offset, uint value)
        {
            buffer[offset] = (byte)(value >> 24);
            buffer[offset + 1] = (byte)(value >> 16);
            buffer[offset + 2] = (byte)(value >> 8);
            buffer[offset + 3] = (byte)value;
        }

        private static uint[] CreateCrcTable()
        {
            uint[] table = new uint[256];
            for (uint n = 0; n < 256; n++)
            {
                uint c = n;
                for (int k = 0; k < 8; k++)
                {
                    c = (c & 1) != 0 ? 0xEDB88320 ^ (c >> 1) : c >> 1;
                }
                table[n] = c;
            }
            return table;
        }
    }
}
