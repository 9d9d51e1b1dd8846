/*
 * Declares packet writers that take lists of DTOs asynchronously and raise an event with data
 * source, session key and identifiers, plus a connector-service lookup by session key.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using MELRONIX.Streaming.Abstraction;

namespace MELRONIX.DataPlatforms.Bridge.StreamApi.Connector.Abstractions
{
    public interface IPacketWriter
    {
        event EventHandler<(string dataSource, string sessionKey, Dictionary<string,string> identifiers)> WritingPacketFinished;
    }
    
    internal interface IPacketWriterConnectorServiceRepository
    {
        IPacketWriterConnectorService Get(string sessionKey);
    }
    
    /// <summary>
    /// The in modifier lets a writer of a base DTO type stand in where a writer of a derived type
    /// is expected.
    /// </summary>
    internal interface IPacketWriter<in TWritingDto> : IPacketWriter
    {
        Task WriteAsync(IReadOnlyList<TWritingDto> data);
    }
}
