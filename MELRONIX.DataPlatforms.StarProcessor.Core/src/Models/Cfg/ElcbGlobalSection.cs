/*
 * Global section words: block id, config and section checksums, program status and unique id, with
 * config size and date-time each stored as High and Low 16-bit fields.
 */
using MELRONIX.DataPlatforms.StarProcessor.Core.Utils;

namespace MELRONIX.DataPlatforms.StarProcessor.Core.Models.Cfg;

public class ElcbGlobalSection
{
    public ushort ConfigBlockId;

    public ushort ConfigChecksum;

    public ushort ConfigSizeHigh;

    public ushort ConfigSizeLow;

    public ushort DateTimeHigh;

    public ushort DateTimeLow;

    public ElcbSectionHeader Header;

    public ushort ProgStatus;

    public ushort SectionChecksum;

    public ushort UniqueId;
}
