/*
 * Contract for reading conversion objects from a StarBinaryReader. DeserialiseConv needs only the
 * reader, while the table, rational, free and text variants also take an MfcClassReader.
 */
using MELRONIX.DataPlatforms.StarProcessor.Core.Models.Common;

namespace MELRONIX.DataPlatforms.StarProcessor.Core.Serialisers.Cfg;

internal interface IConvSerialiser
{
    Conv DeserialiseConv (StarBinaryReader reader);
    TableConv DeserialiseTableConv(
        StarBinaryReader reader,
        MfcClassReader mfcClassReader);
    RationalConv DeserialiseRationalConv(
        StarBinaryReader reader,
        MfcClassReader mfcClassReader);
    FreeConv DeserialiseFreeConv(
        StarBinaryReader reader,
        MfcClassReader mfcClassReader);
    /// <summary>
    /// Returns the base Conv type rather than a text-specific type.
    /// </summary>
    Conv DeserialiseTextConv(
        StarBinaryReader reader,
        MfcClassReader mfcClassReader);
}
