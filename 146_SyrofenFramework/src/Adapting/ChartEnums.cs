namespace Syrofen.Framework.Adapting
{
	/// <summary>
	/// Specifies the chart type.
	/// </summary>
	public enum ChartType
	{
		/// <summary>
		/// Specifies a line chart.
		/// </summary>
		Line,
		
		/// <summary>
		/// Specifies a bar chart.
		/// </summary>
		Bar,
		
		/// <summary>
		/// Specifies a contour chart.
		/// </summary>
		Contour,
		
		/// <summary>
		/// Specifies a shape chart.
		/// </summary>
		Shape,
		
		/// <summary>
		/// Specifies a scatter chart.
		/// </summary>
		Scatter,
		
		/// <summary>
		/// Specifies a profile chart.
		/// </summary>
		Profile,
		
		/// <summary>
		/// Specifies that the chart type is chosen automatically.
		/// </summary>
		Auto,

		FastLine = 7,
		FixedPropertyOverlay = 8,
		Hyetograph = 9,
		LastUsed = 10,
		ProfileAttribute = 11,
		XYPoint = 12,
		XYLine = 13,
		Animation = 14,
		GridProfile = 15,
		// The time chart the energy costs report (217) asks for.
		Time = 21701,
		// No chart type of its own: the series the water curve plots (217) and the storm-sewer catalog
		// report (202) draw themselves.
		None = 21702,
		// The second line series the critical storm analyzer (204) adds beside the mean line (its median), which its bar chart draws with a cursor of its own.
		SecondaryLine = 21703,
		// The generic graph of a component's collection that 202's component list models print.
		GenericGraph
	}
	
	/// <summary>
	/// Chooses how a colour is shown: as ARGB components, as a known colour name, or as a drawing
	/// colour.
	/// </summary>
	public enum ColorDisplayFormat
	{
		Argb,
		KnownColor,
		DrawingColor,
	}
}
