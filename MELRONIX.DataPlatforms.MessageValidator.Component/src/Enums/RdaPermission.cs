/*
 * RDA permission levels; Unrestricted is 0, so it is the enum's default value.
 */
namespace MELRONIX.DataPlatforms.MessageValidator.Component.Enums
{
    public enum RdaPermission
    {
        Unrestricted = 0,

        Restricted = 1,
    }
}
