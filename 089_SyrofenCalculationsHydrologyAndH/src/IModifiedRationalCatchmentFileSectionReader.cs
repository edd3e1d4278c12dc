/*
 * Extends the rational-method catchment reader with Modified Rational results keyed by element id.
 * These are frequency, C adjustments, allowable outflow, required storage, Td and Tc values,
 * intensities and flows, storm calculations, and a trapezoidal hydrograph returned as an
 * ITimeSeries.
 */
using System.Collections.Generic;
using Syrofen.Calculations.HHSolver.Domain;

namespace Syrofen.Calculations.HydrologyAndHydraulics.OutputReader
{
	public interface IModifiedRationalCatchmentFileSectionReader : IRationalMethodCatchmentFileSectionReader
	{
		double GetFrequency(int id);
		double GetCAdj(int id);
		double GetAllowableOutflow(int id);
		double GetRequiredStorage(int id);
		double GetTd(int id);
		double GetTc(int id);
		double GetIntensity(int id);
		double GetPeakInflow(int id);
		double GetArea(int id);
		double GetWeightedC(int id);
		double GetAdjustedC(int id);
		double GetTotalTime(int id);
		double GetMethodTOutflowBreakpoint(int id);
		double GetTdIntensity(int id);
		double GetTdFlow(int id);
		/// <summary>
		/// The Pre getters return the same types as GetTcCollection, GetCAreaCollection and
		/// GetPeakDischargeCollection, which are inherited through
		/// IRationalMethodCatchmentFileSectionReader.
		/// </summary>
		ITimeOfConcentrationCollection GetPreTimeOfConcentrationCollection(int id);
		ICAreaDataCollection GetPreCAreaCollection(int id);
		IList<IPeakDischarge> GetPrePeakDischargeCollection(int id);
		IList<IModifiedRationalStormCalculation> GetStormCalculationCollection(int id);
		ITimeSeries GetTrapezoidalHydrograph(int id);
	}
}
