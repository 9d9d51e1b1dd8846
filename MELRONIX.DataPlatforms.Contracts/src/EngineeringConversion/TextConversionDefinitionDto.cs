/*
 * Carries a text conversion definition as a MessagePack object: an identifier, an array of input
 * values, an array of strings and a default string, all set once at construction.
 */
using System;
using MessagePack;

namespace MELRONIX.DataPlatforms.Contracts.EngineeringConversion
{
    [MessagePackObject]
    public class TextConversionDefinitionDto
    {
        [Key(0)] public readonly string ConversionIdentifier;

        [Key(1)] public readonly double[] InputValues;

        [Key(2)] public readonly string[] StringValues;

        [Key(3)] public readonly string Default;

        private bool disposed;

        /// <summary>
        /// Both arrays are stored by reference, and nothing checks that inputValues and
        /// stringValues have matching lengths.
        /// </summary>
        public TextConversionDefinitionDto(string conversionIdentifier, double[] inputValues, string[] stringValues,
            string defaultString)
        {
            ConversionIdentifier = conversionIdentifier;
            InputValues = inputValues;
            StringValues = stringValues;
            Default = defaultString;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only sets the disposed flag, since nothing here needs releasing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposed)
                return;

            disposed = true;
        }
    }
}
