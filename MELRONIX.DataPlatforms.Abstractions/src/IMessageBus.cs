using System;

namespace MELRONIX.DataPlatforms.Abstractions;

/// <summary>
/// Pub/Sub capability for cross-pipeline communication.
/// Used for registration events, configuration updates, lifecycle signals.
/// </summary>
public interface IMessageBus
{
    /// <summary>
    /// Publish a message to all subscribers.
    /// </summary>
    /// <typeparam name="T">The type of message to publish.</typeparam>
    /// <param name="message">The message to publish.</param>
    void Publish<T>(T message);

    /// <summary>
    /// Subscribe to messages of a specific type.
    /// </summary>
    /// <typeparam name="T">The type of messages to subscribe to.</typeparam>
    /// <param name="handler">Handler to invoke when message is received.</param>
    void Subscribe<T>(Action<T> handler);

    /// <summary>
    /// Subscribe to messages of a specific type (non-generic).
    /// </summary>
    /// <param name="messageType">The type of messages to subscribe to.</param>
    /// <param name="handler">Handler to invoke when message is received.</param>
    void Subscribe(Type messageType, Delegate handler);

    /// <summary>
    /// Unsubscribe from messages.
    /// </summary>
    /// <typeparam name="T">The type of messages to unsubscribe from.</typeparam>
    /// <param name="handler">The handler to remove.</param>
    void Unsubscribe<T>(Action<T> handler);
}
