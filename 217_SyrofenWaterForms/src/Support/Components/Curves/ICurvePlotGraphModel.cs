/*
 * Describes a curve plot graph with a curve series, an efficiency series and operating point
 * series. Every series except the efficiency operating point series has a Has flag to test before
 * reading it. The graph also gives the curve type, the time mode, the selected times and the left
 * axis limits. The file also declares the curve plot request handler.
 */
namespace Syrofen.Water.Forms.Support.Components.Curves
{
	#region Using Directives

	using System.Collections.Generic;

	using Syrofen.Framework.Adapting;
	using System.Collections;

	#endregion

	public delegate void CurvePlotRequestedEventHandler(object sender, CurvePlotRequestedEventArgs e);

	public interface ICurvePlotGraphModel : IGraphModel, ILeftAxisSettings
	{
		bool HasCurvePlotGraphSeriesModel { get; }
		ICurvePlotGraphSeriesModel CurvePlotGraphSeriesModel { get; }
		bool HasEfficiencyCurvePlotGraphSeriesModel { get; }
		ICurvePlotGraphSeriesModel EfficiencyCurvePlotGraphSeriesModel { get; }
		bool HasOperatingPointGraphSeriesModel { get; }
		IOperatingPointGraphSeriesModel OperatingPointGraphSeriesModel { get; }
		IOperatingPointGraphSeriesModel EfficiencyOperatingPointGraphSeriesModel { get; }
		int CurveType { get; }
		PlotTimeMode TimeMode { get; }
		IDictionary SelectedTimes { get; }
	}
}
