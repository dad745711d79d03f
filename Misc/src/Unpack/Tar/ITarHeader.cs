/*
 * Declares the settable fields of one tar entry header, giving owner and group both as numbers and
 * as names; only HeaderSize is read-only.
 */
using System;

namespace Misc.Unpack.Tar
{
    public interface ITarHeader
    {
        string FileName { get; set; }
        int Mode { get; set; }
        int UserId { get; set; }
        string UserName { get; set; }
        int GroupId { get; set; }
        string GroupName { get; set; }
        long SizeInBytes { get; set; }
        DateTime LastModification { get; set; }
        int HeaderSize { get; }
    }
}
