namespace Syrofen.Framework.Adapting
{
	/// <summary>
	/// ColumnTypeLineSeriesModel.
	/// </summary>
	public class ColumnTypeLineSeriesModel : GraphSeriesModelBase
	{
		/// <summary>
		/// Constructor.
		/// </summary>
		public ColumnTypeLineSeriesModel(string label, ChartType chartType, IGraphFieldDefinition[] fieldDefinitions) 
			: base(0, label, chartType, fieldDefinitions)
		{
		}
	}
}
