/*
 * Two table editor models for a speed-versus-efficiency curve. The base model shows speed with a
 * percentage formatter and efficiency with an efficiency formatter, in that column order. It
 * allows adding, editing and removing rows, but not sorting or column-label editing. The
 * engineering-library variant builds the same field definitions and then sets each of them to not
 * support set values, leaving the columns and the permissions unchanged.
 */
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.Library;
using Syrofen.Support.NumericalMethods;

using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Windows.Forms.Grid;

using Syrofen.Framework.Application;

namespace Syrofen.Water.Forms.EditorModel.Collections.Components.Curves.PumpDefinitions
{
	public class SpeedEfficiencyCurveEngineeringLibraryTableEditorModel : SpeedEfficiencyCurveTableEditorModel
	{
		#region Constructors

		public SpeedEfficiencyCurveEngineeringLibraryTableEditorModel(ICollectionFieldListManager aicflm, string stringName,
			NumericPresentationManager anpm) 
			: base(aicflm, stringName, anpm)
		{
		}

		#endregion Constructors

		#region ElementEditorModel

		#region Abstract Methods

		protected override void InitializeFieldDefinitions()
		{
			base.InitializeFieldDefinitions();

			// This loop must run after the base call, since it acts on the definitions the base
			// just added. Each entry is cast to DomainFieldDefinition, so an entry of another type
			// would throw.
			for (int i = 0; i < FieldDefinitions.Count; i++)
			{
				((DomainFieldDefinition)FieldDefinitions[i]).SetSupportsSetValues(false);
			}
		}

		#endregion Methods

		#endregion Methods
	}

	public class SpeedEfficiencyCurveTableEditorModel : SelectableCollectionElementTableEditorModelBase 
	{
		#region Constructors

		public SpeedEfficiencyCurveTableEditorModel(ICollectionFieldListManager aicflm, string stringName,
			NumericPresentationManager anpm) 
			: base(aicflm, stringName, anpm)
		{
		}

		#endregion Constructors

        #region IElementEditorModel

        public override bool AllowNew
        {
            get { return true; }
        }
        public override bool AllowEdit
        {
            get { return true; }
        }
        public override bool AllowRemove
        {
            get { return true; }
        }

		/// <summary>
		/// With sorting off, rows keep their stored order.
		/// </summary>
		public override bool SupportsSorting
		{
			get { return false; }
		}

		#endregion IElementEditorModel

        public override bool SupportsColumnLabelEditing
        {
            get { return false; }
        }

		#region ElementEditorModel

		#region Abstract Methods

		protected override void InitializeFieldDefinitions()
		{
			// The variable is typed as IEditField so DefaultValue can be read directly. The
			// explicit casts below throw if a named field does not implement IEditField.
			IEditField field = null;

			field = (IEditField)CollectionFieldListManager.Field("SpeedEfficiencyCurve_Speed");
			FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this,
				field, 
				field.Name,
				field.DefaultValue, 
				NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Percentage)]));

			field = (IEditField)CollectionFieldListManager.Field("SpeedEfficiencyCurve_Efficiency");
			FieldDefinitions.Add(new UnitizedDomainFieldDefinition(this,
				field, 
				field.Name,
				field.DefaultValue, 
				NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Efficiency)]));
		}
		protected override void InitializeColumnDefinitions()
		{
			// FieldDefinitionNamed looks definitions up by the names passed to
			// CollectionFieldListManager.Field above, so these strings must match those exactly.
			ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("SpeedEfficiencyCurve_Speed"), FixedColumnWidths.HugeDouble));
			ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("SpeedEfficiencyCurve_Efficiency"), FixedColumnWidths.HugeDouble));
		}

		#endregion Methods

		#endregion Methods
	}
}
