/*
 * Builds a ConfigInfoHolder from a configuration result and a session key; it returns the concrete
 * class, not the IConfigInfoHolder interface.
 */
namespace MELRONIX.DataPlatforms.MessageValidator.Component.Abstraction
{
    using MELRONIX.DataPlatforms.Contracts.Specification.Entities;
    using MELRONIX.DataPlatforms.MessageValidator.Component.ConfigPacket.Entities;

    public interface IConfigInfoHolderFactory
    {
        ConfigInfoHolder Create(CfgResultInfo cfgResultInfo, string sessionKey);
    }
}
