/*
 * Reads a parameter record: a 32-bit schema, an id object, then an options block whose layout is
 * picked by the caller's flags. Measurement and virtual parameters go to the injected meas and
 * virtual serialisers; plain ones use this class's own option and property readers. Option and
 * property blocks share one pattern. A 32-bit flag word comes first; if any bit of interest is
 * set, a size and a body follow, and the body must end exactly size bytes later or an exception is
 * thrown. Fields inside a body are read in fixed bit order, so reordering the reads misaligns
 * everything after them.
 */
using MELRONIX.DataPlatforms.StarProcessor.Core.Enumerations;
using MELRONIX.DataPlatforms.StarProcessor.Core.Models.Common;

namespace MELRONIX.DataPlatforms.StarProcessor.Core.Serialisers.Common
{
    internal class ParamSerialiser : IParamSerialiser
    {
        /// <summary>
        /// Option bits 1 and 2 and property bits 4 to 512 are tested against separate flag words,
        /// read by DeserializeOptions and DeserializeProperties.
        /// </summary>
        private const uint ParamOptOriginalMaster = 1;
        private const uint ParamOptProperties = 2;
        private const uint ParamRoBitMask = 64;
        private const uint ParamRoByteOrder = 32;
        private const uint ParamRoComment = 8;
        private const uint ParamRoConv = 128;
        private const uint ParamRoDataType = 16;
        private const uint ParamRoFormatOver = 512;
        private const uint ParamRoName = 4;
        private const uint ParamRoPhysLimits = 256;
        private const uint ParamSchema5 = 275;
        private const uint ParamSchema6 = 276;

        private readonly IIdObjectSerialiser idObjectSerialiser;
        private readonly IVirtualParamSerialiser virtualParamSerialiser;
        private readonly IMeasParamSerialiser measParamSerialiser;

        public ParamSerialiser(IIdObjectSerialiser idObjectSerialiser
            , IVirtualParamSerialiser virtualParamSerialiser, IMeasParamSerialiser measParamSerialiser)
        {
            this.idObjectSerialiser = idObjectSerialiser;
            this.virtualParamSerialiser = virtualParamSerialiser;
            this.measParamSerialiser = measParamSerialiser;
        }

        public MeasParam Deserialise(StarBinaryReader reader, MfcClassReader mfcClassReader, bool isMeasParam, bool isVirtParam)
        {
            var param = new MeasParam();
            // Only schema 276 is read; 275 and every other value throw NotSupportedException.
            var ushClassSchema = reader.ReadUInt32();
            switch (ushClassSchema)
            {
                case ParamSchema5:
                    throw new NotSupportedException($"Handling of type {nameof(MeasParam)} schema {ushClassSchema} is not supported.");
                case ParamSchema6:
                    // The id object precedes the options in the stream. It is attached after the
                    // options reader returns, because that reader builds a new MeasParam.
                    var idObject = idObjectSerialiser.Deserialise(reader);
                    // If both flags are true, isMeasParam wins. The plain path does not set Type
                    // here.
                    if (isMeasParam)
                    {
                        param = measParamSerialiser.DeserializeOptions(reader);
                        param.Type = ParamType.EcuMeasurement;

                    }
                    else if (isVirtParam)
                    {
                        param = virtualParamSerialiser.DeserialiseOptions(reader, mfcClassReader);
                        param.Type = ParamType.Virtual;
                    }
                    else
                    {
                        param = DeserializeOptions(reader);
                    }
                    param.Schema = ushClassSchema;
                    param.IdObject = idObject;
                    break;
                default:
                    throw new NotSupportedException($"Handling of type {nameof(MeasParam)} schema {ushClassSchema} is not supported.");
            }
            return param;
        }

        public MeasParam DeserializeOptions(StarBinaryReader reader)
        {
            MeasParam param = new MeasParam();
            // The mask is 3, so only the original-master and properties bits decide whether a body
            // follows. For example, a flag word of 65539 reads a body for bits 3 and still stores
            // 65539 in OptionsFlags.
            uint mask = ParamOptOriginalMaster | ParamOptProperties;
            uint optionFlag = reader.ReadUInt32();
            uint flag_byte = optionFlag & mask;
            if (flag_byte > 0)
            {
                // If the size is zero, no body is read and the fresh MeasParam only receives the
                // flags.
                uint optionSize = reader.ReadOptionsSize();
                if (optionSize > 0)
                {
                    long optionEndPosition = reader.Position + optionSize;
                    param = this.DeserialiseOption(reader, flag_byte);
                    if (reader.Position != optionEndPosition)
                    {
                        throw new Exception("Not all Options read!");
                    }
                }
            }
            // This overwrites the masked value stored by DeserialiseOption with the full flag
            // word, so bits outside the mask stay visible to callers.
            param.OptionsFlags = optionFlag;
            return param;
        }

