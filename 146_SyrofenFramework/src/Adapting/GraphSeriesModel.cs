namespace Syrofen.Framework.Adapting
{
	/// <summary>
	/// GraphSeriesModel.
	/// </summary>
    public sealed class GraphSeriesModel : GraphSeriesModelBase
	{
		/// <summary>
		/// Constructor.
		/// </summary>
		public GraphSeriesModel(int id, string label, ChartType chartType, params IGraphFieldDefinition[] fieldDefinitions) 
			: base(id, label, chartType, fieldDefinitions)
		{
		}
	}
}
