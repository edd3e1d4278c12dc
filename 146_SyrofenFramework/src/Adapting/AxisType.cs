namespace Syrofen.Framework.Adapting
{
	/// <summary>
	/// Numbering starts at 1, so 0 is no valid axis; later members follow on from there.
	/// </summary>
	public enum AxisType
	{
		BottomAxis=1,
		PointsLegend,
		ZValues,
		PointColor,
		LeftAxis,
		CustomLeftAxis1,
		CustomLeftAxis2,
		CustomLeftAxis3,
		CustomLeftAxis4,
		CustomLeftAxis5,
		RightAxis,
		// The top and centre horizontal axes, which ChartControl.AxisFor leaves without an axis.
		TopHorizontalAxis, HorizontalCenterAxis,
		IndependentHorizontal = 14,
		Time = 15,
	}
}
