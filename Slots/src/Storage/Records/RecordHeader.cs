/*
 * Holds a record header whose fields marshal in declaration order, giving a fixed binary layout.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

namespace Storage.Records
{
    struct RecordHeader
    {
        #region Fields

        public ushort MajorVersion;
        public ushort MinorVersion;
        public uint Timestamp;
        /// <summary>
        /// Marshals inline as a fixed 32-character buffer, keeping the header size constant.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public string Label;
        public uint DataOffset;
        public ushort Flags;
        public ushort Reserved;
        public uint DataSize;
        #endregion
    }
}
