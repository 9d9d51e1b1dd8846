/*
 * Direction flag with implicit values Transmit = 0 and Receive = 1.
 */
namespace MELRONIX.DataPlatforms.Contracts.EngineeringConversion.Enumerations;

public enum CanTxRx
{
    Transmit,

    Receive
}
