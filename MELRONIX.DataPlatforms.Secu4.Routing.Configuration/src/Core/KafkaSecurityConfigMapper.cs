/*
 * Turns a file security section into a KafkaSecurityConfig, or into null when it asks for plain
 * text with nothing else set. Protocol and SASL mechanism strings are matched case-insensitively,
 * in both joined and underscore or hyphen forms. Unknown values throw NotImplementedException.
 */
using MELRONIX.DataPlatforms.Secu4.Routing.Configuration.FileConfig;
using MELRONIX.DataPlatforms.Secu4.Routing.Contracts;

namespace MELRONIX.DataPlatforms.Secu4.Routing.Configuration.Core;

internal static class KafkaSecurityConfigMapper
{
    public static KafkaSecurityConfig? Map(KafkaBrokerSecurityFileConfig sec, ISecretResolver secrets)
    {
        // Null tells callers to use their fallback security. If any one field is set, even with
        // Plaintext, the method returns a full config.
        if (sec.Protocol.Equals("Plaintext", StringComparison.OrdinalIgnoreCase)
            && sec.SaslMechanism is null && sec.SaslUsername is null && sec.SaslPassword is null
            && sec.SslCaLocation is null && sec.SslCertificateLocation is null
            && sec.SslKeyLocation is null && sec.SslKeyPassword is null)
        {
            return null;
        }

        var protocol = sec.Protocol.ToLowerInvariant() switch
        {
            "ssl" => KafkaSecurityProtocol.Ssl,
            "saslplaintext" or "sasl_plaintext" => KafkaSecurityProtocol.SaslPlaintext,
            "saslssl" or "sasl_ssl" => KafkaSecurityProtocol.SaslSsl,
            "plaintext" => KafkaSecurityProtocol.Plaintext,
            null => KafkaSecurityProtocol.Plaintext,
            _ => throw new NotImplementedException($"Kafka security protocol '{sec.Protocol}' is not supported.")
        };

        // A missing mechanism maps to Plain whatever the protocol; for example, Ssl with no
        // mechanism still carries Plain.
        KafkaSaslMechanism? mechanism = sec.SaslMechanism?.ToLowerInvariant() switch
        {
            "scramsha256" or "scram-sha-256" => KafkaSaslMechanism.ScramSha256,
            "scramsha512" or "scram-sha-512" => KafkaSaslMechanism.ScramSha512,
            "gssapi" => KafkaSaslMechanism.Gssapi,
            "oauthbearer" => KafkaSaslMechanism.OAuthBearer,
            "plain" => KafkaSaslMechanism.Plain,
            null => KafkaSaslMechanism.Plain,
            _ => throw new NotImplementedException($"Kafka SASL mechanism '{sec.SaslMechanism}' is not supported.")
        };

        // Username, password, key location and key password go through the secret resolver, while
        // the CA and certificate locations are passed on as written.
        return new KafkaSecurityConfig(
            protocol,
            mechanism,
            secrets.Resolve(sec.SaslUsername),
            secrets.Resolve(sec.SaslPassword),
            sec.SslCaLocation,
            sec.SslCertificateLocation,
            secrets.Resolve(sec.SslKeyLocation),
            secrets.Resolve(sec.SslKeyPassword));
    }
}
