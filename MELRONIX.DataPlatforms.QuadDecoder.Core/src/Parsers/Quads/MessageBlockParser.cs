/*
 * Turns one message block into a typed packet-info object, choosing the path from the block's
 * packet type. Telemetry blocks have their header parsed first, are checked, and get an absolute
 * sequence number built from the quad base sequence plus the delta held in the header. The runtime
 * header type then picks which info object is built and how many leading header words are skipped
 * before the data words. Low-rate blocks are split into two halves, and each half gets its own
 * header and sequence. Special-function and stats blocks go to their own parsers without any of
 * the telemetry checks.
 */
using System.IO;
using MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities.Enumerations;
using MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities.Base;
using MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities;
using MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities.Quads;
using MELRONIX.DataPlatforms.Core;
using MELRONIX.DataPlatforms.QuadDecoder.Core.Abstractions.Parsers;
using MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities.Quads.SpecialFunction;
using MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities.Quads.Telemetry;
using MELRONIX.DataPlatforms.QuadDecoder.Core.Abstractions.Utility;

namespace MELRONIX.DataPlatforms.QuadDecoder.Core.Parsers.Quads
{
    internal sealed class MessageBlockParser : IMessageBlockParser
    {
        /// <summary>
        /// Created in the constructor rather than injected; used only to cut header words off the
        /// front of block content.
        /// </summary>
        private readonly ArrayFunctions<Word> arrayFunctions;
        private readonly ILapInfoParser lapInfoParser;
        private readonly IConfigInfoParser configInfoParser;
        private readonly ITelemetryHeaderInfoParser telemetryHeaderInfoParser;
        private readonly ISpecialFunctionPacketInfoParser specialFunctionPacketInfoParser;
        private readonly IPacketBaseSequenceParser baseSequenceParser;
        private readonly IAddressInfoParser addressInfoParser;
        private readonly IMessageBlockSplitter messageBlockSplitter;

        public MessageBlockParser(
            ITelemetryHeaderInfoParser telemetryHeaderInfoParser,
            IPacketBaseSequenceParser baseSequenceParser,
            IConfigInfoParser configInfoParser,
            ILapInfoParser lapInfoParser,
            ISpecialFunctionPacketInfoParser specialFunctionPacketInfoParser,
            IAddressInfoParser addressInfoParser,
            IMessageBlockSplitter messageBlockSplitter)
        {
            this.telemetryHeaderInfoParser = telemetryHeaderInfoParser;
            this.baseSequenceParser = baseSequenceParser;
            this.configInfoParser = configInfoParser;
            this.lapInfoParser = lapInfoParser;
            this.specialFunctionPacketInfoParser = specialFunctionPacketInfoParser;
            this.addressInfoParser = addressInfoParser;
            this.messageBlockSplitter = messageBlockSplitter;
            this.arrayFunctions = new ArrayFunctions<Word>();
        }

