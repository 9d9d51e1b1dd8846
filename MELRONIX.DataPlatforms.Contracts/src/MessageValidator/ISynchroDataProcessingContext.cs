/*
 * Processing context for synchro data that carries one parameter calc info and a CtrlrByteOrder.
 */
using MELRONIX.DataPlatforms.Contracts.Specification.Entities;

namespace MELRONIX.DataPlatforms.Contracts.MessageValidator;

public interface ISynchroDataProcessingContext : IProcessingContext
{
    ParameterCalcInfo ParameterCalcInfo { get; }
    ByteOrder CtrlrByteOrder { get; }
}
