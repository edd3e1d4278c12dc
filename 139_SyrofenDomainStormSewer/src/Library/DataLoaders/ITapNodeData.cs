
/*
 * A tap on a reference link, with its connection type, connection delta, distance from the start
 * node, and an elevation that ComputeElevation computes.
 */
namespace Syrofen.Domain.StormSewer.Library.DataLoaders
{
	public interface ITapNodeData : IElementData
	{
		ILinkData ReferenceLinkData { get; }

		TapConnectionTypeEnum TapConnectionType { get; }

		double ConnectionDelta { get; }

		double LengthFromStartNode { get; }

		void ComputeElevation();

		double Elevation { get; }
	}
}
