/*
 * Pairs a quad's words with the epoch its timestamp is relative to, and refuses to construct when
 * that epoch lies before the Unix epoch.
 */
using MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities.Base;
using System;
using System.Diagnostics.CodeAnalysis;

namespace MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities.Quads;

[ExcludeFromCodeCoverage]
public class RawQuad
{
    public readonly Word[] Words;

    /// <summary>
    /// Timestamp of the quad with respect to the epoch specified in this object
    /// </summary>
    public readonly DateTimeOffset TimestampBaseEpoch;

    public RawQuad(Word[] words, DateTimeOffset timestampBaseEpoch)
    {
        Words = words;

        // Compares the UTC instant, so 01:00 at offset +02:00 on the Unix epoch's day becomes
        // 23:00 UTC the day before and throws.
        if (timestampBaseEpoch.UtcDateTime < DateTime.UnixEpoch)
        {
            throw new ArgumentOutOfRangeException(nameof(timestampBaseEpoch), timestampBaseEpoch, "The timestamp epoch must be at least equal to or greater than the Unix epoch (00:00:00.0000000 UTC, January 1, 1970, in the Gregorian calendar)");
        }

        TimestampBaseEpoch = timestampBaseEpoch;
    }
}
