/*
 * Decodes a standard-format CAN packet that can hold two frames on one bus. The constructor
 * classifies the packet from the top nibble of word 4. Initialise unpacks both frame lengths, both
 * directions and the bus, and GetCanId, ReadMessage and GetOffset then read each frame's
 * identifier and payload and the second frame's sequence offset. CanPacketInfoParser builds this
 * type first and falls back to CanEnhancedInfo when Type is Extended. Initialise must precede
 * ReadMessage, since both lengths start at zero.
 */
using MELRONIX.DataPlatforms.Contracts.EngineeringConversion.Enumerations;
using MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities.Quads.Telemetry;

namespace MELRONIX.DataPlatforms.EngineeringConversion.Core.Parsers;

internal class CanStandardInfo
{
    private const short SeqNum2B20ToB35Index = 0x00;
    private const short MsgLenAndTxRxIndex    = 0x04;
    private const short BusIdAndCanId1Index   = 0x05;
    private const short SeqNum2B0To3Index     = 0x06;
    private const short SeqNum2B4ToB19Index   = 0x07;
    private const short StartIndex1           = 0x08;
    private const short StartIndex2           = 0x0C;
    
    private readonly DataWords dataWords;
    private short messageLength1;
    private short messageLength2;

    internal CanStandardInfo(DataWords dataWords)
    {
        this.dataWords = dataWords;
        Type = ((this.dataWords.Words[MsgLenAndTxRxIndex].Value & 0xf000) >> 12) == 0
            ? CanPacketType.Standard
            : CanPacketType.Extended;
    }

    public CanPacketType Type { get; }
    public uint CanBus { get; private set; }
    public CanTxRx TxRx1 { get; private set; }
    public CanTxRx TxRx2 { get; private set; }

    internal void Initialise()
    {
        var word = dataWords.Words[MsgLenAndTxRxIndex].Value;
        // Word 4 holds the length of frame one in bits 6–9 and frame two in bits 2–5 (each 0–15),
        // with the two directions in bits 1 and 0.
        messageLength1 = (byte)((word & 0x03c0) >> 6);
        messageLength2 = (byte)((word & 0x3c) >> 2);
        TxRx1 = (CanTxRx)((word & 0x0002) >> 1);
        TxRx2 = (CanTxRx)(word & 1);
        CanBus =  (dataWords.Words[BusIdAndCanId1Index].Value & 0xf800u) >> 11;
    }

    /// <summary>
    /// Primary takes the low 11 bits of word 5 and secondary the low 11 bits of word 6. The upper
    /// bits of word 5 hold the bus, and the top nibble of word 6 feeds GetOffset.
    /// </summary>
    internal uint GetCanId(CanPacketIndex index) =>
        dataWords.Words[(int)index == 0 ? BusIdAndCanId1Index : BusIdAndCanId1Index + 1].Value & 0x07FFu;

    internal byte[] ReadMessage(CanPacketIndex index)
    {
        // The primary payload starts at word 8 and the secondary payload at word 12; both read
        // high byte first, and an odd length drops the last low byte.
        var startIndex = (int)index == 0 ? StartIndex1 : StartIndex2;
        var messageLength = (int)index == 0 ? messageLength1 : messageLength2;
        var buff = new byte[messageLength];
        for (var i = 0; i < messageLength; i += 2)
        {
            var w = BitConverter.GetBytes(dataWords.Words[startIndex + i / 2].Value);
            buff[i]     = w[1];
            if (i + 1 < messageLength)
            {
                buff[i + 1] = w[0];
            }
        }
        return buff;
    }
        
    internal ulong GetOffset()
    {
        var seq1       = dataWords.Words[SeqNum2B4ToB19Index].Value;
        var seq2       = dataWords.Words[SeqNum2B0To3Index].Value;
        var seq3       = dataWords.Words[SeqNum2B20ToB35Index].Value;
        var seq2Part3  = seq2 & 0xF000;
        // Word 0 forms bits 20 and up, word 7 forms bits 4–19, and the top nibble of word 6 forms
        // bits 0–3; for example, 1, 0x0002 and 0x3000 give 0x100023.
        var seqn       = ((ulong)seq3 << 20) | ((ulong)seq1 << 4) | ((ulong)seq2Part3 >> 12);

        return seqn;
    }
}
