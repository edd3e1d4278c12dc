/*
 * Graph series model for critical storm charts that adds three settable values to the base series
 * model. The conduit analyzer sets MaximumPeakFlowIndex and PeakFlow to mark the scenario slot
 * nearest its chosen statistic.
 */
using Syrofen.Framework.Adapting;

namespace Syrofen.StormSewerProduct.Support.Tools.Analysis
{
	public class CriticalStormGraphSeriesModel : GraphSeriesModelBase, ICriticalStormGraphSeriesModel
	{
		#region Constructors

		public CriticalStormGraphSeriesModel(int id, string label, ChartType chartType, IGraphFieldDefinition[] fieldDefinitions)
			: base(id, label, chartType, fieldDefinitions)
		{
		}

		public CriticalStormGraphSeriesModel(int id, string label, string nonUnitizedLabel, ChartType chartType, IGraphFieldDefinition[] fieldDefinitions)
			: base(id, label, nonUnitizedLabel, chartType, fieldDefinitions)
		{
		}

		#endregion

		#region Properties

		public bool IsScenarioMaximumPeakFlow { get; set; }
		public int MaximumPeakFlowIndex { get; set; }
		public double PeakFlow { get; set; }

		#endregion Properties
	}
}
