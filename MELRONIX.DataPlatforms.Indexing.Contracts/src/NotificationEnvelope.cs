/*
 * Wraps any object as a notification with its domain, its type name and a creation time.
 */
namespace MELRONIX.DataPlatforms.Indexing.Contracts;

using System;

public class NotificationEnvelope
{
    /// <summary>
    /// MessageType is the runtime class name, for example FileScanningStarted, and CreationTime
    /// uses local time, not UTC.
    /// </summary>
    public NotificationEnvelope(IExternalEvent content) : this(content.Domain, content, content.GetType().Name,
        DateTime.Now)
    {
    }

    public NotificationEnvelope(string domain, object content, string messageType, DateTime creationTime)
    {
        Domain = domain;
        Content = content;
        MessageType = messageType;
        CreationTime = creationTime;
    }

    public string Domain { get; }
    public object Content { get; }
    public string MessageType { get; }
    public DateTime CreationTime { get; }
}
