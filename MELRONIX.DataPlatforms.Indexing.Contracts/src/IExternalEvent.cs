/*
 * Events that carry a Domain string; NotificationEnvelope reads it when wrapping them.
 */
namespace MELRONIX.DataPlatforms.Indexing.Contracts;

public interface IExternalEvent : IEvent
{
    string Domain { get; }
}
