namespace MELRONIX.DataPlatforms.Contracts.EngineeringConversion.Enumerations;

public enum FormulaType
{
    // Keep these values in line with the definitions in bd_types.h
    Unspecified = 0,
    /// <summary>
    /// Implicit values 1 and 2 must stay in step with the native constants.
    /// </summary>
    Fdl, // FORMULA_TYPE_FDL = 1
    CSharp // FORMULA_TYPE_CSHARP = 2
}