        public Param DeserializeProperties(StarBinaryReader reader)
        {
            // The mask is 1020, covering every property bit from 4 to 512. The result is a plain
            // Param rather than a MeasParam.
            uint mask = ParamRoName | ParamRoComment | ParamRoDataType | ParamRoByteOrder | ParamRoBitMask | ParamRoConv | ParamRoPhysLimits | ParamRoFormatOver;
            uint optionFlags = reader.ReadUInt32();
            var param = new Param();
            uint flag_byte = optionFlags & mask;
            if (flag_byte > 0)
            {
                uint optionSize = reader.ReadOptionsSize(); if (optionSize > 0)
                {
                    long optionEndPosition = reader.Position + optionSize;
                    param = this.DeserialiseProperty(reader, flag_byte);
                    if (reader.Position != optionEndPosition)
                    {
                        throw new Exception("Not all Options read!");
                    }
                }
            }
            param.OptionsFlags = optionFlags;
            return param;
        }

        /// <summary>
        /// When the properties bit is set, the MeasParam from measParamSerialiser replaces the one
        /// holding ReadOnlyFlags, so that value is carried over onto the replacement.
        /// </summary>
        private MeasParam DeserialiseOption(StarBinaryReader reader, uint dwOptionFlag)
        {
            var param = new MeasParam();
            if ((dwOptionFlag & ParamOptOriginalMaster) == ParamOptOriginalMaster)
            {
                // This is read before the properties body, matching the order in the stream.
                param.ReadOnlyFlags = reader.ReadUInt32();
            }
            if ((dwOptionFlag & ParamOptProperties) == ParamOptProperties)
            {
                var readOnlyFlags = param.ReadOnlyFlags;
                param = measParamSerialiser.DeserializeProperties(reader);
                if ((dwOptionFlag & ParamOptOriginalMaster) == ParamOptOriginalMaster)
                {
                    param.ReadOnlyFlags = readOnlyFlags;
                }
            }
            param.OptionsFlags = dwOptionFlag;
            return param;
        }

        private Param DeserialiseProperty(StarBinaryReader reader, uint optionsFlags)
        {
            var param = new Param();
            if ((optionsFlags & ParamRoName) == ParamRoName)
            {
                param.Name = reader.ReadCString();
            }
            if ((optionsFlags & ParamRoComment) == ParamRoComment)
            {
                param.Comment = reader.ReadCString();
            }
            if ((optionsFlags & ParamRoDataType) == ParamRoDataType)
            {
                param.DataType = (DataType)reader.ReadByte();
            }
            if ((optionsFlags & ParamRoByteOrder) == ParamRoByteOrder)
            {
                param.ByteOrder = (ByteOrder)reader.ReadByte();
            }
            // When the bit-mask bit is clear, a default is derived from the data type just read,
            // or from its default value when the data-type bit was also clear.
            param.BitMask = (optionsFlags & ParamRoBitMask) == ParamRoBitMask ? reader.ReadUInt32() : GetDefaultBitMask(param.DataType);
            if ((optionsFlags & ParamRoConv) == ParamRoConv)
            {
                param.ConvHolder = idObjectSerialiser.Deserialise(reader);
            }
            if ((optionsFlags & ParamRoPhysLimits) == ParamRoPhysLimits)
            {
                param.LowerPhysLimit = reader.ReadDouble();
                param.UpperPhysLimit = reader.ReadDouble();
            }
            if ((optionsFlags & ParamRoFormatOver) == ParamRoFormatOver)
            {
                param.FormatOverride = reader.ReadCString();
            }
            return param;
        }

        /// <summary>
        /// Data type values 0 and 1 give 255, 2 and 3 give 65535, and anything else gives
        /// 4294967295. For example, a data type byte of 2 with no bit-mask bit yields 65535.
        /// </summary>
        private static ulong GetDefaultBitMask(DataType ctParamMeDataType)
        {
            var dataTypeValue = (int)ctParamMeDataType;
            return (dataTypeValue == 0 || dataTypeValue == 1) ? 255u : (((dataTypeValue == 2 || dataTypeValue == 3) ? 65535u : 4294967295u));
        }


    }
}
