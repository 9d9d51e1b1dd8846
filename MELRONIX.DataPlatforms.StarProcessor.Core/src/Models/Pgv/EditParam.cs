/*
 * Edit settings shared by parameters and axes: an address, maximum difference, schema and user
 * read-only state. It also holds an IfDataBlob, a measurement parameter, and holders that refer to
 * a record layout and a string.
 */
using MELRONIX.DataPlatforms.StarProcessor.Core.Enumerations;
using MELRONIX.DataPlatforms.StarProcessor.Core.Models.Blobs;
using MELRONIX.DataPlatforms.StarProcessor.Core.Models.Common;

namespace MELRONIX.DataPlatforms.StarProcessor.Core.Models.Pgv;

public class EditParam
{
    public uint Address { get; set; }

    public IfDataBlob IfDataBlob { get; set; }

    public double MaxDiff { get; set; }

    public MeasParam MeasParam { get; set; }

    public IdObject RecordLayoutHolder { get; set; }

    public uint Schema { get; set; }

    public IdObject StringHolder { get; set; }

    public ReadOnlyDataState UserReadOnlyDataState { get; set; }
}
