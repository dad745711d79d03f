using System;
using System.Globalization;
using System.Text;

namespace Misc.Unpack.Ar
{
    /// <summary>
    /// One 60-byte ar member header: name[16] mtime[12] uid[6] gid[6] mode[8, octal] size[10]
    /// fmag[2] = "`\n". ArReader reads the raw bytes into GetBytes() and then calls
    /// UpdateHeaderFromBytes.
    /// </summary>
    public class ArHeader : IArHeader
    {
        private const int FileMagicValue = ('`' << 8) | '\n';
        private readonly byte[] _buffer = new byte[60];

        public string FileName { get; set; }
        public DateTime LastModification { get; set; }
        public int OwnerId { get; set; }
        public int GroupId { get; set; }
        public int Mode { get; set; }
        public ulong SizeInBytes { get; set; }
        public int FileMagic { get; set; }

        public ulong HeaderSize
        {
            get { return (ulong)_buffer.Length; }
        }

        public byte[] GetBytes()
        {
            return _buffer;
        }

        /// <summary>
        /// Parses the buffer; false when the header does not end in "`\n" or a number is bad.
        /// </summary>
        public bool UpdateHeaderFromBytes()
        {
            FileMagic = (_buffer[58] << 8) | _buffer[59];
            if (FileMagic != FileMagicValue)
            {
                return false;
            }

            long mtime;
            int uid, gid;
            ulong size;
            if (!long.TryParse(Field(16, 12), NumberStyles.Integer, CultureInfo.InvariantCulture, out mtime)
                || !ulong.TryParse(Field(48, 10), NumberStyles.Integer, CultureInfo.InvariantCulture, out size))
            {
                return false;
            }
            int.TryParse(Field(28, 6), NumberStyles.Integer, CultureInfo.InvariantCulture, out uid);
            int.TryParse(Field(34, 6), NumberStyles.Integer, CultureInfo.InvariantCulture, out gid);
            var mode = Field(40, 8);

            FileName = Field(0, 16).TrimEnd('/');
            LastModification = DateTimeOffset.FromUnixTimeSeconds(mtime).UtcDateTime;
            OwnerId = uid;
            GroupId = gid;
            Mode = mode.Length > 0 ? Convert.ToInt32(mode, 8) : 0;
            SizeInBytes = size;
            return true;
        }

        private string Field(int offset, int length)
        {
            return Encoding.ASCII.GetString(_buffer, offset, length).Trim();
        }
    }
}
