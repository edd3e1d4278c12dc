/*
 * A conventional gutter section that adds a curb cross slope.
 */
namespace Syrofen.Domain.StormSewer.Library.Gutters
{
	public interface IVShapedGutterSection : IConventionalGutterSection
	{
		double CurbCrossSlope { get; }
	}
}
