/*
 * Predicates that classify a loader as channel, node, link, other or network.
 */
namespace Syrofen.Calculations.HHSolver.Domain
{
	public interface IDataLoader
	{
		bool IsChannel();
		bool IsNode();
		bool IsLink();
		bool IsOther();
		bool IsNetwork();
	}
}
