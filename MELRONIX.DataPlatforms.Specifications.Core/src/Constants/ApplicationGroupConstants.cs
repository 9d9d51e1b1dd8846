/*
 * Internal string constants: two application group codes and a description text for the virtual
 * group.
 */
namespace MELRONIX.DataPlatforms.Specifications.Core.Constants
{
    internal static class ApplicationGroupConstants
    {
        public const string CANApp = "CANP";
        public const string VirtualApp = "VIRT";
        public const string VirtualAppDescription = "Virtual Parameters";
    }
}
