namespace MELRONIX.DataPlatforms.Secu4.Routing.Contracts;

/// <summary>
/// Kafka security configuration for SSL/SASL authentication.
/// </summary>
public class KafkaSecurityConfig
{
    /// <summary>
    /// Creates a new instance of KafkaSecurityConfig.
    /// </summary>
    public KafkaSecurityConfig(
        KafkaSecurityProtocol protocol = KafkaSecurityProtocol.Plaintext,
        KafkaSaslMechanism? saslMechanism = null,
        string? saslUsername = null,
        string? saslPassword = null,
        string? sslCaLocation = null,
        string? sslCertificateLocation = null,
        string? sslKeyLocation = null,
        string? sslKeyPassword = null)
    {
        // Values are stored as given, with no check that the SASL or SSL fields match Protocol. A
        // Plaintext config can still carry credentials, so readers must choose the fields that
        // apply. With all defaults, Protocol is Plaintext and every other field is null.
        Protocol = protocol;
        // A null mechanism means none was chosen. It is distinct from Plain, the first enum value.
        SaslMechanism = saslMechanism;
        SaslUsername = saslUsername;
        SaslPassword = saslPassword;
        // These are file locations, not file contents. Nothing here checks that the files exist.
        SslCaLocation = sslCaLocation;
        SslCertificateLocation = sslCertificateLocation;
        SslKeyLocation = sslKeyLocation;
        SslKeyPassword = sslKeyPassword;
    }

    /// <summary>
    /// Security protocol to use (Plaintext, Ssl, SaslPlaintext, SaslSsl).
    /// </summary>
    public KafkaSecurityProtocol Protocol { get; }

    /// <summary>
    /// SASL mechanism (Plain, ScramSha256, ScramSha512, Gssapi, OAuthBearer).
    /// </summary>
    public KafkaSaslMechanism? SaslMechanism { get; }

    /// <summary>
    /// SASL username.
    /// </summary>
    public string? SaslUsername { get; }

    /// <summary>
    /// SASL password.
    /// </summary>
    public string? SaslPassword { get; }

    /// <summary>
    /// CA certificate location for SSL verification.
    /// </summary>
    public string? SslCaLocation { get; }

    /// <summary>
    /// Client certificate location (optional, for mTLS).
    /// </summary>
    public string? SslCertificateLocation { get; }

    /// <summary>
    /// Client private key location (optional, for mTLS).
    /// </summary>
    public string? SslKeyLocation { get; }

    /// <summary>
    /// Client key password (optional, for mTLS).
    /// </summary>
    public string? SslKeyPassword { get; }
}
