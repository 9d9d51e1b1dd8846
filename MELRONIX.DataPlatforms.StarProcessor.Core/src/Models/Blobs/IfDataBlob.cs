/*
 * Holds the Dp, Pa and Tp tag records plus a Serialised flag, with no logic.
 */
namespace MELRONIX.DataPlatforms.StarProcessor.Core.Models.Blobs;
public class IfDataBlob
{
    public IfDataBlobDpTagSm IfDataBlobDpTagSm { get; set; }
    public IfDataBlobPaTagSm IfDataBlobPaTagSm { get; set; }
    public IfDataBlobTpTagSm IfDataBlobTpTagSm { get; set; }
    public bool Serialised { get; set; }
}
