namespace Syrofen.Framework.Adapting
{
	/// <summary>
	/// StairsGraphSeriesModel.
	/// </summary>
	public class StairsGraphSeriesModel : GraphSeriesModelBase
	{
		/// <summary>
		/// Constructor.
		/// </summary>
		public StairsGraphSeriesModel(string label, ChartType chartType, IGraphFieldDefinition[] fieldDefinitions,bool hasStairs) 
			: base(0, label, chartType, fieldDefinitions)
		{
		}
	}
}
