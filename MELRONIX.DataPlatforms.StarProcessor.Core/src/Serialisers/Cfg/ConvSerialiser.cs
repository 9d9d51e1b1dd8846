/*
 * Reads conversion definitions from a binary stream: rational (six coefficients), table
 * (input/output pairs), text (key/string pairs) and free conversions with two value functions.
 * Each kind is read as a chain of layers: a class header with a kind-specific schema, a numeric
 * layer with schema 273 (skipped for text), and a base layer with schema 274. The base layer then
 * reads one ushort options word, and the specialised layer reuses that same word to test its own
 * bits. Every layer whose bit is set reads its own length-prefixed block and must stop exactly at
 * that block's end. The nested readers are built once and shared.
 */
using MELRONIX.DataPlatforms.StarProcessor.Core.Enumerations;
using MELRONIX.DataPlatforms.StarProcessor.Core.Models;
using MELRONIX.DataPlatforms.StarProcessor.Core.Models.Cfg;
using MELRONIX.DataPlatforms.StarProcessor.Core.Models.Common;
using MELRONIX.DataPlatforms.StarProcessor.Core.Serialisers.Common;
using System;
using System.Collections.Generic;

namespace MELRONIX.DataPlatforms.StarProcessor.Core.Serialisers.Cfg;

internal class ConvSerialiser : IConvSerialiser
{
    private readonly CTConv convSerialiser;
    private readonly CTFreeConv freeConvSerialiser;
    private readonly CTRationalConv rationalConvSerialiser;
    private readonly CTTableConv tableConvSerialiser;
    private readonly CTTextConv textConvSerialiser;

    /// <summary>
    /// Builds the readers bottom-up. The base reader gets a reference to this outer object so that
    /// its Deserialise can reach the rational, table and text readers, which are assigned only
    /// after it. That works because those fields are read at call time, not in the CTConv
    /// constructor. One numeric-layer instance is shared by the rational, table and free readers.
    /// </summary>
    public ConvSerialiser(
        IIdObjectSerialiser idObjectSerialiser,
        IValueFuncSerialiser valueFuncSerialiser
    )
    {
        convSerialiser = new CTConv(this, idObjectSerialiser);
        var numericConv = new CTNumericConv(convSerialiser);
        rationalConvSerialiser = new CTRationalConv(numericConv);
        tableConvSerialiser = new CTTableConv(numericConv);
        freeConvSerialiser = new CTFreeConv(numericConv, valueFuncSerialiser);
        textConvSerialiser = new CTTextConv(convSerialiser);
    }

    /// <summary>
    /// Reads only the base options block; no schema words come before it.
    /// </summary>
    public Conv DeserialiseConv(StarBinaryReader reader)
    {
        return convSerialiser.DeserialiseOptions(reader);
    }

    public FreeConv DeserialiseFreeConv(StarBinaryReader reader, MfcClassReader mfcClassReader)
    {
        return freeConvSerialiser.Deserialise(reader, mfcClassReader);
    }

    public RationalConv DeserialiseRationalConv(StarBinaryReader reader, MfcClassReader mfcClassReader)
    {
        return rationalConvSerialiser.Deserialise(reader, mfcClassReader);
    }

    public TableConv DeserialiseTableConv(StarBinaryReader reader, MfcClassReader mfcClassReader)
    {
        // The table path returns a Conv whose TableConv property holds the result, and only that
        // part is handed back.
        return tableConvSerialiser.Deserialise(reader, mfcClassReader).TableConv;
    }

    /// <summary>
    /// Returns a plain Conv, whose TextConversions list carries the key/string pairs.
    /// </summary>
    public Conv DeserialiseTextConv(StarBinaryReader reader, MfcClassReader mfcClassReader)
    {
        return textConvSerialiser.Deserialise(reader, mfcClassReader);
    }

    /// <summary>
    /// Base layer: checks the uint32 schema 274 and reads the options word shared by every
    /// conversion kind. When bit 1 is set, it also reads the identifier, comment, format, units and
    /// default value.
    /// </summary>
    private class CTConv
    {
        private const uint ConvOption1 = 1;
        private const ushort ConvSchema4 = 274;
        private readonly ConvSerialiser convSerialiser;
        private readonly IIdObjectSerialiser idObjectSerialiser;

