/*
 * Decodes an extended CAN frame from a packet's data words. The constructor fixes the type to
 * Extended, and Initialise reads the message length, direction and bus from the header words.
 * GetExCanId then builds the identifier and ReadMessage builds the payload. Initialise must run
 * before ReadMessage, because the length stays zero until then and the payload would come back
 * empty.
 */
using MELRONIX.DataPlatforms.Contracts.EngineeringConversion.Enumerations;
using MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities.Quads.Telemetry;

namespace MELRONIX.DataPlatforms.EngineeringConversion.Core.Parsers;

internal class CanEnhancedInfo
{
    /// <summary>
    /// Bit 31 is ORed into every identifier built here to mark it as extended.
    /// </summary>
    private const uint  ExtendedCanId     = 0x80000000;
    private const short MsgLenAndTxRxIndex = 4;  // 0x04
    private const short BusIdAndCanId1Index = 5;  // 0x05
    private const short CanIdB13To28      = 6;  // 0x06
    private const short CanIdB0To12       = 7;  // 0x07
    private const short StartIndex        = 8;  // 0x08

    private readonly DataWords dataWords;
    private short messageLength;
        
    public CanEnhancedInfo(DataWords dataWords)
    {
        this.dataWords = dataWords;
        Type = CanPacketType.Extended;
    }

    public CanPacketType Type { get; }
    public uint CanBus { get; private set; }
    public CanTxRx TxRx { get; private set; }

    public void Initialise()
    {
        var word = dataWords.Words[MsgLenAndTxRxIndex].Value;
        // The length is a 4-bit field in bits 6–9, so it ranges from 0 to 15 bytes.
        messageLength = (byte)((word & 0x3c0) >> 6);
        TxRx        = (CanTxRx)((word & 0x02) >> 1);
        CanBus      = (dataWords.Words[BusIdAndCanId1Index].Value & 0xf800u) >> 11;
    }

    public uint GetExCanId()
    {
        uint b0To12  = dataWords.Words[CanIdB0To12].Value;
        uint b13To28 = dataWords.Words[CanIdB13To28].Value;
        // Word 7 supplies the low 13 bits and word 6 is shifted above them; for example, 0x0123
        // and 0x0002 give 0x80004123.
        return ExtendedCanId | (b0To12 & 0x1fff) | (b13To28 << 13);
    }

    public byte[] ReadMessage()
    {
        var bytes = new byte[messageLength];
        // Each word gives its high byte and then its low byte. With an odd length, the last word's
        // low byte is dropped, so a length of 3 reads words 8 and 9 and keeps three bytes.
        for (var i = 0; i < messageLength; i += 2)
        {
            var w = BitConverter.GetBytes(dataWords.Words[StartIndex + i / 2].Value);
            bytes[i]     = w[1];
            if (i + 1 < messageLength)
            {
                bytes[i + 1] = w[0];
            }
        }
        return bytes;
    }
}
