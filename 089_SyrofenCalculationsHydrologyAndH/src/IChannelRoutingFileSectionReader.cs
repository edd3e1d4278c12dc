/*
 * Declares a section reader for channel routing results keyed by element id. It returns starting
 * conditions, the time increment, inflow, outflow and infiltration peaks with their times, an
 * elevation count, and an elevation table of IEVQTableRow rows.
 */
using System.Collections.Generic;
using Syrofen.Calculations.HHSolver.Domain;

namespace Syrofen.Calculations.HydrologyAndHydraulics.OutputReader
{
	public interface IChannelRoutingFileSectionReader : IFileSectionReader
	{
		#region Methods

		double GetStartingWSElevation(int id);
		double GetStartingVolume(int id);
		double GetStartingOutflow(int id);
		double GetStartingInfiltration(int id);
		double GetStartingTotalQOut(int id);
		double GetTimeIncrement(int id);
		double GetPeakinflow(int id);
		double GetPeakInflowTime(int id);
		double GetPeakOutflow(int id);
		double GetPeakOutflowTime(int id);
		double GetPeakInfiltration(int id);
		double GetPeakInfiltrationTime(int id);
		int GetElevationCount(int id);
		IList<IEVQTableRow> GetEVQTable(int id);

		#endregion
	}

	/// <summary>
	/// One read-only row of the table from GetEVQTable, holding an elevation with its outflow,
	/// storage, area, infiltration, QTotal and St20.
	/// </summary>
	public interface IEVQTableRow
	{
		double Elevation { get; }
		double Outflow { get; }
		double Storage { get; }
		double Area { get; }
		double Infiltration { get; }
		double QTotal { get; }
		double St20 { get; }
	}
}
