
/*
 * Node data that also exposes a cross section's rise.
 */
namespace Syrofen.Domain.StormSewer.Library.DataLoaders
{
	public interface ICrossSectionData : INodeData
	{
		double Rise { get; }
	}
}
