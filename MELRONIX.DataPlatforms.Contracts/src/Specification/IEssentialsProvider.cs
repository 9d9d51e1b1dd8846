using MELRONIX.DataPlatforms.Contracts.Specification.Entities;

namespace MELRONIX.DataPlatforms.Contracts.Specification;

/// <summary>
/// Interface to extract essential information
/// </summary>
public interface IEssentialsProvider
{
    /// <summary>
    /// ProvideRowInfo is used for finding RowData
    /// </summary>
    /// <param name="controllerId">controllerId is for Intensity Validate, preferable inputting the controllerId from Telemetry's header</param>
    /// <returns>SortedDictionary key is BufferEndAddress, and value is RowData's calc information</returns>
    SortedDictionary<uint, List<ParameterCalcInfo>> ProvideRowInfo(byte controllerId);

    /// <summary>
    /// ProvidePeriodicInfo is used for finding PeriodicData
    /// <param name="paramId">paramId is the header's parameter packet ID</param>
    /// </summary>
    IReadOnlyList<ParameterCalcInfo> ProvidePeriodicInfo(ushort paramId);

    /// <summary>
    /// Byte order for the buffer range of a controller; the Unknown member exists for cases where
    /// no order can be given.
    /// </summary>
    ByteOrder ProviderByteOrder(byte controllerId, uint bufferStartAddress, uint bufferEndAddress);

    /// <summary>
    /// Event description looked up by its ushort id.
    /// </summary>
    EventDescriptionInfo ProvideEventDescriptionInfo(ushort id);

    /// <summary>
    /// Error definition looked up by its string identifier.
    /// </summary>
    ErrorDefinitionsInfo ProvideErrorDefinitionInfo(string identifier);
}
