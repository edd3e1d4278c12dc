/*
 * Declares the unit hydrograph catchment reader. On top of the inherited Tc collection getter, it
 * adds per-id scalars for time increment, computed and unit peaks, Vp, Vri, Vrp, Vi, shape factor,
 * Kfactor and timing. It also returns three lists: coordinates, adjusted coordinates and
 * calculation results.
 */
using System.Collections.Generic;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Domain.Support.Output.Hydrology.UnitHydrograph;

namespace Syrofen.Calculations.HydrologyAndHydraulics.OutputReader
{
	public interface IUnitHydrographCatchmentFileSectionReader : IFileSectionReader, ITcResultsFileSectionReader
	{
		double GetComputationalTimeIncrement(int id);
		double GetComputedPeakTime(int id);
		double GetComputedPeakRunoff(int id);
		double GetPeakPlusBaseFlow(int id);
		double GetVp(int id);
		double GetVri(int id);
		double GetVrp(int id);
		double GetVi(int id);
		double GetShapeFactor(int id);
		double GetPercentUnderRisingLimb(int id);
		double GetKfactor(int id);
		double GetTrTp(int id);
		double GetUnitPeak(int id);
		double GetUnitPeakTime(int id);
		double GetUnitRecedingLimb(int id);
		double GetTotalUnitTime(int id);
		
		/// <summary>
		/// These lists use concrete classes from the UnitHydrograph output namespace rather than
		/// interfaces.
		/// </summary>
		IList<UnitHydrographCoordinate> GetUnitHydrographCoordinates(int id);
		IList<UnitHydrographAdjustedCoordinate> GetAdjustedUnitHydrographCoordinates(int id);
		IList<UnitHydrographCalculationResult> GetUnitHydrographCalculations(int id);
	}
}
