/*
 * Series base that adds a scenario id to GraphSeriesModelBase. Unlike the id on
 * ScenarioGraphModelBase, this one can be reassigned. The shorter constructor passes an empty
 * non-unitized label.
 */
namespace Syrofen.Framework.Adapting
{
	/// <summary>
	/// Summary description for ScenarioGraphSeriesModelBase.
	/// </summary>
	public abstract class ScenarioGraphSeriesModelBase : GraphSeriesModelBase, IScenarioGraphSeriesModel
	{
		private int scenarioID;

		public ScenarioGraphSeriesModelBase(int id, string label, string nonUnitizedLabel, ChartType chartType, IGraphFieldDefinition[] fieldDefinitions, int scenarioID) 
			: base(id, label, nonUnitizedLabel, chartType, fieldDefinitions)
		{
			this.scenarioID = scenarioID;
		}

		public ScenarioGraphSeriesModelBase(int id, string label, ChartType chartType, IGraphFieldDefinition[] fieldDefinitions, int scenarioID)
			: this(id, label, string.Empty, chartType, fieldDefinitions, scenarioID)
		{
		}

		public int ScenarioID
		{
			get
			{
				return scenarioID;
			}
			// Changing the id here does not touch any other series field.
			set
			{
				scenarioID = value;
			}
		}
	}
}
