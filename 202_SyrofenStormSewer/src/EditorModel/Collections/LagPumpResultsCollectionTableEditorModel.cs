/*
 * Shows lag pump results as a two-column table of LagPumpResults_LeadPumpHead and
 * LagPumpResults_LagPumpFlow. Rows can be neither added nor removed, and each field definition is
 * marked read-only and set not to support set values, so the table only displays what the
 * collection holds. Fields come straight from CollectionFieldListManager and are formatted with
 * the numeric formatter named by each field's own type.
 */
using System.Windows.Forms;

using Syrofen.Framework.Support;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Windows.Forms;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Support.Support;
using Syrofen.StormSewer.EditorModel.Collections;

namespace Syrofen.StormSewer.EditorModel.Collections
{
	#region -- class LagPumpResultsCollectionTableEditorModel --

	/// <summary>
	/// LagPumpResultsCollectionTableEditorModel model implementation.
	/// </summary>									
	public class LagPumpResultsCollectionTableEditorModel : SelectableCollectionElementTableEditorModelBase
	{
		#region Constructors

		/// <summary>
		/// LagPumpResultsCollectionTableEditorModel constructor
		/// </summary>
		public LagPumpResultsCollectionTableEditorModel( ICollectionFieldListManager aicflm,
			string stringName, NumericPresentationManager anpm )
			: base( aicflm, stringName, anpm )
		{
		}

		#region AllowNew

		public override bool AllowNew
		{
			get { return false; }
		}
		# endregion allowNew

		#region AllowRemove

		public override bool AllowRemove
		{
			get { return false; }
		}
		# endregion allowRemove


		# endregion Constructors

		# region Overrides

		# region InitializeFieldDefinitions

		protected override void InitializeFieldDefinitions()
		{
			{
				// Each field is wrapped in a UnitizedDomainFieldDefinition, with 0d passed and the
				// formatter named by the field's FieldType. The two lines after each Add reach the
				// new entry as the last item in FieldDefinitions, so they depend on Add appending
				// at the end. Pump head is added before pump flow.
				IField fld = null;

				// Pump Head
				fld = CollectionFieldListManager.Field( "LagPumpResults_LeadPumpHead" );
				FieldDefinitions.Add( new UnitizedDomainFieldDefinition( this, fld, fld.Name, 0d, NumericPresentationManager[(fld as IDomainField).FieldType.NumericFormatterName] ) );
				((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnly = true;
				((DomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).SetSupportsSetValues( false );

				// Pump Flow
				fld = CollectionFieldListManager.Field( "LagPumpResults_LagPumpFlow" );
				FieldDefinitions.Add( new UnitizedDomainFieldDefinition( this, fld, fld.Name, 0d, NumericPresentationManager[(fld as IDomainField).FieldType.NumericFormatterName] ) );
				((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnly = true;
				((DomainFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).SetSupportsSetValues( false );
			}
		}

		# endregion InitializeFieldDefinitions

		#region InitializeColumnDefinitions
		
		protected override void InitializeColumnDefinitions()
		{
			// Column order is head then flow, matching the field order, and each column looks its
			// field up by the name registered above.
			base.ColumnDefinitions.Add( new ColumnDefinition( FieldDefinitionNamed( "LagPumpResults_LeadPumpHead" ), 15 ) );
			base.ColumnDefinitions.Add( new ColumnDefinition( FieldDefinitionNamed( "LagPumpResults_LagPumpFlow" ), 15 ) );
		}
		# endregion InitializeColumnDefinitions
		
		# endregion overrides
	}
	#endregion LagPumpResultsCollectionTableEditorModel
}
