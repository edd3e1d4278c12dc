namespace Syrofen.Framework.Adapting
{
	/// <summary>
	/// PointsOnLineSeriesModel.
	/// </summary>
	public class PointsOnLineSeriesModel : GraphSeriesModelBase
	{
		/// <summary>
		/// Constructor.
		/// </summary>
		public PointsOnLineSeriesModel(string label, ChartType chartType, IGraphFieldDefinition[] fieldDefinitions) 
			: base(0, label, chartType, fieldDefinitions)
		{
		}
	}
}