        public CTConv(ConvSerialiser convSerialiser, IIdObjectSerialiser idObjectSerialiser)
        {
            this.convSerialiser = convSerialiser;
            this.idObjectSerialiser = idObjectSerialiser;
        }

        /// <summary>
        /// Called after the numeric layer, if any, has consumed its own schema word. For rational
        /// and table, the specialised result is attached to the Conv that holds the schema read
        /// here. For text and every other kind, including free, the returned Conv replaces it, so
        /// the Schema read here is not carried over.
        /// </summary>
        internal Conv Deserialise(StarBinaryReader reader, ConversionType conversionType)
        {
            var conv = new Conv { Schema = reader.ReadUInt32() };
            if (conv.Schema == ConvSchema4)
            {
                switch (conversionType)
                {
                    case ConversionType.Rational:
                        conv.RationalConv = convSerialiser.rationalConvSerialiser.DeserialiseOptions(reader);
                        break;
                    case ConversionType.Table:
                        conv.TableConv = convSerialiser.tableConvSerialiser.DeserialiseOptions(reader);
                        break;
                    case ConversionType.Text:
                        conv = convSerialiser.textConvSerialiser.DeserialiseOptions(reader);
                        break;
                    default:
                        conv = DeserialiseOptions(reader);
                        break;
                }
            }
            else
            {
                throw new NotSupportedException(
                    $"Handling of type {nameof(Conv)} schema {conv.Schema} is not supported."
                );
            }

            return conv;
        }

        /// <summary>
        /// Reads the ushort options word, then reads the size-bounded block only when bit 1 is set
        /// and the size is non-zero. With bit 1 clear or a zero size, nothing more is consumed and
        /// a blank Conv carrying just OptionsFlags comes back. The caller still sees every bit, so
        /// it can test its own.
        /// </summary>
        internal Conv DeserialiseOptions(StarBinaryReader reader)
        {
            var conv = new Conv();
            const uint OPT_CONV_OPTION_1 = ConvOption1;
            var wOptionsFlags = reader.ReadUInt16();
            if ((wOptionsFlags & OPT_CONV_OPTION_1) == ConvOption1)
            {
                var optionSize = reader.ReadOptionsSize();
                if (optionSize > 0)
                {
                    // Records where the block must end, so that reading too few or too many bytes
                    // is caught. For example, a size of 40 starting at position 100 requires
                    // position 140 afterwards.
                    var endOfOptions = reader.Position + optionSize;
                    conv = DeserializeOption(reader, OPT_CONV_OPTION_1);
                    if (reader.Position != endOfOptions)
                    {
                        throw new Exception("Not all Options read!");
                    }
                }
            }

            // Set after the option read because DeserializeOption returns a fresh Conv; the
            // specialised layers test bits 2, 4 and 8 of this value.
            conv.OptionsFlags = wOptionsFlags;
            return conv;
        }

        internal Conv DeserializeOption(StarBinaryReader reader, uint dwOptionFlag)
        {
            var conv = new Conv();
            if (dwOptionFlag == ConvOption1)
            {
                // Identifier is copied up from the id object so callers can match conversions by
                // name. The four strings that follow are read in this fixed order.
                conv.IdObject = idObjectSerialiser.Deserialise(reader);
                conv.Identifier = conv.IdObject.Identifier;
                conv.Comment = reader.ReadCString();
                conv.Format = reader.ReadCString();
                conv.Units = reader.ReadCString();
                conv.DefaultValue = reader.ReadCString();
            }

            return conv;
        }
    }

    /// <summary>
    /// Text layer: after the base options, bit 2 of the same options word enables a block holding a
    /// count and key/string pairs.
    /// </summary>
    private class CTTextConv
    {
        private const uint TextconvOption1 = 2;
        private const ushort TextconvSchema5 = 275;
        private readonly CTConv convSerialiser;

        public CTTextConv(CTConv convSerialiser)
        {
            this.convSerialiser = convSerialiser;
        }

        /// <summary>
        /// Expects class-header schema 275, then goes straight to the base layer with no numeric
        /// schema word. ConversionType.Text there routes back into DeserialiseOptions here.
        /// </summary>
        internal Conv Deserialise(StarBinaryReader reader, MfcClassReader mfcClassReader)
        {
            var conv = new Conv();
            var classHeader = mfcClassReader.DeserializeClass(reader);
            if (classHeader.Schema == TextconvSchema5)
            {
                conv = convSerialiser.Deserialise(reader, ConversionType.Text);
            }
            else
            {
                throw new NotSupportedException(
                    $"Handling of type {nameof(Conv)} schema {conv.Schema} is not supported."
                );
            }

            return conv;
        }

