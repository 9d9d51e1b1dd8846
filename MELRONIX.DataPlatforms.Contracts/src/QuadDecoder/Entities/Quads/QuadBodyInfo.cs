/*
 * Carries a quad body's words as one array stored by reference; the field is readonly, but its
 * elements can still be changed.
 */
using System.Diagnostics.CodeAnalysis;
using MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities.Base;

namespace MELRONIX.DataPlatforms.Contracts.QuadDecoder.Entities.Quads;

[ExcludeFromCodeCoverage]
public class QuadBodyInfo
{
    public readonly Word[] Words;

    public QuadBodyInfo(Word[] words)
    {
        Words = words;
    }
}
