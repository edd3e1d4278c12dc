/*
 * Trapezoidal section: bottom width plus separate left and right side slopes.
 */
namespace Syrofen.Domain.StormSewer.Library.Gutters
{
	public interface ITrapezoidalGutterSection : IGutterSectionData
	{
		double BottomWidth { get; }
		double RightSideSlope { get; }
		double LeftSideSlope { get; }
	}
}