        internal List<SerializableKeyValuePair<ulong, string>> DeserialiseOption(StarBinaryReader reader, uint dwOptionFlag)
        {
            var conversions = new List<SerializableKeyValuePair<ulong, string>>();
            if (dwOptionFlag == TextconvOption1)
            {
                conversions = ReadConversions(reader);
            }

            return conversions;
        }

        /// <summary>
        /// Reads the base options first so that the shared word is known; bit 2 then gates the text
        /// block. For example, options word 3 reads the base block and then the text block.
        /// </summary>
        internal Conv DeserialiseOptions(StarBinaryReader reader)
        {
            var conv = convSerialiser.DeserialiseOptions(reader);

            if ((conv.OptionsFlags & TextconvOption1) == TextconvOption1)
            {
                var optionSize = reader.ReadOptionsSize();
                if (optionSize > 0)
                {
                    var endOfOptions = reader.Position + optionSize;
                    conv.TextConversions = ReadConversions(reader);
                    if (reader.Position != endOfOptions)
                    {
                        throw new Exception("Not all Options read!");
                    }
                }
            }

            return conv;
        }

        /// <summary>
        /// Layout is a uint32 count followed by that many pairs of a uint64 key and a string. A
        /// count of 0 gives an empty list, and duplicate keys are kept in the order read.
        /// </summary>
        internal List<SerializableKeyValuePair<ulong, string>> ReadConversions(StarBinaryReader reader)
        {
            var dwCount = reader.ReadUInt32();
            var conversions = new List<SerializableKeyValuePair<ulong, string>>();
            for (var i = 0; i < dwCount; i++)
            {
                var key = reader.ReadUInt64();
                var value = reader.ReadCString();
                conversions.Add(new SerializableKeyValuePair<ulong, string>(key, value));
            }

            return conversions;
        }
    }

    /// <summary>
    /// Table layer: uses bits 2, 4 and 8 of the shared options word. Bit 8 carries input/output
    /// double pairs, and bit 4 marks the table as interpolated.
    /// </summary>
    private class CTTableConv
    {
        private const ushort TableconvOption1 = 2;
        private const ushort TableconvOptionDoubleType = 8;
        private const ushort TableconvOptionInterpolated = 4;
        private const ushort TableconvSchema3 = 273;
        private readonly CTNumericConv numericConvSerialiser;

        public CTTableConv(CTNumericConv numericConvSerialiser)
        {
            this.numericConvSerialiser = numericConvSerialiser;
        }

        /// <summary>
        /// Reads class-header schema 273, then numeric schema 273, then base schema 274. The
        /// TableConv ends up on the returned Conv's TableConv property.
        /// </summary>
        internal Conv Deserialise(StarBinaryReader reader, MfcClassReader mfcClassReader)
        {
            var conv = new Conv();
            var classHeader = mfcClassReader.DeserializeClass(reader);
            if (classHeader.Schema == TableconvSchema3)
            {
                conv = numericConvSerialiser.Deserialise(reader, ConversionType.Table);
            }
            else
            {
                throw new NotSupportedException(
                    $"Handling of type {nameof(Conv)} schema {conv.Schema} is not supported."
                );
            }

            return conv;
        }

        /// <summary>
        /// Mappings are read only when bit 8 is set: first a count, then an InValue and an OutValue
        /// double per entry. Bit 4 reads no bytes and only sets Interpolated on the table passed
        /// in, so that must be the table the caller keeps.
        /// </summary>
        internal List<TableConvItem> DeserialiseOption(
            StarBinaryReader reader,
            uint pdwOptionsFlags,
            TableConv tableConv
        )
        {
            var mappings = new List<TableConvItem>();
            if ((pdwOptionsFlags & TableconvOptionDoubleType) == TableconvOptionDoubleType)
            {
                var numberOfItems = reader.ReadCount();
                for (var i = 0; i < numberOfItems; i++)
                {
                    var tableConvItem = new TableConvItem();
                    tableConvItem.InValue = reader.ReadDouble();
                    tableConvItem.OutValue = reader.ReadDouble();
                    mappings.Add(tableConvItem);
                }
            }

            if ((pdwOptionsFlags & TableconvOptionInterpolated) == TableconvOptionInterpolated)
            {
                tableConv.Interpolated = true;
            }

            return mappings;
        }

