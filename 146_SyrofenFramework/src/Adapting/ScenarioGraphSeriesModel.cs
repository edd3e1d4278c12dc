namespace Syrofen.Framework.Adapting
{
	/// <summary>
	/// ScenarioGraphSeriesModel.
	/// </summary>
    public sealed class ScenarioGraphSeriesModel : ScenarioGraphSeriesModelBase
	{
		/// <summary>
		/// Constructor.
		/// </summary>
		public ScenarioGraphSeriesModel(int id, string label, ChartType chartType, IGraphFieldDefinition[] fieldDefinitions, int scenarioID) 
			: base(id, label, chartType, fieldDefinitions, scenarioID)
		{
		}
	}
}
