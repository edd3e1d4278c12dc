/*
 * Outcome codes that ICurve.FindBoundingIndex returns for a searched x value.
 */
namespace Syrofen.Domain.StormSewer.Library.DataLoaders
{
	public enum FindStatus { Pre, Post, Bounded, Equals, NotFound };
}
