namespace MELRONIX.DataPlatforms.StarProcessor.Core.Enumerations
{
    /// <summary>
    /// Values follow declaration order from 0.
    /// </summary>
    public enum IndexMode
    {
        ColumnDir, /* mode TM_COLUMN_DIR */
        RowDir, /* mode TM_ROW_DIR */
        AlternateCurves, /* mode TM_ALTERNATE_CURVES */
    }
}
