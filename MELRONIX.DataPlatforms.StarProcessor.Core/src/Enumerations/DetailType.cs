/*
 * Session detail kinds, from Notused at 0 to Weather at 10; the members marked Spec2005 take 11 to
 * 16.
 */
namespace MELRONIX.DataPlatforms.StarProcessor.Core.Enumerations
{
    public enum DetailType
    {
        Notused,
        Driver,
        Title,
        Notes,
        Start,
        End,
        Program,
        Data,
        SerialNo,
        Circuit,
        Weather,
        RaceTest, // Spec2005
        Car,      // Spec2005
        Spare1,   // Spec2005
        Spare2,   // Spec2005
        Spare3,   // Spec2005
        Spare4    // Spec2005
    }
}
