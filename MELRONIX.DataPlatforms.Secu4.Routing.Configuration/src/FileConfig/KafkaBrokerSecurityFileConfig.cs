namespace MELRONIX.DataPlatforms.Secu4.Routing.Configuration.FileConfig;

/// <summary>
/// Broker wire-security configuration read from JSON
/// (<c>KafkaBroker:Security</c>). Secret values may be given either as
/// <c>${ENV_VAR_NAME}</c> placeholders - resolved from the named environment
/// variable - or as literal values.
/// </summary>
public class KafkaBrokerSecurityFileConfig
{
    /// <summary>Security protocol: Plaintext, Ssl, SaslPlaintext or SaslSsl.</summary>
    public string Protocol { get; set; } = "Plaintext";

    /// <summary>SASL mechanism: Plain, ScramSha256 or ScramSha512 (SASL protocols only).</summary>
    public string? SaslMechanism { get; set; }

    /// <summary>SASL username (SASL protocols only); may be an <c>${ENV_VAR_NAME}</c> placeholder.</summary>
    public string? SaslUsername { get; set; }

    /// <summary>SASL password (SASL protocols only); may be an <c>${ENV_VAR_NAME}</c> placeholder.</summary>
    public string? SaslPassword { get; set; }

    /// <summary>Path to the CA certificate file (SSL protocols only).</summary>
    public string? SslCaLocation { get; set; }

    /// <summary>Path to the client PEM certificate (SSL protocols only).</summary>
    public string? SslCertificateLocation { get; set; }

    /// <summary>Path to the client PEM private key (SSL protocols only).</summary>
    public string? SslKeyLocation { get; set; }

    /// <summary>PEM private key passphrase (SSL protocols only); may be an <c>${ENV_VAR_NAME}</c> placeholder.</summary>
    public string? SslKeyPassword { get; set; }
}
