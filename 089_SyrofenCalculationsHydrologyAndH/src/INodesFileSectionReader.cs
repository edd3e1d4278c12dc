/*
 * Declares a nodes section reader that returns, per id, lists of node addition summaries and node
 * flow summaries.
 */
using System.Collections.Generic;
using Syrofen.Calculations.HHSolver.Domain;

namespace Syrofen.Calculations.HydrologyAndHydraulics.OutputReader
{
	public interface INodesFileSectionReader : IFileSectionReader
	{
		#region Methods

		IList<INodeAdditionSummary> ReadNodeAdditionSummary(int id);
		IList<INodeFlowSummary> ReadNodeFlowSummary(int id);

		#endregion
	}
}
