/*
 * Declares the contract for getting the PeriodicProcessingInfo that belongs to a validated
 * periodic packet.
 */
using MELRONIX.DataPlatforms.Contracts.MessageValidator.Entities;

namespace MELRONIX.DataPlatforms.EngineeringConversion.Core.Parsers.Caching
{
    internal interface IPeriodicProcessingCache
    {
        PeriodicProcessingInfo Get(ValidatedPeriodicPacketInfo periodicPacketInfo);
    }
}
