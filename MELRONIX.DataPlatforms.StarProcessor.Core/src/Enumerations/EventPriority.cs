namespace MELRONIX.DataPlatforms.StarProcessor.Core.Enumerations
{
    /// <summary>
    /// High is the default value 0.
    /// </summary>
    public enum EventPriority
    {
        High,
        Medium,
        Low,
        Debug
    } /* was EPR in TP5UsePriorityType */
}
