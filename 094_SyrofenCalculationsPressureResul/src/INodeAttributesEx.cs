/*
 * Adds a lookup from a node ID to its integer index.
 */
namespace Syrofen.Calculations.Pressure.ResultsReader
{
	public interface INodeAttributesEx : INodeAttributes
	{
		int NodeIndexFor(string nodeId);
	}
}
