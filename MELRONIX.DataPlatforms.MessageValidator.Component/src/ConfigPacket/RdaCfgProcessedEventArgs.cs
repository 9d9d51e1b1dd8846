/*
 * Event data naming a session key and config id, which ConfigPacketProcessor uses as the lookup
 * key for its config holders.
 */
using System;
namespace MELRONIX.DataPlatforms.MessageValidator.Component.ConfigPacket
{
    public class RdaCfgProcessedEventArgs : EventArgs
    {
        public string SessionKey { get; }

        public uint ConfigId { get; }

        public RdaCfgProcessedEventArgs(string sessionKey, uint configId)
        {
            this.SessionKey = sessionKey;
            this.ConfigId = configId;
        }
    }
}
