using MELRONIX.DataPlatforms.Specifications.Core.Constants;

namespace MELRONIX.DataPlatforms.Specifications.Core.Mappers
{
    /// <summary>
    /// The parameter type bits a group member carries. Can and Virtual are the IdObject type
    /// constants; no file gives CanRaw a value, so it takes the free bit between them (1 &lt;&lt; 9).
    /// </summary>
    internal enum MapperParamType : ulong
    {
        Can = IdObjectParameterTypeConstants.CANParameter,
        CanRaw = (ulong)1 << 9,
        Virtual = IdObjectParameterTypeConstants.VirtualParameter
    }
}
