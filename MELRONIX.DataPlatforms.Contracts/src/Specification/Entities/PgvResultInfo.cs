/*
 * Holds the processed content of one PGV under its header: parameter calculations and controller
 * row ranges keyed by a byte, error definitions, events keyed by ushort, and groups keyed by
 * string. The result's Id is the header's Guid, so a result and its header share identity. Empty
 * gives a shared instance built from a zeroed header and empty collections.
 */
using System.Diagnostics.CodeAnalysis;

namespace MELRONIX.DataPlatforms.Contracts.Specification.Entities
{
    [ExcludeFromCodeCoverage]
    public class PgvResultInfo : IPgvResultInfo
    {
        /// <summary>
        /// Empty's header still gets its own fresh Guid when the type initialises, so Empty.Id is
        /// not Guid.Empty; compare against the Empty reference rather than an id.
        /// </summary>
        public static readonly PgvResultInfo Empty = new(new PgvHeaderInfo(
                                                             0,
                                                             string.Empty,
                                                             0,
                                                             0,
                                                             false,
                                                             new Dictionary<string, ControllerCodeIdInfo>(),
                                                             string.Empty,
                                                             0),
                                                         new SortedDictionary<byte, List<ParameterCalcInfo>>(),
                                                         new SortedDictionary<byte, List<ControllerRowDataInfo>>(),
                                                         Enumerable.Empty<ErrorDefinitionsInfo>(),
                                                         new Dictionary<ushort, EventDescriptionInfo>(),
                                                         new Dictionary<string, GroupCalcInfo>());

        public PgvResultInfo(PgvHeaderInfo pgvHeaderInfo,
                             SortedDictionary<byte, List<ParameterCalcInfo>> rowInfo,
                             SortedDictionary<byte, List<ControllerRowDataInfo>> controllerInfo,
                             IEnumerable<ErrorDefinitionsInfo> errorDefinitionInfo,
                             Dictionary<ushort, EventDescriptionInfo> eventInfo,
                             Dictionary<string, GroupCalcInfo> groupCalcInfos)
        {
            PgvHeaderInfo = pgvHeaderInfo;
            RowInfo = rowInfo;
            ControllerInfo = controllerInfo;
            // The error sequence is copied into a list once here, while the dictionaries are
            // stored by reference and stay shared with the caller.
            ErrorDefinitionInfo = errorDefinitionInfo.ToList();
            EventInfo = eventInfo;
            GroupCalcInfos = groupCalcInfos;
            // Id is read from the stored header, so pgvHeaderInfo must not be null or this line
            // throws.
            Id = PgvHeaderInfo.Id;
        }

        public PgvHeaderInfo PgvHeaderInfo { get; }
        public Guid Id { get; }
        public SortedDictionary<byte, List<ParameterCalcInfo>> RowInfo { get; }
        public SortedDictionary<byte, List<ControllerRowDataInfo>> ControllerInfo { get; }
        public Dictionary<ushort, EventDescriptionInfo> EventInfo { get; }
        public IReadOnlyList<ErrorDefinitionsInfo> ErrorDefinitionInfo { get; }
        public Dictionary<string, GroupCalcInfo> GroupCalcInfos { get; }
    }
}
