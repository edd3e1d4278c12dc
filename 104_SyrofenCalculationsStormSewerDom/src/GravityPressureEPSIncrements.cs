/*
 * Three named increment selectors with negative values -3 to -1: hydraulic reporting, hydrologic,
 * and all pressure increments.
 */
namespace Syrofen.Calculations.StormSewer.Domain
{
    #region GravityPressureEPSIncrements

    public enum GravityPressureEPSIncrements
    {
        HydraulicReportingIncrements = -3,
        HydrologicIncrements = -2,
        AllPressureIncrements = -1
    }

    #endregion
}
