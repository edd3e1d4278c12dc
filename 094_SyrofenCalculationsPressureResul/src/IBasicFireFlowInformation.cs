/*
 * Exposes four node counts that summarize a fire flow computation.
 */
namespace Syrofen.Calculations.Pressure.ResultsReader
{
	public interface IBasicFireFlowInformation
	{
		int NumberOfNodesComputed { get; }
		int NumberOfNodesSatisfied { get; }
		int NumberOfNodesFailedConstraints { get; }
		int NumberOfNodesFailedConvergence { get; }
	}
}
