using System.Collections.Generic;

namespace Syrofen.Calculations.HHSolver.Domain.Hydrology.UnitHydrograph.TimeArea
{
    /// <summary>
    /// The subareas of a time-area catchment, each standing as a catchment of its own.
    /// </summary>
    public class TimeAreaCatchmentCollection : List<ICatchmentTimeArea>, ITimeAreaCatchmentCollection
    {
    }
}
