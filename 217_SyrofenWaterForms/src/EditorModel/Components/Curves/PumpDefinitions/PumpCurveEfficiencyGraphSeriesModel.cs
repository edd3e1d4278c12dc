/*
 * Curve plot series for pump curve efficiency, labelled with the localized "pumpCurve" text. It
 * passes the efficiency and flow field definitions to the base in that order.
 */
namespace Syrofen.Water.Forms.EditorModel.Components.Curves.PumpDefinitions
{
	using Syrofen.Support.Support;
	using Syrofen.Water.Forms.EditorModel.Components.Curves;

	public class PumpCurveEfficiencyGraphSeriesModel : CurvePlotGraphSeriesModelBase
	{
		public PumpCurveEfficiencyGraphSeriesModel(
			PumpCurveEfficiencyUnitizedGraphFieldDefinition efficiencyGraphFieldDefinition, 
			PumpCurveEfficiencyUnitizedGraphFieldDefinition flowGraphFieldDefinition) 
			: base(TextManager.Current["pumpCurve"], efficiencyGraphFieldDefinition, flowGraphFieldDefinition)
		{ }
	}
}
