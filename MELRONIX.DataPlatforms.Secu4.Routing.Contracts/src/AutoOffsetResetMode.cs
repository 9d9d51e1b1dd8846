namespace MELRONIX.DataPlatforms.Secu4.Routing.Contracts;

/// <summary>
/// Where a consumer starts reading a topic (librdkafka <c>auto.offset.reset</c>, or a given start offset).
/// </summary>
public enum AutoOffsetResetMode
{
    Latest,
    Earliest,
    FromOffset
}
