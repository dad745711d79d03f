/*
 * Declares the settable fields of one ar archive member header: name, timestamp, owner, group,
 * mode, unsigned size and a magic value.
 */
using System;

namespace Misc.Unpack.Ar
{
    public interface IArHeader
    {
        string FileName { get; set; }
        DateTime LastModification { get; set; }
        int OwnerId { get; set; }
        int GroupId { get; set; }
        int Mode { get; set; }
        ulong SizeInBytes { get; set; }
        int FileMagic { get; set; }
    }
}
