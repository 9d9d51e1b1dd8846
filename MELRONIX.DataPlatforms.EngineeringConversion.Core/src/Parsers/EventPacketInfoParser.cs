/*
 * Builds one EventPacketDto from a validated event packet. The event description in the processing
 * context supplies a conversion for each of the three raw event words, and valueConverterFactory
 * turns each raw value into an engineering value with that conversion. The data format identifier
 * is requested from the data format manager client using the data source and the description key.
 * The timestamp is the packet's base epoch adjusted by the event's sequence number. Any exception
 * is logged and an empty list is returned.
 */
using MELRONIX.DataPlatforms.Abstractions;
using MELRONIX.DataPlatforms.Abstractions.Logging;
using MELRONIX.DataPlatforms.Contracts.Base;
using MELRONIX.DataPlatforms.Contracts.EngineeringConversion;
using MELRONIX.DataPlatforms.Contracts.MessageValidator.Entities;
using MELRONIX.DataPlatforms.Contracts.Specification.Entities;
using MELRONIX.DataPlatforms.EngineeringConversion.Core.Abstractions;

namespace MELRONIX.DataPlatforms.EngineeringConversion.Core.Parsers;

internal sealed class EventPacketInfoParser : IEventPacketInfoParser
{
    private readonly ILogger                       logger;
    private readonly IValueConverterFactory        valueConverterFactory;
    private readonly IDataFormatManagerServiceClient dataFormatManagerServiceClient;
    private readonly ITimestampUtilities            timestampUtilities;

    public EventPacketInfoParser(ILogger logger, IValueConverterFactory valueConverterFactory, IDataFormatManagerServiceClient dataFormatManagerServiceClient, ITimestampUtilities timestampUtilities)
    {
        this.logger = logger;
        this.valueConverterFactory = valueConverterFactory;
        this.dataFormatManagerServiceClient= dataFormatManagerServiceClient;
        this.timestampUtilities = timestampUtilities;
    }
        
    public IReadOnlyList<EventPacketDto> Parse(ValidatedEventPacketInfo obj)
    {
        var result = new List<EventPacketDto>();
        try
        {
            // The validated packet is disposed at the end of the try block, after the DTO has been
            // built from it.
            using var container = obj;
            var eventPacketInfo = obj.EventPacketInfo;
            var eventInfo = eventPacketInfo.EventInfo;
            var message = eventInfo.EventId;
            var descriptionInfo = obj.ProcessingContext.EventDescriptionInfo;
                
            var rawWord0 = descriptionInfo.EventHolderInfoW1;
            // Holder W1 pairs with EventWord0, W2 with EventWord1 and W3 with EventWord2; each
            // holder's own conversion is applied to its word.
            var value1 = valueConverterFactory.Create(rawWord0.Conversion).Convert(eventInfo.EventWord0.Value);
                
            var rawWord1 = descriptionInfo.EventHolderInfoW2;
            var value2 = valueConverterFactory.Create(rawWord1.Conversion).Convert(eventInfo.EventWord1.Value);
                
            var rawWord2 = descriptionInfo.EventHolderInfoW3;
            var value3 = valueConverterFactory.Create(rawWord2.Conversion).Convert(eventInfo.EventWord2.Value);
                
            // This lookup runs after the three conversions, so a failing conversion skips the
            // service call.
            var dataFormatId = dataFormatManagerServiceClient.GetEventDataFormatId(obj.DataSource, descriptionInfo.Key);
            // descriptionInfo.Key fills two constructor arguments, the second and the thirteenth.
            result.Add(new EventPacketDto(message, 
                descriptionInfo.Key, 
                timestampUtilities.AdjustLocalTimestampToUnixEpochNs(eventPacketInfo.AuxDataInfo.TimestampBaseEpoch, eventInfo.SequenceNumber), 
                value1, 
                value2, 
                value3, 
                dataFormatId, 
                obj.DataSource, 
                obj.SessionKey, 
                descriptionInfo.AppName, 
                obj.DataBufferId, 
                obj.MessageId,
                descriptionInfo.Key,
                obj.OffloadData));
            return result;
        }
        catch (Exception e)
        {
            // The list is only added to as the last step of the try block, so this path always
            // returns an empty list.
            logger.Error($"Exception processing event {e}");
            return result;
        }
    }
}
