/*
 * Extends BinaryReader with decoders for MFC-style data: escalating length prefixes, CStrings in
 * single-byte or UTF-16 form, 32-bit booleans, DWORDs split into words, and OLE dates with a
 * status. Each method that allocates from a length read out of the stream first passes that length
 * to EnsureAvailable. On seekable streams, EnsureAvailable throws EndOfStreamException when the
 * remaining bytes cannot hold that many elements. ReadCString relies on a sentinel from
 * ReadCStringLength to switch to wide characters.
 */
using System;
using System.IO;
using System.Text;
using MELRONIX.DataPlatforms.StarProcessor.Core.Utils;

namespace MELRONIX.DataPlatforms.StarProcessor.Core
{
    public class StarBinaryReader : BinaryReader
    {
        private readonly byte[] stringByteBuffer = new byte[8196];
        private long streamLength;

        public StarBinaryReader(Stream baseStream) : base(baseStream)
        {
        }

        public long Position
        {
            get => BaseStream.Position;
            set => BaseStream.Position = value;
        }

        public long Length
        {
            get
            {
                // Zero also means "not yet cached", so an empty stream is queried on every call,
                // while a stream that grows later keeps its first nonzero length.
                if (streamLength == 0)
                {
                    streamLength = BaseStream.Length;
                }

                return streamLength;
            }
        }

        public string DeserializeCid()
        {
            var len = (int)ReadUInt32();
            // The 32-bit count is checked at one byte per char, the fewest a char can take.
            EnsureAvailable((uint)len, 1);
            var chrs = ReadChars(len);
            return new string(chrs);
        }

        private enum OleStatus
        {
            Valid = 0,
            Invalid,
            Null
        }

        public ulong ReadArrayCount()
        {
            var u32 = ReadUInt16();
            // Each all-ones prefix escalates to a wider one. Bytes FF FF 10 00 00 00 give 16, and
            // FF FF followed by FF FF FF FF leads to a 64-bit count.
            if (u32 != 0xFFFF)
            {
                return u32;
            }

            var u32Size = ReadUInt32();
            if (u32Size != 0xFFFFFFFF)
            {
                return u32Size;
            }

            return ReadUInt64();
        }

        public bool ReadBool()
        {
            var value = ReadInt32();
            return value != 0;
        }

        public bool[] ReadBoolArray(ulong size)
        {
            EnsureAvailable(size, sizeof(int));
            var values = new bool[size];
            for (ulong i = 0; i < size; i++)
            {
                values[i] = ReadBool();
            }

            return values;
        }

        public DateTime ReadCDateTime()
        {
            // The status and the double are both consumed, 12 bytes in all. An Invalid or Null
            // status replaces the date with OLE date 0, but an out-of-range double makes
            // FromOADate throw whatever the status.
            var iStatus = (OleStatus)ReadUInt32();
            var date = DateTime.FromOADate(ReadDouble());
            if (iStatus == OleStatus.Invalid || iStatus == OleStatus.Null)
            {
                date = DateTime.FromOADate(0);
            }

            return date;
        }

        public uint ReadCount()
        {
            var len = ReadUInt16();
            if (len != 0xFFFF)
            {
                return len;
            }

            var lengthU32 = ReadUInt32();
            if (lengthU32 != 0xFFFFFFFF)
            {
                return lengthU32;
            }

            // Uses the same prefix scheme as ReadArrayCount, but refuses the 64-bit form with an
            // exception instead of reading it.
            throw new Exception("Not Implemented");
        }

        public string ReadCString()
        {
            bool isWideStr = false;
            uint tChRead = ReadCStringLength();
            if (tChRead == 0xFFFFFFFF)
            {
                isWideStr = true;
                // The wide marker is followed by a second length prefix; if that prefix is the
                // marker again, an empty string is returned.
                tChRead = ReadCStringLength();
                if (tChRead == 0xFFFFFFFF)
                {
                    return string.Empty;
                }
            }

            if (tChRead == 0)
            {
                return string.Empty;
            }

            EnsureAvailable(tChRead, isWideStr ? 2 : 1);

            // Narrow strings go through ReadChars, so their count is in characters of the reader's
            // encoding. Wide strings take exactly two bytes per character as UTF-16LE: FF FE FF 02
            // followed by 4 bytes gives 2 characters.
            if (!isWideStr)
            {
                var strChars = ReadChars((int)tChRead);
                return new string(strChars);
            }

            var bytes = ReadBytes((int)tChRead * 2);
            return Encoding.Unicode.GetString(bytes, 0, (int)tChRead * 2);
        }

        public string[] ReadCStringArray(ulong size)
        {
            EnsureAvailable(size, 1);
            var values = new string[size];
            for (ulong i = 0; i < size; i++)
            {
                values[i] = ReadCString();
            }

            return values;
        }

        public uint ReadDWord()
        {
            var lowPart = ReadUInt16();
            var highPart = ReadUInt16();
            // The low word comes first: bytes 34 12 78 56 give 0x56781234.
            return lowPart + ((uint)highPart << 16);
        }

        public uint ReadOptionsSize()
        {
            uint size;
            var tsize = ReadUInt16();
            // There is only one escape level here: 0xFFFF switches to a 32-bit size, with no
            // further marker.
            if (tsize < 0xFFFF)
            {
                size = tsize;
            }
            else
            {
                size = ReadUInt32();
            }

            return size;
        }

        public string ReadStringFromArray(int length)
        {
            // Always consumes length chars of a fixed-width field and keeps the part before the
            // first NUL. For example, length 4 over A B \0 C returns "AB".
            var chrs = ReadChars(length);
            var index = chrs.Length;
            for (var i = 0; i < length; i++)
            {
                if (chrs[i] == 0)
                {
                    index = i;
                    break;
                }
            }

            return new string(chrs, 0, index);
        }

        public ushort[] ReadUInt16Array(ulong size)
        {
            EnsureAvailable(size, sizeof(ushort));
            var values = new ushort[size];
            for (ulong i = 0; i < size; i++)
            {
                values[i] = ReadUInt16();
            }

            return values;
        }

        private void EnsureAvailable(ulong count, int elementSize)
        {
            if (!BaseStream.CanSeek)
            {
                return;
            }

            // Dividing the remaining bytes by the element size avoids multiplying the count, which
            // could overflow. With 10 bytes left and 4-byte elements, a count of 3 throws.
            var remaining = Math.Max(0L, BaseStream.Length - BaseStream.Position);
            if (count > (ulong)remaining / (ulong)elementSize)
            {
                throw new EndOfStreamException();
            }
        }

        private uint ReadCStringLength()
        {
            // A first byte below 0xFF is the length itself; otherwise a 16-bit value follows. FF
            // FE FF yields the wide marker 0xFFFFFFFF, and FF FF FF is followed by a 32-bit
            // length.
            var b = ReadByte();
            if (b < 0xFF)
            {
                return b;
            }

            var u16 = ReadUInt16();
            switch (u16)
            {
                case 0xFFFE:
                    return 0xFFFFFFFF;
                case 0xFFFF:
                    return ReadUInt32();
                default:
                    return u16;
            }
        }
    }
}
