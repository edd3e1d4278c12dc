/*
 * Unit-hydrograph catchment described by time-area data: method and time-mode selectors, a runoff
 * coefficient, pervious and impervious subareas, a coefficient table, and the subareas viewed as
 * catchments.
 */
using System.Xml.Serialization;

namespace Syrofen.Calculations.HHSolver.Domain
{
	public interface ICatchmentTimeArea : IUnitHydrographCatchment
	{
		Syrofen.Domain.StormSewer.TimeAreaMethodEnum TimeAreaMethod { get; }
		double GetTotalTimeInSeconds();
		double GetTotalArea();
		double RunoffCoefficient { get; }
		Syrofen.Domain.StormSewer.TimeModeType TimeMode { get; }
		ITimeAreaSubarea PerviousSubarea { get; }
		ITimeAreaSubarea ImperviousSubarea { get; }
		ITimeAreaCoefficientTable TimeAreaCoefficientTable { get; }
		ITimeAreaCatchmentCollection SubareasAsCatchments { get; }
	}
}
