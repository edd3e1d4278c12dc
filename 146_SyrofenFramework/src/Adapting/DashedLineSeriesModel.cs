namespace Syrofen.Framework.Adapting
{
	/// <summary>
	/// DashedLineSeriesModel.
	/// </summary>
	public class DashedLineSeriesModel : GraphSeriesModelBase
	{
		/// <summary>
		/// Constructor.
		/// </summary>
		public DashedLineSeriesModel(string label, ChartType chartType, IGraphFieldDefinition[] fieldDefinitions) 
			: base(0, label, chartType, fieldDefinitions)
		{
		}
	}
}
