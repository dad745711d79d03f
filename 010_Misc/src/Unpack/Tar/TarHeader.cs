using System;

namespace Misc.Unpack.Tar
{
    /// <summary>
    /// Fields of the tar entry TarReader is at.
    /// </summary>
    public class TarHeader : ITarHeader
    {
        public string FileName { get; set; }
        public int Mode { get; set; }
        public int UserId { get; set; }
        public string UserName { get; set; }
        public int GroupId { get; set; }
        public string GroupName { get; set; }
        public long SizeInBytes { get; set; }
        public DateTime LastModification { get; set; }

        public int HeaderSize
        {
            get { return 512; }
        }

        internal void UpdateFrom(System.Formats.Tar.TarEntry entry)
        {
            FileName = entry.Name;
            Mode = (int)entry.Mode;
            UserId = entry.Uid;
            GroupId = entry.Gid;
            var posix = entry as System.Formats.Tar.PosixTarEntry;
            UserName = posix != null ? posix.UserName : string.Empty;
            GroupName = posix != null ? posix.GroupName : string.Empty;
            SizeInBytes = entry.Length;
            LastModification = entry.ModificationTime.UtcDateTime;
        }
    }
}
