namespace MELRONIX.DataPlatforms.Secu4.Routing.Contracts;

/// <summary>
/// SASL authentication mechanism for Kafka.
/// </summary>
public enum KafkaSaslMechanism
{
    /// <summary>
    /// Plain username/password (requires SSL for security).
    /// </summary>
    Plain,

    /// <summary>
    /// Salted Challenge Response Authentication Mechanism with SHA-256.
    /// </summary>
    ScramSha256,

    /// <summary>
    /// Salted Challenge Response Authentication Mechanism with SHA-512.
    /// </summary>
    ScramSha512,

    /// <summary>
    /// Generic Security Services Application Program Interface.
    /// </summary>
    Gssapi,

    /// <summary>
    /// OAuth Bearer token authentication.
    /// </summary>
    OAuthBearer
}
