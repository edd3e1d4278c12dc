/*
 * Seven cross-section shapes, each tagged by its name as either a gutter or a swale.
 */
namespace Syrofen.Domain.StormSewer.Library.Gutters
{
	public enum Hec22GutterShapeType
	{
		UniformSection_Gutter,
		CompositeSection_Gutter,
		ParabolicSection_Gutter,
		VShaped_CurbSide_Gutter,
		VShaped_Median_Swale,
		Circular_Swale,
		Trapezoidal_Swale
	}
}
