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
		// The vertical and second horizontal axes the pump curve plot chart (217) tells apart.
		Vertical = 21741, VerticalPrimary = 21742, VerticalSecondary = 21743, VerticalTertiary = 21744, Vertical1 = 21745, Vertical2 = 21746, Horizontal2 = 21747,
		// The axes the storm-sewer graphs (202) name: upper left, an axis linked to another series (horizontal
		// and vertical) and the first series' horizontal axis. The Chicago storm's
		// cartesian intensity axis is the left axis its IDF graph (IDFGraphModel) plots intensities on.
		UpperLeft = 20201, Cartesian = LeftAxis, Linked = 20203, LinkedY = 20204, Series1XAxis = 20205,
	}
}