        /// <summary>
        /// Every branch either returns an info object or throws; dataSource, sessionKey,
        /// dataBufferId and messageId are passed unchanged to whatever is built.
        /// </summary>
        public IMessageBlockInfo Parse(MessageBlock input, AuxDataInfo auxDataInfo, string dataSource, string sessionKey, ulong dataBufferId, ulong messageId)
        {
            switch (input.PacketType)
            {
                case PacketType.Telemetry:
                    // The header is parsed from the whole block before any check, because both
                    // checks below and the base sequence depend on it.
                    var headerInfo = telemetryHeaderInfoParser.Parse(new TelemetryPacketMessageBlock(input, auxDataInfo));

                    // Row data needs the address double word and a longer body, so a row header in
                    // a 16-word block is rejected with InvalidDataException rather than decoded.
                    if (headerInfo.BlockFormatInfo.TelemetryPacketType == TelemetryPacketType.Row &&
                        input.PacketSizeType == PacketSizeType.SixteenWordPacket)
                    {
                        throw new InvalidDataException(
                            $"Invalid packet type - only 64 word packets can contain row data. Unable to process quad ID: 0x{auxDataInfo.QuadIdentifier.Value:X}");
                    }

                    // A zero quad base sequence is rejected before the sequence is computed, so no
                    // telemetry info is ever built on a zero base.
                    if (auxDataInfo.QuadBaseSequence == 0)
                    {
                        throw new InvalidDataException(
                            $"Invalid telemetry packet with 0 quad base sequence. Unable to process quad ID: 0x{auxDataInfo.QuadIdentifier.Value:X}");
                    }

                    // Base plus the header's delta; PacketBaseSequenceParser shows how the delta
                    // bits are assembled.
                    var baseSequence = this.baseSequenceParser.Parse(headerInfo, auxDataInfo);

                    // The runtime header type decides the layout: periodic, synchro and low-rate
                    // data start at word 4, row data at word 6, and CAN data at word 0.
                    switch (headerInfo)
                    {
                        case PeriodicPacketHeaderInfo periodicPacketHeaderInfo:
                            return new PeriodicTelemetryPacketInfo(periodicPacketHeaderInfo,
                                new DataWords(arrayFunctions.Skip(input.Content, 4)),
                                auxDataInfo,
                                baseSequence,
                                dataSource,
                                sessionKey,
                                dataBufferId,
                                messageId, false);
                        case RowPacketHeaderInfo rowPacketHeaderInfo:
                            // Words 4 and 5 form the double-word address that, with the region
                            // size from the header, yields the row's transmission and logging
                            // addresses; AddressInfoParser throws if the header's logged block
                            // count is not below the region's block count.
                            var rowAddressInfo = addressInfoParser.Parse(rowPacketHeaderInfo.ControllerIdAndRegionSizeInfo.RegionSizeInfo, new DoubleWord(input.Content[4], input.Content[5]), rowPacketHeaderInfo.BlockFormatInfo);

                            return new RowTelemetryPacketInfo(rowPacketHeaderInfo,
                                new DataWords(arrayFunctions.Skip(input.Content, 6)),
                                auxDataInfo,
                                baseSequence,
                                rowAddressInfo,
                                dataSource,
                                sessionKey,
                                dataBufferId,
                                messageId, false);

                        case LowRatePacketHeaderInfo lowRatePacketHeaderInfo:
                            // The splitter accepts only 16-word blocks and throws
                            // BusinessException otherwise, so a low-rate header in a 64-word block
                            // fails here; each half holds eight words.
                            var lowRatePacketMessageBlocks = this.messageBlockSplitter.Split(input);
                            // Only the second half is parsed anew; the header already read from
                            // the whole block serves for the first half, since both begin at the
                            // same word.
                            var lowRateWidebandHeader = this.telemetryHeaderInfoParser.Parse(new TelemetryPacketMessageBlock(lowRatePacketMessageBlocks[1], auxDataInfo));
                            // The second half gets its own sequence from its own delta, over the
                            // same quad base sequence.
                            var lowRateBaseSequence = this.baseSequenceParser.Parse(lowRateWidebandHeader, auxDataInfo);

                            return new LowRateTelemetryPacketInfo(lowRatePacketHeaderInfo,
                                (LowRatePacketHeaderInfo)lowRateWidebandHeader,
                                new DataWords(arrayFunctions.Skip(lowRatePacketMessageBlocks[0].Content, 4)),
                                new DataWords(arrayFunctions.Skip(lowRatePacketMessageBlocks[1].Content, 4)),
                                auxDataInfo,
                                baseSequence,
                                lowRateBaseSequence,
                                dataSource,
                                sessionKey,
                                dataBufferId,
                                messageId, false);
                        case SynchroPacketHeaderInfo synchroPacketHeaderInfo:
                            return new SynchroTelemetryPacketInfo(synchroPacketHeaderInfo,
                                new DataWords(arrayFunctions.Skip(input.Content, 4)),
                                auxDataInfo,
                                baseSequence,
                                dataSource,
                                sessionKey,
                                dataBufferId,
                                messageId, false);
                        case CanPacketHeaderInfo canPacketHeaderInfo:
                            // CAN blocks keep their whole content, header words included, as data.
                            return new CanTelemetryPacketInfo(canPacketHeaderInfo,
                                new DataWords(input.Content),
                                auxDataInfo,
                                baseSequence,
                                dataSource,
                                sessionKey,
                                dataBufferId,
                                messageId, false);
                    }

                    // Reached only when the header parser returns a type that none of the cases
                    // above handle.
                    throw new BusinessException($"Unknown telemetry packet header type. type: {headerInfo.GetType()}");
                case PacketType.SpecialFunction:
                    return this.specialFunctionPacketInfoParser.Parse(input, auxDataInfo, dataSource, sessionKey, dataBufferId, messageId);
                case PacketType.Stats:
                    // Lap info and config info are both read from the same raw block.
                    return new StatsPacketInfo(lapInfoParser.Parse(input), configInfoParser.Parse(input), auxDataInfo, dataSource, sessionKey, dataBufferId, messageId, false);
            }

            // Reached for any PacketType value outside the three cases; the message shows its
            // numeric value.
            throw new BusinessException($"Invalid Packet type. type: {(int)input.PacketType}");
        }
    }
}
