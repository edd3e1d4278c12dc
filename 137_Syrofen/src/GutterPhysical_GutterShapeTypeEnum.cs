/*
 * Gutter cross-section shapes, numbered from ConventionalGutter at 0 to VShapedGutter at 4.
 */
using Syrofen.Support.Support;
public enum GutterPhysical_GutterShapeTypeEnum
{
	ConventionalGutter,
	TrapezoidalGutter,
	IrregularGutter,
	ParabolicGutter,
	VShapedGutter
}
