/*
 * Extends the catchment and catchment-rainfall loader caches with LID and overland-flow lookups,
 * each keyed by an element id.
 */
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Domain;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HandH.Loading;

namespace Syrofen.Calculations.HandH.Loading
{
    public interface IStormSewerDataLoaderCache : ICatchmentDataLoaderCache, ICatchmentRainfallDataLoaderCache
    {
        int LIDControlID(int id);
        /// <summary>
        /// Lookups that take a unit index return the value in that unit, so callers need not
        /// convert afterwards; id-only members return counts, ids or flags.
        /// </summary>
        double TopWidthOverlandFlow(int id, UnitConversionManager.UnitIndex unit);
        double PercentInitiallySaturated(int id, UnitConversionManager.UnitIndex unit);
        int LIDControlNumber(int id);
        int LIDUnderdrainOutflowElementID(int id);
        bool OccupiesFullSubcatchment(int id);
        double LIDControlArea(int id, UnitConversionManager.UnitIndex unit);
        double PercentImperviousTreated(int id, UnitConversionManager.UnitIndex unit);
        bool SendOutflowToPerviousArea(int id);
    }
}
