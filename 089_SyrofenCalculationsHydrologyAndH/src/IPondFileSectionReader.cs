/*
 * Extends the infiltration reader with pond results keyed by element id. The getters fall into
 * groups: Cent and plug-flow timing, mass-balance volumes, peaks with their times, starting
 * conditions with an EVQ table, ICPM_ starting and ending values, maximum storage, and Forward and
 * Reverse peaks and totals. The last getter returns a diversion rating table.
 */
using System.Collections.Generic;
using Syrofen.Calculations.HHSolver.Domain;

namespace Syrofen.Calculations.HydrologyAndHydraulics.OutputReader
{
	public interface IPondFileSectionReader : IInfiltrationFileSectionReader
	{
		double GetCentOutflow(int id);
		double GetCentInflow(int id);
		double GetCentToCent(int id);
		double GetIncrPlugFlow(int id);
		double GetLargePlugTime(int id);
		double GetLargePlugVol(int id);
		double GetLargePlugT1(int id);
		double GetLargePlugT2(int id);
		double GetPeakTimeOut(int id);
		double GetPeakTimeIn(int id);
		double GetPeakToPeak(int id);
		/// <summary>
		/// This is a boolean per pond. The ICPM_ getters below return a separate set of starting,
		/// ending and difference values.
		/// </summary>
		bool GetIsICPMPond(int id);
		double GetTotalPeakFlow(int id);
		double GetTotalTimeToPeak(int id);
		double GetTotalVolume(int id);
		/// <summary>
		/// The mass-balance getters mirror IChannelMassBalanceFileSectionReader, except that
		/// infiltration and outflow are named GetInfiltrationVolume and GetHydrographVolumeOut
		/// here.
		/// </summary>
		double GetInitialVolume(int id);
		double GetHYGVolumeIn(int id);
		double GetInfiltrationVolume(int id);
		double GetHydrographVolumeOut(int id);
		double GetRetainedVolume(int id);
		double GetUnroutedVolume(int id);
		double GetPercentOfInflowVolume(int id);
		double GetPeakInflow(int id);
		double GetPeakInflowTime(int id);
		double GetPeakOutflow(int id);
		double GetPeakOutflowTime(int id);
		double GetPeakInfiltration(int id);
		double GetPeakInfiltrationTime(int id);
		double GetPeakElevation(int id);
		double GetPeakStorage(int id);
		/// <summary>
		/// These are the same starting-condition getters and IEVQTableRow table type as
		/// IChannelRoutingFileSectionReader. Here the row count is named GetnElevations.
		/// </summary>
		double GetStartingWSElevation(int id);
		double GetStartingVolume(int id);
		double GetStartingOutflow(int id);
		double GetStartingInfiltration(int id);
		double GetStartingTotalQOut(int id);
		double GetTimeIncrement(int id);
		int GetnElevations(int id);
		IList<IEVQTableRow> GetEVQTable(int id);
		/// <summary>
		/// Each Forward and Reverse peak getter is paired with a time-to getter. The total-volume
		/// getters at the end of the list give separate Forward and Reverse totals.
		/// </summary>
		double GetTimeToForwardInfiltrationPeak(int id);
		double GetForwardInfiltrationPeak(int id);
		double GetTimeToReverseInfiltrationPeak(int id);
		double GetReverseInfiltrationPeak(int id);
		double GetICPM_StartingWaterSurfaceElevation(int id);
		double GetICPM_StartingVolume(int id);
		double GetICPM_StartingOutflow(int id);
		double GetICPM_StartingInfiltration(int id);
		double GetICPM_InitialVolume(int id);
		double GetICPM_TotalVolumeIn(int id);
		double GetICPM_TotalVolumeOut(int id);
		double GetICPM_EndingPondVolume(int id);
		double GetICPM_Difference(int id);
		double GetICPM_EndingPondElevation(int id);
		double GetICPM_PercentOfVolume(int id);
		/// <summary>
		/// Returns the time to maximum storage, alongside getters for the maximum elevation and
		/// volume.
		/// </summary>
		double GetTimeToMaximumStorage(int id);
		double GetMaximumElevation(int id);
		double GetMaximumVolume(int id);
		double GetTimeToForwardInflowPeak(int id);
		double GetForwardInflowPeak(int id);
		double GetTimeToReverseInflowPeak(int id);
		double GetReverseInflowPeak(int id);
		double GetTimeToForwardOutflowPeak(int id);
		double GetForwardOutflowPeak(int id);
		double GetTimeToReverseOutflowPeak(int id);
		double GetReverseOutflowPeak(int id);
		double GetForwardTotalVolumeIn(int id);
		double GetForwardInfTotalVolumeIn(int id);
		double GetForwardTotalVolumeOut(int id);
		double GetReverseTotalVolumeIn(int id);
		double GetReverseInfTotalVolumeOut(int id);
		double GetReverseTotalVolumeOut(int id);
		/// <summary>
		/// Returns the diversion rating as a single IDiversionRatingTable object rather than a list
		/// of rows.
		/// </summary>
		IDiversionRatingTable GetDiversionRatingTable(int id);
	}
}
