/*
 * Validation outcomes: Discard is -1, Retry is 0 and Validated is 1, so a default value means
 * Retry.
 */
namespace MELRONIX.DataPlatforms.MessageValidator.Component.Validation
{
    public enum ValidationResult
    {
        Discard = -1,

        Retry = 0,

        Validated = 1,
    }
}
