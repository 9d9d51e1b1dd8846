/*
 * Frequency formats: Frequency is 0 and the default, and Edge, the last, is 4.
 */
namespace MELRONIX.DataPlatforms.StarProcessor.Core.Enumerations
{
    public enum FrequencyType
    {
        Frequency,     /* FREQ_FMT_FRQ */
        Cylinder,      /* FREQ_FMT_CYC */
        Cycle,         /* FREQ_FMT_GAP */
        UnknownLogType,
        Edge
    }
}
