namespace MELRONIX.DataPlatforms.ServiceConnectors.Abstractions.Configs
{
    /// <summary>
    /// The values start at 1, so a default of 0 matches no named strategy.
    /// </summary>
    public enum PublishStrategy
    {
        /// <summary>
        /// Use the single publisher and publish if it is possible.
        /// </summary>
        Single = 1,

        /// <summary>
        /// Publish to the specific publisher every time that publishing is needed.
        /// </summary>
        RoundRobin = 2,

        /// <summary>
        /// Publish to all of the publisher every time that publishing is needed.
        /// </summary>
        Broadcast = 3
    }
}
