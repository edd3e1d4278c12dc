/*
 * Kinds of special calculation, each given an explicit integer. Generic is -1, so no member is
 * zero, and the values do not change if members are reordered.
 */
namespace Syrofen.Calculations.HHSolver
{
    public enum SpecialCalcType
    {
        Generic = -1,
        Outlet = 100,
        Other = 200,
        RainfallReport = 300,
        IDFReport = 400,
        IDFToRNF = 500,
        ImportRainfall = 600,
        ImportIDF = 700,
        Catchments = 800,
        LID = 850,
        TR55 = 9860,
        RationalMethods = 9861,
    }
}
