namespace MELRONIX.DataPlatforms.Secu4.Routing.Contracts;

/// <summary>
/// Kafka security protocol configuration for SSL/SASL authentication.
/// </summary>
public enum KafkaSecurityProtocol
{
    /// <summary>
    /// Plaintext communication (current default).
    /// </summary>
    Plaintext,

    /// <summary>
    /// SSL/TLS encrypted communication.
    /// </summary>
    Ssl,

    /// <summary>
    /// SASL authentication over plaintext.
    /// </summary>
    SaslPlaintext,

    /// <summary>
    /// SASL authentication over SSL/TLS.
    /// </summary>
    SaslSsl
}
