/*
 * Wraps the raw bytes of one extracted sample; the array is kept by reference, so later changes to
 * it show through.
 */
using System.Diagnostics.CodeAnalysis;

namespace MELRONIX.DataPlatforms.EngineeringConversion.Core.Entities
{
    [ExcludeFromCodeCoverage]
    internal sealed class BinarySample
    {
        public readonly byte[] Data;

        public BinarySample(byte[] data)
        {
            this.Data = data;
        }
    }
}
