/*
 * Converts one row sample into a calibrated double. It extracts the sample's bytes and decodes
 * them with a BitMasker built from the row's mask, byte order and shift. It then runs the result
 * through the converter created for the row's base conversion and adds the row's offset.
 */
using MELRONIX.DataPlatforms.EngineeringConversion.Core.Abstractions;
using MELRONIX.DataPlatforms.EngineeringConversion.Core.Converters.Models;
using MELRONIX.DataPlatforms.EngineeringConversion.Core.Entities;
using MELRONIX.DataPlatforms.Abstractions;
using MELRONIX.DataPlatforms.Contracts.EngineeringConversion;
using MELRONIX.DataPlatforms.Contracts.EngineeringConversion.Enumerations;

namespace MELRONIX.DataPlatforms.EngineeringConversion.Core.Converters
{
    internal sealed class RowDataConverter : IRowDataConverter
    {
        private readonly IValueConverterFactory valueConverterFactory;

        public RowDataConverter(IValueConverterFactory valueConverterFactory)
        {
            this.valueConverterFactory = valueConverterFactory;
        }

        public DoubleSample Convert(BinaryRowDataInfo input)
        {
            // A new BitMasker and converter are built on each call, and nothing is cached between
            // rows.
            var bitMasker = new BitMasker(input.DataBitMask, input.ByteOrder, input.BitShift);
            var valueConverter = this.valueConverterFactory.Create(input.BaseConversion);

            // Offset 0 is passed because GetBytes returns only this sample's bytes.
            var rawData = bitMasker.ConvertToDouble(input.DataType, RowSamplesByteExtractor.GetBytes(input.Data), 0);
            // Infinity and NaN skip conversion and offset and are passed through as they are. The
            // result is still marked Valid.
            if (!(double.IsInfinity(rawData) || double.IsNaN(rawData)))
            {
                rawData = valueConverter.Convert(rawData) + input.Offset;
            }

            return new DoubleSample(rawData, DataStatus.Valid, false);
        }
    }
}
