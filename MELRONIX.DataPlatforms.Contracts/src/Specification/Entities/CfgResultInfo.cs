/*
 * Holds the processed form of one CFG under a uint id. Parameter calculations are indexed two
 * ways: by a ushort key in PeriodicInfo, and by a byte key and then a uint key in RowInfo.
 * Controller row ranges are keyed by byte, events by ushort, and virtual parameters and groups by
 * string. The constructor keeps the dictionaries by reference but turns the error and PGV
 * sequences into lists, so those two are snapshots. Empty supplies a shared instance with id 0 and
 * all collections empty.
 */
namespace MELRONIX.DataPlatforms.Contracts.Specification.Entities
{
    public class CfgResultInfo : ICfgResultInfo
    {
        /// <summary>
        /// Every user of Empty sees the same dictionary instances, so anything added to them
        /// through Empty is seen by all callers.
        /// </summary>
        public static readonly CfgResultInfo Empty = new(
            0,
            new SortedDictionary<UInt16, List<ParameterCalcInfo>>(),
            new SortedDictionary<byte, SortedDictionary<uint, List<ParameterCalcInfo>>>(),
            new SortedDictionary<byte, List<ControllerRowDataInfo>>(),
            new Dictionary<ushort, EventDescriptionInfo>()!,
            Enumerable.Empty<ErrorDefinitionsInfo>(),
            Enumerable.Empty<PgvHeaderInfo>(),
            new Dictionary<string, VirtualParameterCalcInfo>(),
            new Dictionary<string, GroupCalcInfo>());

        public CfgResultInfo(uint id,
                             SortedDictionary<ushort, List<ParameterCalcInfo>> periodicInfo,
                             SortedDictionary<byte, SortedDictionary<uint, List<ParameterCalcInfo>>> rowInfo,
                             SortedDictionary<byte, List<ControllerRowDataInfo>> controllerInfo,
                             Dictionary<ushort, EventDescriptionInfo> eventDescriptionInfo,
                             IEnumerable<ErrorDefinitionsInfo> errorDefinitionInfo,
                             IEnumerable<PgvHeaderInfo> associatedPgvs,
                             Dictionary<string, VirtualParameterCalcInfo> virtualParameterInfo,
                             Dictionary<string, GroupCalcInfo> groupCalcInfo)
        {
            Id = id;
            PeriodicInfo = periodicInfo;
            RowInfo = rowInfo;
            ControllerInfo = controllerInfo;
            // ToList enumerates the sequence once here, so later changes to the source are not
            // seen; the dictionaries, by contrast, are kept by reference.
            ErrorDefinitionInfo = errorDefinitionInfo.ToList();
            EventDescriptionInfo = eventDescriptionInfo;
            AssociatedPgvs = associatedPgvs.ToList();
            VirtualParameterInfo = virtualParameterInfo;
            GroupCalcInfo = groupCalcInfo;
        }

        public uint Id { get; }
        public IReadOnlyList<PgvHeaderInfo> AssociatedPgvs { get; }
        public SortedDictionary<ushort, List<ParameterCalcInfo>> PeriodicInfo { get; }
        public SortedDictionary<byte, SortedDictionary<uint, List<ParameterCalcInfo>>> RowInfo { get; }
        public SortedDictionary<byte, List<ControllerRowDataInfo>> ControllerInfo { get; }
        public Dictionary<ushort, EventDescriptionInfo> EventDescriptionInfo { get; }
        public IReadOnlyList<ErrorDefinitionsInfo> ErrorDefinitionInfo { get; }
        public IDictionary<string, VirtualParameterCalcInfo> VirtualParameterInfo { get; }

        public IDictionary<string, GroupCalcInfo> GroupCalcInfo { get; }
    }
}
