/*
 * Sets up an unsortable three-column table of level, width and outer width for a hydraulics
 * library curve. Each definition is added and then has set-values support switched off through the
 * last index, and the columns are placed by name afterwards.
 */
using Syrofen.Support.Support;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Support;
using Syrofen.Domain;

namespace Syrofen.StormSewer.EditorModel.Collections.Components.EngineeringLibraries.Hydraulics
{
	public class DepthWidthLibraryTableEditorModel : StormSewerCollectionElementTableEditorModelBase
	{
		public DepthWidthLibraryTableEditorModel(ICollectionFieldListManager aicflm, string stringName, NumericPresentationManager anpm)
			: base(aicflm, stringName, anpm)
		{
		}

		/// <summary>
		/// Returning false keeps sorting off for this table.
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

			f = this.CollectionFieldListManager.Field("LevelWidthCurve_Level");
			// Level, width and outer width all use the formatter the library names for the
			// roughness depth-curve depth kind, so changing that formatter means editing each of
			// the three calls.
			this.FieldDefinitions.Add(new UnitizedDomainFieldDefinition(
				this, f, f.Name,
				(f as IEditField).DefaultValue,
				NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.RoughnessDepthCurveDepth)]));

			((DomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).SetSupportsSetValues(false);

			// Each Add is followed by a cast of the last definition, so inserting a definition
			// between an Add and its cast would switch off the wrong one.
			f = this.CollectionFieldListManager.Field("LevelWidthCurve_Width");
			this.FieldDefinitions.Add(new UnitizedDomainFieldDefinition(
				this, f, f.Name,
				(f as IEditField).DefaultValue,
				NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.RoughnessDepthCurveDepth)]));

			((DomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).SetSupportsSetValues(false);

			f = this.CollectionFieldListManager.Field("LevelWidthCurve_OuterWidth");
			this.FieldDefinitions.Add(new UnitizedDomainFieldDefinition(
				this, f, f.Name,
				(f as IEditField).DefaultValue,
				NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.RoughnessDepthCurveDepth)]));

			((DomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).SetSupportsSetValues(false);
		}

		protected override void InitializeColumnDefinitions()
		{
			// Three columns of width 20, in the order level, width, outer width.
			ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("LevelWidthCurve_Level"), 20));
			ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("LevelWidthCurve_Width"), 20));
			ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("LevelWidthCurve_OuterWidth"), 20));
		}
	}
}