        internal TableConv DeserialiseOptions(StarBinaryReader reader)
        {
            var tableConv = new TableConv();
            tableConv.NumericConversion = numericConvSerialiser.DeserialiseOptions(reader);
            // The mask is 2|8|4 = 14. For example, options word 13 (1|4|8) masks to 12, so the
            // block is read, the mappings are filled and Interpolated is set. Word 1 masks to 0,
            // so no table block is read.
            const uint TABLECONV_OPTIONS = TableconvOption1 | TableconvOptionDoubleType | TableconvOptionInterpolated;
            var tableConvLocalOptions = tableConv.NumericConversion.OptionsFlags & TABLECONV_OPTIONS;
            if (tableConvLocalOptions > 0)
            {
                var optionSize = reader.ReadOptionsSize();
                if (optionSize > 0)
                {
                    var endOfOptions = reader.Position + optionSize;
                    tableConv.Mappings = DeserialiseOption(reader, tableConvLocalOptions, tableConv);
                    if (reader.Position != endOfOptions)
                    {
                        throw new Exception("Not all Options read!");
                    }
                }
            }

            return tableConv;
        }
    }

    /// <summary>
    /// Rational layer: bit 2 of the shared options word gates six doubles, kept both raw and as
    /// formatted text, plus a gain/offset flag.
    /// </summary>
    private class CTRationalConv
    {
        private const uint RatconvOption1 = 2;
        private const ushort RationalconvSchema3 = 273;
        private readonly CTNumericConv numericConvSerialiser;

        public CTRationalConv(CTNumericConv numericConvSerialiser)
        {
            this.numericConvSerialiser = numericConvSerialiser;
        }

        /// <summary>
        /// Checks class-header schema 273, then reads the numeric and base layers with
        /// ConversionType.Rational and returns the RationalConv they attach. The RationalConv
        /// created here, together with its Schema, is replaced.
        /// </summary>
        internal RationalConv Deserialise(StarBinaryReader reader, MfcClassReader mfcClassReader)
        {
            var rationalConv = new RationalConv();

            var classHeader = mfcClassReader.DeserializeClass(reader);
            var schema = classHeader.Schema;
            rationalConv.Schema = schema;
            if (schema == RationalconvSchema3)
            {
                rationalConv = numericConvSerialiser.Deserialise(reader, ConversionType.Rational).RationalConv;
            }
            else
            {
                throw new NotSupportedException(
                    $"Handling of type {nameof(RationalConv)} schema {schema} is not supported."
                );
            }

            return rationalConv;
        }

        /// <summary>
        /// Reads the base options through the numeric layer, then reads the coefficient block when
        /// bit 2 is set. Only Coeffs and GainOffset are copied from the parsed object, so Conv
        /// keeps the base read.
        /// </summary>
        internal RationalConv DeserialiseOptions(StarBinaryReader reader)
        {
            var rationalConv = new RationalConv();
            rationalConv.Conv = numericConvSerialiser.DeserialiseOptions(reader);
            const uint RATIONALCONV_OPTIONS = RatconvOption1;
            if ((rationalConv.Conv.OptionsFlags & RATIONALCONV_OPTIONS) == RatconvOption1)
            {
                var optionSize = reader.ReadOptionsSize();
                if (optionSize > 0)
                {
                    var localPosition = reader.Position + optionSize;
                    var parsedObject = DeserialiseOption(reader, RatconvOption1);
                    rationalConv.Coeffs = parsedObject.Coeffs;
                    rationalConv.GainOffset = parsedObject.GainOffset;
                    if (reader.Position != localPosition)
                    {
                        throw new Exception("Not all Options read!");
                    }
                }
            }

            return rationalConv;
        }

