/*
 * Lists the element kinds node, pipe, polygon and support.
 */
namespace Syrofen.ModelBuilder
{
	public enum ElementTypeToHandle
	{
		Node,
		Pipe,
		Polygon,
		Support,
	}
}
