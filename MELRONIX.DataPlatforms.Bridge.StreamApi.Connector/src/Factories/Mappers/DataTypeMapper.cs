/*
 * Translates the contract's data type enumeration into the streaming DataType, which the using
 * alias names Mapper. FloatingPoint32Bit and TripleFloatingPoint32Bit both become Float32, and
 * Double64Bit becomes Float64. Any value not listed throws ArgumentOutOfRangeException.
 */
using System;
using MELRONIX.DataPlatforms.Contracts.EngineeringConversion.Enumerations;
using Mapper = MELRONIX.Streaming.OpenData.DataType;

namespace MELRONIX.DataPlatforms.Bridge.StreamApi.Connector.Factories.Mappers;

public static class DataTypeMapper
{
    public static Mapper Map(DataType source)
    {
        return source switch
               {
                   DataType.Unsigned8Bit => Mapper.Uint8,
                   DataType.Signed8Bit => Mapper.Sint8,
                   DataType.Unsigned16Bit => Mapper.Uint16,
                   DataType.Signed16Bit => Mapper.Sint16,
                   DataType.Unsigned32Bit => Mapper.Uint32,
                   DataType.Signed32Bit => Mapper.Sint32,
                   DataType.Double64Bit => Mapper.Float64,
                   DataType.FloatingPoint32Bit => Mapper.Float32,
                   DataType.TripleFloatingPoint32Bit => Mapper.Float32,
                   _ => throw new ArgumentOutOfRangeException(nameof(source), source, null)
               };
    }
}
