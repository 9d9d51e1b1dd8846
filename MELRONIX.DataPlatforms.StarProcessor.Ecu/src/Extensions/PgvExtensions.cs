/*
 * Reads identity fields from the first application entry of a PGV header. The program ID is the
 * top 16 bits of its version ID, and the program name is that ID in hex. A null PGV yields zero or
 * null rather than throwing.
 */
using MELRONIX.DataPlatforms.StarProcessor.Core.Models.Pgv;
using MELRONIX.DataPlatforms.StarProcessor.Core.Utils;

namespace MELRONIX.DataPlatforms.StarProcessor.Ecu.Extensions;

public static class PgvExtensions
{
    public static ushort GetAppId(this Pgv pgv) => pgv?.Header.AppSet.AppIds[0] ?? (ushort)0;

    public static uint GetFullQualifiedAppId(this Pgv pgv) => pgv != null ? (uint)MinWinDefH.MakeLong(pgv.GetProgramId(), pgv.Header.AppSet.AppIds[0]) : 0;

    public static string GetAppName(this Pgv pgv) => pgv?.Header.AppSet.AppNames[0];

    public static ushort GetProgramId(this Pgv pgv) => pgv != null ? (ushort)(pgv.Header.AppSet.ProgVersIds[0] >> 16) : (ushort)(0);

    public static string GetProgramName(this Pgv pgv) => pgv?.GetProgramId().ToString("X");
}
