/*
 * Memoizes periodic processing info per session key and periodic block parameter id. On a miss it
 * splits the context's parameter calc infos by app name into GroupedProcessingItems, calling the
 * data format service once per group for its id. On a hit it returns the stored object without
 * reading the packet's processing context, so later context changes for that pair are not seen.
 */
#region

using MELRONIX.DataPlatforms.Contracts.Base;
using MELRONIX.DataPlatforms.Contracts.MessageValidator.Entities;
using MELRONIX.DataPlatforms.EngineeringConversion.Core.Extensions;

#endregion

namespace MELRONIX.DataPlatforms.EngineeringConversion.Core.Parsers.Caching;

internal class PeriodicProcessingCache : IPeriodicProcessingCache
{
  private readonly IDataFormatManagerServiceClient dataFormatManagerServiceClient;
  private readonly Dictionary<(string, ushort), PeriodicProcessingInfo> periodicCacheInfos = new();

  public PeriodicProcessingCache(
    IDataFormatManagerServiceClient dataFormatManagerServiceClient)
  {
    this.dataFormatManagerServiceClient = dataFormatManagerServiceClient;
  }

  public PeriodicProcessingInfo Get(ValidatedPeriodicPacketInfo periodicPacketInfo)
  {
    var paramId = periodicPacketInfo.PeriodicTelemetryPacketInfo.PeriodicHeaderInfo.PeriodicBlockIdInfo.ParamId;

    if (periodicCacheInfos.TryGetValue((periodicPacketInfo.SessionKey, paramId), out var periodicProcessingInfo))
    {
      return periodicProcessingInfo;
    }

    // GroupBy keeps app names in first-seen order and members in input order. For infos A:x, B:y,
    // A:z the groups are A[x, z] with ColumnsCount 2 and B[y] with ColumnsCount 1, and group A's
    // data type, byte order and offset come from x alone.
    var groupedProcessingItems = periodicPacketInfo.ProcessingContext.ParameterCalcInfos.GroupBy(i => i.AppName)
      .Select(i => new
      {
        appName = i.Key,
        parameterInfos = i.ToList(),
        firstItem = i.First()
      })
      .Select(i =>
      {
        var parameterIdentifiers = i.parameterInfos.Select(j => j.Identifier).ToList();

        return new GroupedProcessingItem(i.appName, i.parameterInfos,
          i.firstItem.DataType,
          i.firstItem.DataType.GetSampleSizeInWords(),
          i.firstItem.ByteOrder,
          i.parameterInfos.Count,
          i.firstItem.Offset,
          dataFormatManagerServiceClient.GetParameterDataFormatId(periodicPacketInfo.DataSource, parameterIdentifiers),
          parameterIdentifiers);
      }).ToList();

    periodicProcessingInfo = new PeriodicProcessingInfo(periodicPacketInfo.SessionKey, paramId, groupedProcessingItems);

    periodicCacheInfos[ periodicProcessingInfo.Key ] = periodicProcessingInfo;

    return periodicProcessingInfo;
  }
}
