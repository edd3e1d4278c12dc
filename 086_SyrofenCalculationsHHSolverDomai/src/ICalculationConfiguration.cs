/*
 * Groups calculation settings: truncation, peak difference, storm label, output increment, page
 * length, SCSuhFlag, working directory and simulation duration, plus network and data
 * sub-configurations.
 */
using System;

namespace Syrofen.Calculations.HHSolver.Domain
{
	public interface ICalculationConfiguration
	{
		System.Boolean TruncationFlag { get; set; }
		System.Double TruncationThreshold { get; set; }
		System.Double PeakDiff { get; set; }
		System.Int32 StormLabel { get; set; }
		System.Double OutputIncrement { get; set; }
		System.Int32 PageLength { get; set; }
		System.Int32 SCSuhFlag { get; set; }
		string WorkDir { get; set; }
		System.Double SimulationDuration { get; set; }
		/// <summary>
		/// Network and Data have only getters, so callers cannot replace these objects through this
		/// interface.
		/// </summary>
		Syrofen.Calculations.HHSolver.Domain.INetworkConfiguration Network { get; }
		Syrofen.Calculations.HHSolver.Domain.IDataConfiguration Data { get; }
	}
}
