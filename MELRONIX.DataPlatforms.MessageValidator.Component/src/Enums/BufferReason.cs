/*
 * Reasons a message block is buffered; None is 0, so a default value means no reason.
 */
namespace MELRONIX.DataPlatforms.MessageValidator.Component.Enums
{
    public enum BufferReason
    {
        None = 0,

        ConfigNotFound = 1,

        RdaNotFound = 2,
    }
}
