/*
 * Holds the decoded header fields of a quad packet as read-only values and checks only that the
 * timestamp base is not earlier than the Unix epoch. The raw sequence word is kept next to its
 * ulong value. Dispose releases each Word-based field the instance holds. Empty supplies an
 * all-zero instance based at the Unix epoch.
 */
using System.Buffers;
using System.Buffers.Binary;
using System.Diagnostics.CodeAnalysis;
using MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities.Base;

namespace MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities.Quads;

[ExcludeFromCodeCoverage]
public class AuxDataInfo : IDisposable
{
    public readonly DoubleWord QuadIdentifier;
    public readonly Word PacketFlags;
    public readonly Word MissingQuadCount;
    public readonly Word PacketNumber;
    public readonly QuadVersionWord QuadVersion;
    public readonly ulong QuadBaseSequence;
    public readonly Word QuadBaseSequenceWord;
    public readonly DateTimeOffset TimestampBaseEpoch;
    
    
    public AuxDataInfo(DoubleWord quadIdentifier, Word packetFlags, Word missingQuadCount, Word packetNumber, Word quadBaseSequenceWord, QuadVersionWord quadVersion, ulong quadBaseSequence, DateTimeOffset timestampBaseEpoch)
    {
        QuadIdentifier = quadIdentifier;
        PacketFlags = packetFlags;
        MissingQuadCount = missingQuadCount;
        PacketNumber = packetNumber;
        QuadBaseSequenceWord = quadBaseSequenceWord;
        QuadBaseSequence = quadBaseSequence;
        QuadVersion = quadVersion;
        // The check runs in UTC, so a value whose local time equals the epoch but carries a
        // positive offset falls before it and is rejected.
        if (timestampBaseEpoch.UtcDateTime < DateTime.UnixEpoch)
        {
            throw new ArgumentOutOfRangeException(nameof(timestampBaseEpoch), timestampBaseEpoch, 
                "The timestamp epoch must be at least equal to or greater than the Unix epoch (00:00:00.0000000 UTC, January 1, 1970, in the Gregorian calendar)");
        }
        TimestampBaseEpoch = timestampBaseEpoch;
    }

    /// <summary>
    /// Each access builds a new instance, so disposing one never affects another.
    /// </summary>
    public static AuxDataInfo Empty => new(DoubleWord.Zero, Word.Zero, Word.Zero, Word.Zero, Word.Zero, new QuadVersionWord(Word.Zero), 0, DateTimeOffset.UnixEpoch);

    #region Dispose

    private bool disposed = false;

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    protected virtual void Dispose(bool disposing)
    {
        // Repeated Dispose calls return here, so the word fields are disposed at most once.
        if (disposed) return;
        // The word fields are released only on the Dispose() path; the ulong and DateTimeOffset
        // need no release.
        if (disposing)
        {
            QuadIdentifier.Dispose();
            PacketFlags.Dispose();
            MissingQuadCount.Dispose();
            PacketNumber.Dispose();
            QuadBaseSequenceWord.Dispose();
            QuadVersion.Dispose();
        }
        
        disposed = true;
    }

    #endregion
}
