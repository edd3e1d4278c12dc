
/*
 * Element data that adds minimum cover, its distance from start, and average cover.
 */
namespace Syrofen.Domain.StormSewer.Library.DataLoaders
{
	public interface IConduitCoverData : IElementData
	{
		double MinimumCover { get; }

		double MinimumCoverDistanceFromStart { get; }

		double AverageCover { get; }
	}
}