        /// <summary>
        /// Doubles are read a to f in order. Each is formatted with "N6", which uses the current
        /// culture's separators; for example, 1234.5 gives "1,234.500000" under en-US. A small
        /// negative value such as -0.0000001 can print as "-0.000000", which is rewritten to
        /// "0.000000".
        /// </summary>
        private RationalConv DeserialiseOption(StarBinaryReader reader, uint dwOptionFlag)
        {
            var rationalConv = new RationalConv();
            var coefficients = new Coeffs();
            if (dwOptionFlag == RatconvOption1)
            {
                coefficients.aRaw = reader.ReadDouble();
                coefficients.bRaw = reader.ReadDouble();
                coefficients.cRaw = reader.ReadDouble();
                coefficients.dRaw = reader.ReadDouble();
                coefficients.eRaw = reader.ReadDouble();
                coefficients.fRaw = reader.ReadDouble();
                rationalConv.GainOffset = IsGainOffset(coefficients);
            }

            coefficients.a = coefficients.aRaw.ToString("N6").Replace(@"-0.000000", "0.000000");
            coefficients.b = coefficients.bRaw.ToString("N6").Replace(@"-0.000000", "0.000000");
            coefficients.c = coefficients.cRaw.ToString("N6").Replace(@"-0.000000", "0.000000");
            coefficients.d = coefficients.dRaw.ToString("N6").Replace(@"-0.000000", "0.000000");
            coefficients.e = coefficients.eRaw.ToString("N6").Replace(@"-0.000000", "0.000000");
            coefficients.f = coefficients.fRaw.ToString("N6").Replace(@"-0.000000", "0.000000");
            rationalConv.Coeffs = coefficients;
            return rationalConv;
        }

        /// <summary>
        /// True when aRaw is 0, bRaw is 1, and dRaw and eRaw are 0; c and f may hold any value. The
        /// comparison is exact, so a b of 1.0000001 gives false.
        /// </summary>
        private bool IsGainOffset(Coeffs coefficients)
        {
            return coefficients.aRaw == 0 && coefficients.bRaw == 1 && coefficients.dRaw == 0 && coefficients.eRaw == 0;
        }
    }

    /// <summary>
    /// Numeric layer: checks its own uint32 schema 273, then hands on to the base layer, whose
    /// schema 274 comes next in the stream.
    /// </summary>
    private class CTNumericConv
    {
        private const ushort NumericconvSchema3 = 273;
        private readonly CTConv convSerialiser;

        public CTNumericConv(CTConv convSerialiser)
        {
            this.convSerialiser = convSerialiser;
        }

        internal Conv Deserialise(StarBinaryReader reader, ConversionType conversionType)
        {
            var schema = reader.ReadUInt32();
            if (schema == NumericconvSchema3)
            {
                return convSerialiser.Deserialise(reader, conversionType);
            }

            throw new NotSupportedException(
                $"Handling of type {nameof(Conv)} schema {schema} is not supported."
            );
        }

        /// <summary>
        /// Reads no numeric-level options; the options word belongs to the base layer.
        /// </summary>
        internal Conv DeserialiseOptions(StarBinaryReader reader)
        {
            return convSerialiser.DeserialiseOptions(reader);
        }
    }

    /// <summary>
    /// Free conversion: accepts class-header schema 256 or 272, reads the numeric and base layers,
    /// then two value functions, the formula first and its inverse second.
    /// </summary>
    private class CTFreeConv
    {
        private const ushort FreeconvSchema1 = 256;
        private const ushort FreeconvSchema2 = 272;
        private readonly CTNumericConv numericConvSerialiser;
        private readonly IValueFuncSerialiser valueFuncSerialiser;

        public CTFreeConv(CTNumericConv numericConvSerialiser, IValueFuncSerialiser valueFuncSerialiser)
        {
            this.numericConvSerialiser = numericConvSerialiser;
            this.valueFuncSerialiser = valueFuncSerialiser;
        }

        internal FreeConv Deserialise(StarBinaryReader reader, MfcClassReader mfcClassReader)
        {
            var freeConv = new FreeConv();
            var classHeader = mfcClassReader.DeserializeClass(reader);
            var schema = classHeader.Schema;
            if (schema == FreeconvSchema1 || schema == FreeconvSchema2)
            {
                // ConversionType.Free falls through to the base layer's default branch, so only
                // the base options are read.
                freeConv.Conv = numericConvSerialiser.Deserialise(reader, ConversionType.Free);
                freeConv.FDLIdentFormula = valueFuncSerialiser.Deserialize(reader, mfcClassReader);
                freeConv.FDLIdentInverse = valueFuncSerialiser.Deserialize(reader, mfcClassReader);
            }
            else
            {
                throw new Exception("Bad Schema");
            }

            return freeConv;
        }
    }
}
