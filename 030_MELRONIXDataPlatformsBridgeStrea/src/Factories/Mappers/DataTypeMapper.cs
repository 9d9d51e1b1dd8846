using System;
using MELRONIX.DataPlatforms.Contracts.EngineeringConversion.Enumerations;
using Mapper = MELRONIX.Streaming.OpenData.DataType;

namespace MELRONIX.DataPlatforms.Bridge.StreamApi.Connector.Factories.Mappers;

/// <summary>
/// Maps contract data types to stream types; an unknown value throws rather than falling back to a
/// default.
/// </summary>
public static class DataTypeMapper
{
    public static Mapper Map(DataType source)
    {
        return source switch
               {
                   DataType.Byte => Mapper.Byte,
                   DataType.Char => Mapper.Char,
                   DataType.Int => Mapper.Int,
                   DataType.UInt => Mapper.Uint,
                   DataType.Long => Mapper.Long,
                   DataType.ULong => Mapper.Ulong,
                   DataType.Double => Mapper.Double,
                   DataType.Float => Mapper.Double,
                   DataType.String => Mapper.String,
                   _ => throw new ArgumentOutOfRangeException(nameof(source), source, null)
               };
    }
}
