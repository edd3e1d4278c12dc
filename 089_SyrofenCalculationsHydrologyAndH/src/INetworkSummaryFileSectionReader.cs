/*
 * Declares the network summary section reader. For an id it returns the run completion time and
 * run time, the return event tag, rainfall type and total depth, storm and scenario labels, output
 * increment and duration. It also gives executive summaries for nodes, links and Modified Rational
 * elements, the GetHasICPRMResults flag, the ICPR tolerance, iteration limit and time step, and
 * the network type as an int.
 */
using System;
using System.Collections.Generic;
using Syrofen.Calculations.HHSolver.Domain;

namespace Syrofen.Calculations.HydrologyAndHydraulics.OutputReader
{
	public interface INetworkSummaryFileSectionReader : IFileSectionReader
	{
		#region Methods
		DateTime GetRunCompleted(int id);
		double GetRunTime(int id);
		string GetReturnEventTag(int id);
		double GetTotalDepth(int id);
		string GetRainfallType(int id);
		string GetStormEventLabel(int id);
		string GetScenarioLabel(int id);
		double GetOutputIncrement(int id);
		double GetDuration(int id);
		IList<INodeExecutiveSummary> GetNodeExecutiveSummary(int id);
		IList<ILinkExecutiveSummary> GetLinkExecutiveSummary(int id);
		IList<IModifiedRationalSummary> GetModifiedRationalGrandSummary(int id);
		bool GetHasICPRMResults(int id);
		double GetICPRConvergenceTolerance(int id);
		int GetMaximumIterations(int id);
		double GetICPRTimeStep(int id);
		int GetNetworkType(int id);
		#endregion
	}
}
