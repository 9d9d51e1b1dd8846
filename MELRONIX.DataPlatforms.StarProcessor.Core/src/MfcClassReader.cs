/*
 * Decodes the class tags of an MFC-style archive from a StarBinaryReader and keeps a per-instance
 * table that numbers the classes seen so far. ReadClass widens each tag to 32 bits and returns
 * null for plain object tags. When the tag announces a new class, it reads the class record
 * through Load; otherwise it looks up an earlier class by index. ReadObject calls ReadClass and
 * then adds one more table slot for the class it got back. Indices come from the table's count, so
 * one reader must see an archive's tags in stream order.
 */
using System;
using System.Collections.Generic;

#pragma warning disable 1591

namespace MELRONIX.DataPlatforms.StarProcessor.Core
{
    public class MfcClassReader
    {
        private const uint BigClassTag = 0x80000000;
        private const ushort BigObjectTag = 0x7FFF;
        private const ushort ClassTag = 0x8000;
        private const ushort NewClassTag = 0xFFFF;
        private const uint VersionableSchema = 0x80000000;

        /// <summary>
        /// Slot 0 holds null so that real class indices start at 1; a tag that points at index 0 is
        /// rejected in ReadClass.
        /// </summary>
        private readonly Dictionary<uint, MfcClass> schemaMap;
        private uint pObTag;

        public MfcClassReader()
        {
            schemaMap = new Dictionary<uint, MfcClass> {{0, null}};
        }

        public MfcClass DeserializeClass(StarBinaryReader reader)
        {
            return ReadClass(reader);
        }

        public MfcClass Load(StarBinaryReader reader)
        {
            var cls = new MfcClass
            {
                Schema = reader.ReadUInt16()
            };

            var nameLength = reader.ReadUInt16();
            var className = reader.ReadChars(nameLength);
            cls.ClassName = new string(className);
            return cls;
        }

        public MfcClass ReadClass(StarBinaryReader reader)
        {
            var shortTag = reader.ReadUInt16();
            uint obTag;
            if (shortTag == BigObjectTag)
            {
                obTag = reader.ReadUInt32();
            }
            else
            {
                // Moves bit 15 of the short tag to bit 31: 0x8001 becomes 0x80000001, which names
                // class index 1. 0x0005 stays 5 and is treated as an object tag.
                obTag = (((uint)shortTag) & ClassTag) << 16 | ((uint)shortTag) & ~(uint)ClassTag;
            }

            if ((obTag & BigClassTag) == 0)
            {
                pObTag = obTag;
                return null;
            }

            MfcClass tClass = null;
            if (shortTag == NewClassTag)
            {
                tClass = Load(reader);

                if ((tClass.Schema & ~VersionableSchema) != tClass.Schema)
                {
                    if ((tClass.Schema & 0x80000000) == 0)
                    {
                        throw new Exception("AfxThrowArchiveException");
                    }

                    throw new NotImplementedException("MFC Schema not implemented");
                }
                // The first new class gets index 1, because the placeholder already fills slot 0.
                var size = (uint)schemaMap.Count;
                schemaMap.Add(size, tClass);
            }
            else
            {
                var uiClassTag = obTag & ~BigClassTag;
                if ((uiClassTag == 0) || (uiClassTag >= schemaMap.Count))
                {
                    throw new Exception("AfxThrowArchiveException");
                }

                tClass = schemaMap[uiClassTag];
            }

            // The instance stored in the table is changed in place, so each later lookup of the
            // same class overwrites these tags.
            tClass.Tag = shortTag;
            tClass.ObjectTag = obTag;
            pObTag = obTag;
            return tClass;
        }

        public MfcClass ReadObject(StarBinaryReader reader)
        {
            var tClass = ReadClass(reader);
            if (tClass == null)
            {
                return null;
            }

            schemaMap.Add((uint)schemaMap.Count, tClass);
            return tClass;
        }
    }

    public class MfcClass
    {
        public string ClassName { get; set; }
        public uint ObjectTag { get; set; }
        public ushort Schema { get; set; }
        public ushort Tag { get; set; }
    }
}
