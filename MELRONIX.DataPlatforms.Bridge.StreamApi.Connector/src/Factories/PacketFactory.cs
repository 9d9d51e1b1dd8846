/*
 * Serves as the single entry point that turns any supported IPacketDto into Streaming.OpenData
 * packets. The constructor builds one sub-factory per DTO kind and gives every timestamped data
 * factory the same tracker instance, so their timestamps collect in one place per session key. The
 * session start and end factories are injected, while the definitions factories are created inline
 * and handed to the configuration factory. Create matches the DTO's runtime type and forwards it,
 * passing useStringIdentifier only to the periodic, row, synchro and event factories.
 */
using MELRONIX.DataPlatforms.Bridge.StreamApi.Connector.Abstractions;
using MELRONIX.DataPlatforms.Bridge.StreamApi.Connector.Factories.ConfigurationDataPacketFactories;
using MELRONIX.DataPlatforms.Contracts.EngineeringConversion;
using MELRONIX.Streaming.OpenData;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;


namespace MELRONIX.DataPlatforms.Bridge.StreamApi.Connector.Factories
{
    internal sealed class PacketFactory : IPacketFactory
    {
        private readonly ConfigurationDataPacketFactory configurationDataPacketFactory;
        private readonly PeriodicDataPacketFactory periodicDataPacketFactory;
        private readonly SynchroDataPacketFactory synchroDataPacketFactory;
        private readonly RowDataPacketFactory rowDataPacketFactory;
        private readonly EventDataPacketFactory eventDataPacketFactory;
        private readonly ErrorDataPacketFactory errorDataPacketFactory;
        private readonly CanDataPacketFactory canDataPacketFactory;
        private readonly LapDataPacketFactory lapDataPacketFactory;
        private readonly ISessionStartPacketFactory sessionStartPacketFactory;
        private readonly ISessionEndPacketFactory sessionEndPacketFactory;
        /// <summary>
        /// This factory and the other definitions factories are field initializers, which run
        /// before the constructor body, so they already exist when configurationDataPacketFactory
        /// is built.
        /// </summary>
        private readonly EventDefinitionsFactory eventDefinitionsFactory = new EventDefinitionsFactory();
        private readonly ParameterDefinitionsFactory parameterDefinitionsFactory = new ParameterDefinitionsFactory();

        /// <summary>
        /// The coverage cursor factory gets neither the tracker nor any injected dependency.
        /// </summary>
        private readonly CoverageCursorUpdatePacketFactory coverageCursorUpdatePacketFactory = new();

        private readonly GroupDefinitionsFactory groupDefinitionsFactory = new GroupDefinitionsFactory();
        public PacketFactory(
            ISessionStartPacketFactory sessionStartPacketFactory, ISessionEndPacketFactory sessionEndPacketFactory,
            IMinMaxNanoSecSinceEpochTracker minMaxNanoSecSinceEpochTracker)
        {
            // The three definitions factories passed here are the same instances held in this
            // class's fields.
            configurationDataPacketFactory =
                new ConfigurationDataPacketFactory(eventDefinitionsFactory, parameterDefinitionsFactory, groupDefinitionsFactory);
            this.sessionStartPacketFactory = sessionStartPacketFactory;
            this.sessionEndPacketFactory = sessionEndPacketFactory;
            // Each data factory receives the one tracker passed to this constructor, so periodic,
            // synchro, row, event, error, CAN and lap timestamps all feed the same tracker.
            periodicDataPacketFactory = new PeriodicDataPacketFactory(minMaxNanoSecSinceEpochTracker);
            synchroDataPacketFactory = new SynchroDataPacketFactory(minMaxNanoSecSinceEpochTracker);
            rowDataPacketFactory = new RowDataPacketFactory(minMaxNanoSecSinceEpochTracker);
            eventDataPacketFactory = new EventDataPacketFactory(minMaxNanoSecSinceEpochTracker);
            errorDataPacketFactory = new ErrorDataPacketFactory(minMaxNanoSecSinceEpochTracker);
            canDataPacketFactory = new CanDataPacketFactory(minMaxNanoSecSinceEpochTracker);
            lapDataPacketFactory = new LapDataPacketFactory(minMaxNanoSecSinceEpochTracker);
        }

        /// <summary>
        /// Switch arms are tested top to bottom and the first type match wins, so a DTO type
        /// derived from another listed type must appear above it. Any other type throws
        /// NotImplementedException with the runtime type name in the message. A null packet matches
        /// no type pattern and reaches the discard arm, where packet.GetType() throws
        /// NullReferenceException instead.
        /// </summary>
        public IReadOnlyList<Streaming.OpenData.Packet> Create(IPacketDto packet, bool useStringIdentifier) =>
            packet switch
            {
                PeriodicDataPacketDto periodicDataPacket => periodicDataPacketFactory.Create(periodicDataPacket, useStringIdentifier),
                RowDataPacketDto rowDataPacket => rowDataPacketFactory.Create(rowDataPacket, useStringIdentifier),
                SynchroDataPacketDto synchroDataPacket => synchroDataPacketFactory.Create(synchroDataPacket, useStringIdentifier),
                LapPacketDto lapDataPacket => lapDataPacketFactory.Create(lapDataPacket),
                EventPacketDto eventDataPacket => eventDataPacketFactory.Create(eventDataPacket, useStringIdentifier),
                ErrorPacketDto errorDataPacket => errorDataPacketFactory.Create(errorDataPacket),
                CanPacketDto canDataPacket => canDataPacketFactory.Create(canDataPacket),
                SessionStartDto sessionStartPacket => sessionStartPacketFactory.Create(sessionStartPacket),
                SessionEndDto sessionEndPacket => sessionEndPacketFactory.Create(sessionEndPacket),
                CoverageCursorUpdateDto coverageCursorUpdatePacket => coverageCursorUpdatePacketFactory.Create(coverageCursorUpdatePacket),
                ConfigurationPacketDto configurationPacket => configurationDataPacketFactory.Create(configurationPacket),
                _ => throw new NotImplementedException("factory for " + packet.GetType().Name + " not implemented yet")
            };
    }
}
