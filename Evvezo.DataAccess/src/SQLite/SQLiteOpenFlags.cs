/*
 * Bit flags for opening a SQLite connection, combined with OR; for example, ReadWrite | Create
 * gives 6.
 */
using System;

namespace SQLite
{
    [Flags]
    public enum SQLiteOpenFlags
    {
        ReadOnly = 1, ReadWrite = 2, Create = 4,
        NoMutex = 0x8000, FullMutex = 0x10000,
        SharedCache = 0x20000, PrivateCache = 0x40000,
        /// <summary>
        /// The protection values share one bit field, since 0x300000 is 0x100000 | 0x200000.
        /// </summary>
        ProtectionComplete = 0x00100000,
        ProtectionCompleteUnlessOpen = 0x00200000,
        ProtectionCompleteUntilFirstUserAuthentication = 0x00300000,
        ProtectionNone = 0x00400000
    }
}
