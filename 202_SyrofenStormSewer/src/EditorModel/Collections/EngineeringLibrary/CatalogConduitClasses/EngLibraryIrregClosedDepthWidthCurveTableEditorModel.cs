/*
 * Editor model for a two-column table of elevation and width for an irregular closed section,
 * which passes CollectionEventArgs through to the base constructor. Elevation uses the Decimals2
 * formatter and width uses DecimalsAccuracy. Both formatters are chosen by fixed name rather than
 * from the field's type, and both columns have width 15.
 */
using Syrofen.Domain;
using Syrofen.Framework;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;

namespace Syrofen.StormSewer.EditorModel.Collections.EngineeringLibrary.CatalogConduitClasses
{
	public class EngLibraryIrregClosedDepthWidthCurveTableEditorModel : StormSewerCollectionElementTableEditorModelBase
	{
		#region Constructors
		public EngLibraryIrregClosedDepthWidthCurveTableEditorModel(
			ICollectionFieldListManager aicflm,
			string stringName, NumericPresentationManager anpm, CollectionEventArgs arguments) :
			base(aicflm, stringName, anpm, arguments)
		{ }
		#endregion
		#region Protected Methods
		protected override void InitializeFieldDefinitions()
		{
			Syrofen.Support.Support.IField ifield;

			// The default value comes from the field through an IEditField cast.
			ifield = CollectionFieldListManager.Field("IrregClosedDepthWidthCurve_IrregClosedElevation");
			FieldDefinitions.Add(new UnitizedDomainFieldDefinition(
				this, ifield, ifield.Name, 
				((ifield as Syrofen.Support.Support.IEditField).DefaultValue),
				NumericPresentationManager[
				NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Decimals2)]));

			ifield = CollectionFieldListManager.Field("IrregClosedDepthWidthCurve_IrregClosedWidth");
			FieldDefinitions.Add(new UnitizedDomainFieldDefinition(
				this, ifield, ifield.Name, 
				((ifield as Syrofen.Support.Support.IEditField).DefaultValue),
				NumericPresentationManager[
				NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.DecimalsAccuracy)]));
		}

		protected override void InitializeColumnDefinitions()
		{
			// Column field names must match those used in InitializeFieldDefinitions so that
			// FieldDefinitionNamed can find them.
			ColumnDefinitions.Add(new ColumnDefinition(
				FieldDefinitionNamed("IrregClosedDepthWidthCurve_IrregClosedElevation"),
				15));

			ColumnDefinitions.Add(new ColumnDefinition(
				FieldDefinitionNamed("IrregClosedDepthWidthCurve_IrregClosedWidth"),
				15));
		}
		#endregion

	}
}
