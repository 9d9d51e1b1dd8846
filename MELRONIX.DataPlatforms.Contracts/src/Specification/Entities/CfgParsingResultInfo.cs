/*
 * Bundles the lists produced by parsing one CFG: controller row ranges, parameter and virtual
 * parameter calculations, event descriptions, error definitions, group definitions and associated
 * PGVs. The constructor only stores the lists it is given, without copying or validating them, so
 * a caller that keeps a list shares that same instance with this object.
 */
namespace MELRONIX.DataPlatforms.Contracts.Specification.Entities;

public class CfgParsingResultInfo
{
    /// <summary>
    ///     Legacy PGVs channels that need to be included within a CFG context.
    /// </summary>
    public readonly IReadOnlyList<PgvHeaderInfo> AssociatedPgvs;
    public readonly IReadOnlyList<ControllerRowDataInfo> ControllerRowDataInfos;
    public readonly IReadOnlyList<ErrorDefinitionsInfo> ErrorDefinitionInfos;
    public readonly IReadOnlyList<EventDescriptionInfo> EventDescriptionInfos;
    public readonly IReadOnlyList<ParameterCalcInfo> ParameterCalcInfos;
    public readonly IReadOnlyList<VirtualParameterCalcInfo> VirtualParameterCalcInfos;
    public readonly IReadOnlyList<GroupCalcInfo> GroupCalcInfo;

    /// <summary>
    /// The parameter order differs from the field order: controller rows, parameter calcs, events,
    /// errors, then PGVs, virtual parameters and groups.
    /// </summary>
    public CfgParsingResultInfo(IReadOnlyList<ControllerRowDataInfo> controllerRowDataInfos,
                                IReadOnlyList<ParameterCalcInfo> parameterCalcInfos,
                                IReadOnlyList<EventDescriptionInfo> eventDescriptionInfos,
                                IReadOnlyList<ErrorDefinitionsInfo> errorDefinitionInfos,
                                IReadOnlyList<PgvHeaderInfo>? associatedPgvs, IReadOnlyList<VirtualParameterCalcInfo>? virtualParameterCalcInfos, 
                                IReadOnlyList<GroupCalcInfo>? groupCalcInfo)
    {
        ControllerRowDataInfos = controllerRowDataInfos;
        ParameterCalcInfos = parameterCalcInfos;
        EventDescriptionInfos = eventDescriptionInfos;
        ErrorDefinitionInfos = errorDefinitionInfos;
        // associatedPgvs, virtualParameterCalcInfos and groupCalcInfo are declared nullable and
        // stored as given, so these three fields can hold null and readers should test them before
        // enumerating.
        AssociatedPgvs = associatedPgvs;
        VirtualParameterCalcInfos = virtualParameterCalcInfos;
        GroupCalcInfo = groupCalcInfo;
    }
}
