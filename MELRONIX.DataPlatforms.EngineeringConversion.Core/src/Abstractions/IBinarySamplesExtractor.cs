/*
 * Declares the contract that turns an array of decoded words into binary samples, given the byte
 * order, data type, words per sample and a completeness flag.
 */
using MELRONIX.DataPlatforms.EngineeringConversion.Core.Entities;
using MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities.Base;
using MELRONIX.DataPlatforms.Contracts.Specification.Entities;
using System.Collections.Generic;
using MELRONIX.DataPlatforms.Contracts.EngineeringConversion.Enumerations;

namespace MELRONIX.DataPlatforms.EngineeringConversion.Core.Abstractions
{
    internal interface IBinarySamplesExtractor
    {
        IReadOnlyList<BinarySample> Extract(Word[] words, ByteOrder byteOrder, DataType dataType, byte nWordsPerSample, bool isComplete);
    }
}
