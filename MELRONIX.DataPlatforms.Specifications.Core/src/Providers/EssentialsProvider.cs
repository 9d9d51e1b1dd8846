/*
 * Builds lookup tables for a specification from four JSON files and answers queries against them.
 * The constructor reads each file with the same serializer options, so fields as well as
 * properties are bound and BaseConversionInfoConverter handles its type. A file holding the JSON
 * literal null yields an empty table. Lookups for an absent id or controller return an empty
 * collection, Unknown or null rather than throwing.
 */
using System.Text.Json;
using MELRONIX.DataPlatforms.Contracts.Specification;
using MELRONIX.DataPlatforms.Contracts.Specification.Entities;
using MELRONIX.DataPlatforms.Specifications.Core.Converters;

namespace MELRONIX.DataPlatforms.Specifications.Core.Providers;

public class EssentialsProvider : IEssentialsProvider
{
    /// <summary>
    /// Per controller, address ranges with their byte order, searched in list order by
    /// ProviderByteOrder.
    /// </summary>
    private readonly SortedDictionary<byte, List<ControllerRowDataInfo>> bufferByteOrderInfo;
    private readonly SortedDictionary<ushort, EventDescriptionInfo> eventDescriptionInfo;
    /// <summary>
    /// Indexed directly by parameter id; ids below the highest one that have no entry hold an empty
    /// array, not null.
    /// </summary>
    private readonly ParameterCalcInfo[][] periodicInfo;
    private readonly List<ErrorDefinitionsInfo> errorDefinitionsInfo = new();
    private readonly SortedDictionary<byte, SortedDictionary<uint, List<ParameterCalcInfo>>> rowInfo;

    public EssentialsProvider(string periodicJsonFilePath, string rowJsonFilePath,
        string controllerRowInfoJsonFilePath, string eventDescriptionInfoJsonFilePath)
    {
        var options = new JsonSerializerOptions
        {
            IncludeFields = true
        };
        options.Converters.Add(new BaseConversionInfoConverter());

        var periodicInfoJson = File.ReadAllText(periodicJsonFilePath);
        var tempPeriodicInfo =
            JsonSerializer.Deserialize<Dictionary<ushort, List<ParameterCalcInfo>>>(periodicInfoJson, options) ??
            new Dictionary<ushort, List<ParameterCalcInfo>>();

        // With keys 2 and 5 the array gets length 6; with no keys, -1 gives length 0.
        var maxControllerId = tempPeriodicInfo.Count == 0 ? -1 : tempPeriodicInfo.Max(i => i.Key);

        periodicInfo = new ParameterCalcInfo[maxControllerId + 1][];

        // Stops below the highest id, whose slot is set by the next loop since that id is a key;
        // with keys 2 and 5, slots 0, 1, 3 and 4 become empty.
        for (int i = 0; i < maxControllerId; i++)
        {
            periodicInfo[i] = Array.Empty<ParameterCalcInfo>();
        }

        foreach (var keyValuePair in tempPeriodicInfo)
        {
            periodicInfo[keyValuePair.Key] = keyValuePair.Value.ToArray();
        }

        var rowInfoJson = File.ReadAllText(rowJsonFilePath);
        rowInfo = JsonSerializer.Deserialize<SortedDictionary<byte, SortedDictionary<uint, List<ParameterCalcInfo>>>>(
                      rowInfoJson, options) ?? new SortedDictionary<byte, SortedDictionary<uint, List<ParameterCalcInfo>>>();

        var bufferByteOrderInfoJson = File.ReadAllText(controllerRowInfoJsonFilePath);
        bufferByteOrderInfo =
            JsonSerializer.Deserialize<SortedDictionary<byte, List<ControllerRowDataInfo>>>(bufferByteOrderInfoJson,
                options) ?? new SortedDictionary<byte, List<ControllerRowDataInfo>>();

        var eventDescriptionInfoJson = File.ReadAllText(eventDescriptionInfoJsonFilePath);
        eventDescriptionInfo =
            JsonSerializer.Deserialize<SortedDictionary<ushort, EventDescriptionInfo>>(
                eventDescriptionInfoJson, options) ?? new SortedDictionary<ushort, EventDescriptionInfo>();

    }

    public ErrorDefinitionsInfo? ProvideErrorDefinitionInfo(string identifier)
    {
        return errorDefinitionsInfo.Find(x => x.Identifier == identifier);
    }

    public EventDescriptionInfo? ProvideEventDescriptionInfo(ushort id)
    {
        return eventDescriptionInfo.GetValueOrDefault(id);
    }

    public IReadOnlyList<ParameterCalcInfo> ProvidePeriodicInfo(ushort paramId)
    {
        // Ids at or past the array length give an empty list; this includes every id when the
        // periodic file had no entries.
        return paramId < periodicInfo.Length ?
            periodicInfo[paramId]
            : Array.Empty<ParameterCalcInfo>();
    }

    /// <summary>
    /// Returns Unknown when the controller is not known or when no row covers the buffer.
    /// </summary>
    public ByteOrder ProviderByteOrder(byte controllerId, uint bufferStartAddress, uint bufferEndAddress)
    {
        if (!bufferByteOrderInfo.TryGetValue(controllerId, out var rowDataInfos))
        {
            return ByteOrder.Unknown;
        }

        // Takes the first row whose range encloses the whole buffer: a row 0x100..0x1FF matches a
        // buffer 0x120..0x130 but not 0x1F0..0x210, which runs past EndAddress.
        return rowDataInfos.Find(i => i.StartAddress <= bufferStartAddress && !(i.EndAddress < bufferEndAddress))
                   ?.ByteOrder ??
               ByteOrder.Unknown;
    }

    public SortedDictionary<uint, List<ParameterCalcInfo>> ProvideRowInfo(byte controllerId)
    {
        // A known controller gets the stored dictionary itself, so a caller's changes show in
        // later calls; an unknown one gets a new empty dictionary.
        return rowInfo.TryGetValue(controllerId, out var provideRowInfo) ? provideRowInfo : new SortedDictionary<uint, List<ParameterCalcInfo>>();
    }
}
