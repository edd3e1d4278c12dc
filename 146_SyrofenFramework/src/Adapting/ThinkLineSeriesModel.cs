namespace Syrofen.Framework.Adapting
{
	/// <summary>
	/// ThinkLineSeriesModel.
	/// </summary>
	public class ThinkLineSeriesModel : GraphSeriesModelBase
	{
		/// <summary>
		/// Constructor.
		/// </summary>
		public ThinkLineSeriesModel(string label, ChartType chartType, IGraphFieldDefinition[] fieldDefinitions) 
			: base(0, label, chartType, fieldDefinitions)
		{
		}
	}
}
