/*
 * Extracts the entries of an ar-style archive from a seekable stream into a folder. MoveNext seeks
 * to the stored header offset, fills the shared header and moves that offset past the entry's
 * data. ReadToEnd then builds a target path from the header's name, and Read copies the entry from
 * the stream's current position. Read must therefore follow MoveNext. Extraction ends at two
 * all-zero header blocks or once the entry limit is used up.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace Misc.Unpack.Ar
{
    public class ArReader
    {
        /// <summary>
        /// Offset of the next header to read; the first 8 bytes of the stream are skipped and never
        /// read.
        /// </summary>
        private ulong headerStartPosition = 8;

        private const ulong BufferSize = 4096;

        // To check archive validity
        private int filesInArchive = 3;

        private readonly ArHeader header;

        private readonly Stream inStream;

        public ArReader(Stream tarredData)
        {
            inStream = tarredData;
            header = new ArHeader();
        }

        public IArHeader FileInfo
        {
            get
            {
                return header;
            }
        }

        /// <summary>
        /// Entries with an empty name are skipped and do not count toward filesInArchive, so at
        /// most three files are written. A name with no extension gets '.txt' added, so 'data'
        /// becomes 'data.txt', while 'a.tar.gz' is kept as it is.
        /// </summary>
        public async Task ReadToEnd(DirectoryInfo outFolder)
        {
            while (await MoveNext(false))
            {
                string fileName = FileInfo.FileName;
                if (fileName.Length == 0)
                {
                    continue;
                }

                if (Path.GetExtension(fileName).Length == 0)
                {
                    fileName = Path.Combine(outFolder.FullName, fileName + ".txt");
                }
                else
                {
                    fileName = Path.Combine(outFolder.FullName, fileName);
                }

                // The path is normalized before the containment check so that '..' segments in the
                // entry name are resolved first; a name that resolves outside outFolder throws.
                fileName = Path.GetFullPath(fileName);
                if (!IsInsideFolder(outFolder, fileName))
                {
                    throw new Exception("Invalid entry name");
                }
                
                using (Stream destination = new FileStream(fileName, FileMode.Create, FileAccess.ReadWrite))
                {
                    await Read(destination);
                }
                filesInArchive--;
            }
        }
        
        /// <summary>
        /// Copies the current entry in chunks of at most BufferSize bytes; a 10000-byte entry is
        /// read as 4096, 4096 and 1808. Disposing the BinaryWriter also closes dataDestanation.
        /// </summary>
        public async Task Read(Stream dataDestanation)
        {
            ulong dataLength = FileInfo.SizeInBytes;
            ulong leftToRead = dataLength;
            ulong toRead = leftToRead > BufferSize ? BufferSize : leftToRead;
            leftToRead -= toRead;

            byte[] buffer = new byte[toRead];

            int br = await inStream.ReadAsync(buffer, 0, (int)toRead);
            int i = br;

            using (BinaryWriter binWriter = new System.IO.BinaryWriter(dataDestanation))
            {
                // While we have not reached end of stream.
                while (i != -1)
                {
                    binWriter.Write(buffer);
                    if (leftToRead <= 0)
                    {
                        i = -1;
                        continue;
                    }

                    toRead = leftToRead > BufferSize ? BufferSize : leftToRead;
                    leftToRead -= toRead;

                    buffer = new byte[toRead];
                    br = await inStream.ReadAsync(buffer, 0, (int)toRead);
                    i = br;
                }
            }

            // Even balance, trim the padding byte.
            if (dataLength % 2 == 1)
            {
                // An entry of odd length is followed by one padding byte, which is consumed here
                // so the stream ends up past the entry.
                buffer = new byte[1];
                await inStream.ReadAsync(buffer, 0, 1);
            }
        }

        protected async Task<Tuple<int, byte[]>> Read()
        {
            ulong dataLength = FileInfo.SizeInBytes;
            byte[] data = new byte[dataLength];
            Stream innerStream = inStream;

            int br = await innerStream.ReadAsync(data, 0, (int)dataLength);

            // Even balance, trim the padding byte.
            if (dataLength % 2 == 1)
            {
                byte[] eof = new byte[1];
                await innerStream.ReadAsync(eof, 0, 1);
            }

            return new Tuple<int, byte[]>(br, data);
        }

        private static bool IsInsideFolder(DirectoryInfo folder, string fullPath)
        {
            // A trailing separator is added so that a sibling folder such as 'out2' does not pass
            // as being inside 'out'; the prefix test ignores case.
            string basePath = Path.GetFullPath(folder.FullName);
            if (!basePath.EndsWith(Path.DirectorySeparatorChar.ToString(), StringComparison.Ordinal))
            {
                basePath += Path.DirectorySeparatorChar;
            }

            return fullPath.StartsWith(basePath, StringComparison.OrdinalIgnoreCase);
        }

        public static bool IsEmpty(IEnumerable<byte> buffer)
        {
            // An empty sequence also counts as empty.
            return buffer.All(b => b == 0);
        }

        /// <summary>
        /// Returns false once the entry limit is reached, or at an end marker of two consecutive
        /// all-zero header blocks; a zero block followed by anything else throws.
        /// </summary>
        private async Task<bool> MoveNext(bool skipData)
        {
            if (filesInArchive <= 0)
            {
                return false;
            }

            byte[] buffer = header.GetBytes();

            // Seeking to an absolute offset makes the header position independent of how much of
            // the previous entry was read.
            inStream.Seek((long)headerStartPosition, SeekOrigin.Begin);

            int br = await inStream.ReadAsync(buffer, 0, (int)header.HeaderSize);
            int i = br;

            if ((ulong)i < header.HeaderSize)
            {
                throw new Exception("Can not read header");
            }

            if (IsEmpty(buffer))
            {
                br = await inStream.ReadAsync(buffer, 0, (int)header.HeaderSize);
                i = br;

                if (i == (long)header.HeaderSize && IsEmpty(buffer))
                {
                    return false;
                }
                
                throw new Exception("Broken archive");
            }

            // The header is refreshed from the bytes just read; a false result is reported as a
            // checksum failure.
            if (!header.UpdateHeaderFromBytes())
            {
                throw new Exception("Checksum check failed");
            }

            // Next header position, skip additional padding byte
            if ((header.SizeInBytes % 2) == 1)
            {
                // For example, from offset 8, an entry of 5 bytes moves the next header to 8 +
                // HeaderSize + 6.
                headerStartPosition += this.header.HeaderSize + this.header.SizeInBytes + 1;
            }
            else
            {
                headerStartPosition += this.header.HeaderSize + this.header.SizeInBytes;
            }

            return true;
        }
    }
}
