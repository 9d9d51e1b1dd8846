/*
 * Reports a single error when the payload length differs from the RetranQuadEx size constant,
 * otherwise an empty list; it never returns null.
 */
using System.Collections.Generic;
using MELRONIX.DataPlatforms.QuadDecoder.Core.Abstractions.Validators;
using MELRONIX.DataPlatforms.QuadDecoder.Core.Constants.Base;

namespace MELRONIX.DataPlatforms.QuadDecoder.Core.Validators
{
    internal sealed class RetranExRawQuadFactoryValidator : IRawQuadFactoryValidator
    {
        public IReadOnlyList<string> Validate(byte[] validationObj)
        {
            if (validationObj.Length != RetranExQuadConstants.SizeOfRetranQuadExInBytes)
            {
                return new List<string>
                {
                    "Invalid size. Size of payload to create raw quad must be 142 bytes",
                };
            }

            return new List<string>();
        }
    }
}
