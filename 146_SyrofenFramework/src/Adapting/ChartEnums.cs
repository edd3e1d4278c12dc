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
