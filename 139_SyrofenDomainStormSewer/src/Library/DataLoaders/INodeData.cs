
/*
 * Node data that adds an invert elevation to the element's identity.
 */
namespace Syrofen.Domain.StormSewer.Library.DataLoaders
{
	public interface INodeData : IElementData
	{
		double Invert { get; }
	}
}
