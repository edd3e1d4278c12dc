namespace Syrofen.Framework.Adapting
{
	/// <summary>
	/// TimeSeriesGraphSeriesModel.
	/// </summary>
	public class TimeSeriesGraphSeriesModel	: GraphSeriesModelBase
	{
		/// <summary>
		/// Constructor.
		/// </summary>
		public TimeSeriesGraphSeriesModel(string label, ChartType chartType, IGraphFieldDefinition[] fieldDefinitions) 
			: base(0, label, chartType, fieldDefinitions)
		{
		}
	}
}
