/*
 * Holds one app-name group of parameter calculation infos together with the settings needed to
 * decode it. The data type, sample size in words, byte order and offset are copied by the periodic
 * cache from the group's first member, and the column count, the group's data format id and its
 * identifiers are stored alongside them. Every field is readonly and set once in the constructor,
 * and the lists are stored by reference as passed.
 */
#region

using MELRONIX.DataPlatforms.Contracts.EngineeringConversion.Enumerations;
using MELRONIX.DataPlatforms.Contracts.Specification.Entities;

#endregion

namespace MELRONIX.DataPlatforms.EngineeringConversion.Core.Parsers.Caching;

internal class GroupedProcessingItem
{
  public readonly string AppName;
  public readonly ByteOrder ByteOrder;
  public readonly int ColumnsCount;
  public readonly DataType DataType;
  public readonly ulong DataFormatId;
  public readonly double Offset;
  public readonly IReadOnlyList<ParameterCalcInfo> ParameterCalcInfo;
  public readonly IReadOnlyList<string> ParameterIdentifiers;
  public readonly byte SampleSizeInWord;

  public GroupedProcessingItem(string appName,
    IReadOnlyList<ParameterCalcInfo> parameterCalcInfo,
    DataType dataType,
    byte sampleSizeInWord,
    ByteOrder byteOrder,
    int columnsCount,
    double offset,
    ulong dataFormatId,
    IReadOnlyList<string> parameterIdentifiers)
  {
    AppName = appName;
    ParameterCalcInfo = parameterCalcInfo;
    DataType = dataType;
    SampleSizeInWord = sampleSizeInWord;
    ByteOrder = byteOrder;
    ColumnsCount = columnsCount;
    Offset = offset;
    DataFormatId = dataFormatId;
    ParameterIdentifiers = parameterIdentifiers;
  }
}
