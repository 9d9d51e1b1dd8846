namespace MELRONIX.DataPlatforms.EngineeringConversion.Core.Enums
{
    /// \ingroup groupMainControllerEnum
    /// \brief Enumerates where the next forward sample is located
    /// \enum NextForwardSampleState
    internal enum NextForwardSampleState
    {
        /// <summary>
        /// Decompressing a multi-sample, reading an instruction or reading a sample are the states
        /// a forward read steps through.
        /// </summary>
        DecompressMultiSample,
        AcquireInstruction,
        AcquireSample,
    }
}
