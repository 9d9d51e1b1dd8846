/*
 * Container for an array of binary images, a reference controller string and a schema number.
 */
namespace MELRONIX.DataPlatforms.StarProcessor.Core.Models.Pgv;

public class BinaryBuffer
{
    public BinaryImage[] BinaryImages { get; set; }

    public string ReferenceController { get; set; }

    public ushort Schema { get; set; }
}
