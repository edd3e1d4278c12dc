/*
 * Sets up an unsortable two-column table of depth against volume per length for a hydraulics
 * library curve. Each field definition takes its default from the field and a formatter named by
 * the library, and then has set-values support switched off.
 */
using Syrofen.Support.Support;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Support;
using Syrofen.Domain;

namespace Syrofen.StormSewer.EditorModel.Collections.Components.EngineeringLibraries.Hydraulics
{
	public class DepthVolumePerLengthTableEditorModel : StormSewerCollectionElementTableEditorModelBase
	{
		public DepthVolumePerLengthTableEditorModel(ICollectionFieldListManager aicflm, string stringName, NumericPresentationManager anpm)
			: base(aicflm, stringName, anpm)
		{
		}

		/// <summary>
		/// Sorting is turned off for this table, whatever the base would allow.
		/// </summary>
		public override bool SupportsSorting
		{
			get
			{
				return false;
			}
		}

		protected override void InitializeFieldDefinitions()
		{
			IField	f = null;

			f = this.CollectionFieldListManager.Field("DepthVolumePerLengthCurve_Depth");
			// The statement after this Add uses Count - 1, which refers to the definition just
			// added, so set-values support is switched off for depth before the next definition is
			// added.
			this.FieldDefinitions.Add(new UnitizedDomainFieldDefinition(
				this, f, f.Name,
				(f as IEditField).DefaultValue,
				NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.RoughnessDepthCurveDepth)]));

			((DomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).SetSupportsSetValues(false);

			f = this.CollectionFieldListManager.Field("DepthVolumePerLengthCurve_VolumePerLength");
			// The same add-then-disable pattern repeats for volume per length, so the last-index
			// cast must stay directly after its own Add.
			this.FieldDefinitions.Add(new UnitizedDomainFieldDefinition(
				this, f, f.Name,
				(f as IEditField).DefaultValue,
				NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.PondDepthVolumeCurvePerLengthVolumePerLength)]));

			((DomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).SetSupportsSetValues(false);
		}

		protected override void InitializeColumnDefinitions()
		{
			// Both columns are 20 wide and are found by the field names used above.
			ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("DepthVolumePerLengthCurve_Depth"), 20));
			ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("DepthVolumePerLengthCurve_VolumePerLength"), 20));
		}
	}
}
