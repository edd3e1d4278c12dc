/*
 * Adds int arrays that give the head node and tail node of each link.
 */
namespace Syrofen.Calculations.Pressure.ResultsReader
{
	public interface ILinkTopologyAttributes : ILinkAttributesEx
	{
		int[] HeadNodesForAllLinks { get; }
		int[] TailNodesForAllLinks { get; }
	}
}
