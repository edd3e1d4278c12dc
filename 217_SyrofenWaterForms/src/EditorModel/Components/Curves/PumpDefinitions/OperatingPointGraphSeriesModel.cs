/*
 * Chart series model for an operating point, plotted as a single XY point. The vertical and
 * horizontal field definitions are passed to the base in that order, and the two properties cast
 * them back by position.
 */
namespace Syrofen.Water.Forms.EditorModel.Components.Curves.PumpDefinitions
{
	using Syrofen.Framework.Adapting;
	using Syrofen.Support.Support;
	using Syrofen.Water.Forms.Support.Components.Curves;

	public class OperatingPointGraphSeriesModel : GraphSeriesModelBase, IOperatingPointGraphSeriesModel
	{
		public OperatingPointGraphSeriesModel(IOperatingPointUnitizedGraphFieldDefinition verticalAxisGraphFieldDefinition, IOperatingPointUnitizedGraphFieldDefinition horizontalAxisGraphFieldDefinition)
			: base(1, TextManager.Current[ "operatingPoint" ], ChartType.XYPoint, new IGraphFieldDefinition[] { verticalAxisGraphFieldDefinition, horizontalAxisGraphFieldDefinition }) {}

		/// <summary>
		/// Index 0 and index 1 match the order of the array given to the base constructor.
		/// </summary>
		public IOperatingPointUnitizedGraphFieldDefinition VerticalAxisGraphFieldDefinition { get { return (IOperatingPointUnitizedGraphFieldDefinition)FieldDefinitions[ 0 ]; } }

		public IOperatingPointUnitizedGraphFieldDefinition HorizontalAxisGraphFieldDefinition { get { return (IOperatingPointUnitizedGraphFieldDefinition)FieldDefinitions[ 1 ]; } }
	}
}
