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
		// Other names the charts use for the axes above (the vertical ones in the order they are laid out).
		HorizontalBottomAxis = BottomAxis, Bottom = BottomAxis, XAxis = BottomAxis, Stationing = BottomAxis, HorizontalTopAxis = TopHorizontalAxis, TraceLegend = PointsLegend, PointSize = ZValues,
		CustomAxis1 = CustomLeftAxis1, CustomAxis2 = CustomLeftAxis2, CustomAxis3 = CustomLeftAxis3, CustomAxis4 = CustomLeftAxis4, CustomAxis5 = CustomLeftAxis5, VerticalSecondAxis1 = RightAxis,
		VerticalAxis1 = LeftAxis, VerticalAxis2 = CustomLeftAxis1, VerticalAxis3 = CustomLeftAxis2, VerticalAxis4 = CustomLeftAxis3, VerticalAxis5 = CustomLeftAxis4, VerticalAxis6 = CustomLeftAxis5,
		YAxis = LeftAxis, SecondaryYAxis = CustomLeftAxis1, TertiaryYAxis = CustomLeftAxis2, FourthYAxis = CustomLeftAxis3, FifthYAxis = CustomLeftAxis4, SixthYAxis = CustomLeftAxis5,
		Elevation = LeftAxis, EnergyGrade = CustomLeftAxis1, Velocity = CustomLeftAxis2, Slope = CustomLeftAxis3, Flow = CustomLeftAxis4, HydraulicDepth = CustomLeftAxis5,
		IndependentHorizontal = 14,
		Time = 15,
	}
}
