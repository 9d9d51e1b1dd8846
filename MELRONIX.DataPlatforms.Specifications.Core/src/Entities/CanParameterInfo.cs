/*
 * Concrete parameter description for CAN parameters. It forwards every constructor argument
 * unchanged to BaseParameterInfo and declares no members of its own, so all its field values come
 * from the base constructor.
 */
using MELRONIX.DataPlatforms.Contracts.EngineeringConversion;
using MELRONIX.DataPlatforms.Contracts.Specification.Entities;
using MELRONIX.DataPlatforms.StarProcessor.Core.Models.Common;
using System.Diagnostics.CodeAnalysis;

namespace MELRONIX.DataPlatforms.Specifications.Core.Entities;

/// <summary>
/// Its Identifier takes the form "&lt;id&gt;:&lt;appName&gt;", which is the key form
/// ParameterGroupMatrixFactory produces for MapperParamType.Can parameters.
/// </summary>
[ExcludeFromCodeCoverage]
public class CanParameterInfo(string configFileName,
                              EcuParam ecuParam,
                              string appName,
                              ushort appId,
                              ushort versionId,
                              IBaseConversionInfo conversion,
                              IReadOnlyList<ChannelInfo> channelInfos) : BaseParameterInfo(configFileName,
                                                                                           ecuParam,
                                                                                           appName,
                                                                                           appId,
                                                                                           versionId,
                                                                                           conversion,
                                                                                           channelInfos);
