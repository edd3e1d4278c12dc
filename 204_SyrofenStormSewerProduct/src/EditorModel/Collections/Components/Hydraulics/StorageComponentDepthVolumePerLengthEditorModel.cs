/*
 * Builds the table editor for a storage component curve of depth against volume per length.
 * InitializeFieldDefinitions adds two unit-converted definitions, each defaulting to its field's
 * own default value and formatted by the formatter named on its field type.
 * InitializeColumnDefinitions looks those definitions up by name and sizes each column at 20. For
 * that reason, field definitions have to exist before columns are built. Row permissions and graph
 * definitions are inherited from the base class.
 */
using Syrofen.Framework.Adapting;
using Support=Syrofen.Support.Support;
using Syrofen.Support.NumericalMethods;
using Syrofen.StormSewer;
using Syrofen.Domain;
using Syrofen.Framework.Support;
using Syrofen.Domain.StormSewer;
using Syrofen.StormSewerProduct.Support.Actions;
using Syrofen.Framework.Manager;

namespace Syrofen.StormSewerProduct.EditorModel.Collections.Components.Hydraulics
{
	/// <summary>
	/// Editor model for depth/volume-per-length rows; the constructor only forwards its arguments.
	/// </summary>
	public class StorageComponentDepthVolumePerLengthEditorModel : StormSewerProductCollectionElementTableEditorModelBase
	{
		public StorageComponentDepthVolumePerLengthEditorModel(ICollectionFieldListManager aicflm, string stringName, NumericPresentationManager anpm, CollectionEventArgs args)
			: base(aicflm, stringName, anpm, args)
		{
		}

		// field definitions
		protected override void InitializeFieldDefinitions()
		{
			// Holds each looked-up field in turn.
			Support::IField field = null;

			// depth
			field = CollectionFieldListManager.Field(CommonFieldNames.DepthVolumePerLengthCurve_Depth);
			// The depth default comes from IEditField.DefaultValue; a field that is not an
			// IEditField makes that cast null and throws here.
			FieldDefinitions.Add(new UnitizedDomainFieldDefinition(
				this, 
				field, 
				field.Name, 
				(field as Support::IEditField).DefaultValue, 
				NumericPresentationManager[(field as IDomainField).FieldType.NumericFormatterName]));

			// volume per length
			field = CollectionFieldListManager.Field(CommonFieldNames.DepthVolumePerLengthCurve_VolumePerLength);
			// Volume per length gets its own formatter, so it is converted separately from depth.
			FieldDefinitions.Add(new UnitizedDomainFieldDefinition(
				this,
				field,
				field.Name,
				(field as Support::IEditField).DefaultValue,
				NumericPresentationManager[(field as IDomainField).FieldType.NumericFormatterName]));
		}
		

		/// column definitions
		protected override void InitializeColumnDefinitions()
		{
			// The lookup is by name, so a misspelt or missing definition yields a column without a
			// matching field definition.
			ColumnDefinitions.Add(new ColumnDefinition(
				FieldDefinitionNamed(CommonFieldNames.DepthVolumePerLengthCurve_Depth), 
				20));
			ColumnDefinitions.Add(new ColumnDefinition(
				FieldDefinitionNamed(CommonFieldNames.DepthVolumePerLengthCurve_VolumePerLength), 
				20));

		}

		//
		// Graph
		//
		protected override IGraphFieldDefinition[] GraphFieldDefinitions()
		{
			// Returns the base graph definitions unchanged.
			return base.GraphFieldDefinitions();
		}


	}
}
