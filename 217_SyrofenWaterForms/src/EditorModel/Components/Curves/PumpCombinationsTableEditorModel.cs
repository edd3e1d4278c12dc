/*
 * Flex-grid table model for pump combinations, built from the list manager's supported fields.
 * Every field gets a read-only definition except IsActive, which is made editable. Columns are
 * shown only for IsActive (width 10), Id (width 8, right-aligned) and, when present,
 * PumpDefinitionRecurrenceField (width 15, right-aligned). Row labels are empty, and column width
 * resizing is the only grid feature turned on.
 */
using System.Collections.Generic;
using System.Collections;
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Framework.Support;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Water.Forms.Application;

namespace Syrofen.Water.Forms.EditorModel.Components.Curves
{
	public class PumpCombinationsTableEditorModel : DisconnectedObjectEditorModelBase , IFlexGridTableEditorModel
	{
		//
		// Fields
		//
		private IList m_columnDefinitions;

		//
		// Constructors
		//
		public PumpCombinationsTableEditorModel( IObjectListManager amanager, NumericPresentationManager anpm ) : base( "PumpCombinationsListViewEditorModel", amanager, anpm )
		{
			// InitializeColumnDefinitions looks fields up by name, so the field definitions must
			// exist by the time this constructor body runs.
			InitializeColumnDefinitions();
		}

		#region IFlexGridTableEditorModel

        public IList ColumnDefinitions
        {
			get
			{
				// The list is created on first access, so ColumnDefinitions is never null.
				if ( m_columnDefinitions == null )
				{
					m_columnDefinitions = new ArrayList( 1 );
				}

				return m_columnDefinitions;
			}
		}
        public string GetRowLabelAt( int aindex )
        {
            return string.Empty;
        }
		public bool SupportsColumnLabelEditing
		{
			get
			{
				return false;
			}
		}
		public bool SupportsColumnReordering
		{
			get
			{
				return false;
			}
		}
		public bool SupportsColumnWidthResizing
		{
			get
			{
				return true;
			}
		}
		public bool SupportsRowHeightResizing
		{
			get
			{
				return false;
			}
		}
		public bool SupportsRowReordering
		{
			get
			{
				return false;
			}
		}
		public bool SupportsSorting
		{
			get
			{
				return false;
			}
		}
		public int RowHeaderColumnWidthInCharacters
		{
			get
			{
				return 0;
			}
		}
		#endregion

		protected override void InitializeFieldDefinitions()
		{
			IList Fields = SupportedFields();
			// Each definition is appended and then marked read-only. After the loop only IsActive
			// is made writable again, so a supported field named IsActive must exist.
			for ( int i = 0 ; i < Fields.Count ; i++ )
			{
				FieldDefinitionBase fd = FieldDefinition.NewFieldDefinition( this, ( IField )Fields[ i ], ( ( IField )Fields[ i ] ).Name );
				FieldDefinitions.Add( fd );
				( FieldDefinitions[ FieldDefinitions.Count - 1 ] as FieldDefinitionBase ).ReadOnly = true;
			}
			( FieldDefinitionNamed( "IsActive" ) as FieldDefinitionBase ).ReadOnly = false;
		}

		private void InitializeColumnDefinitions()
		{
			ColumnDefinitions.Clear();
			ColumnDefinitions.Add( new ColumnDefinition( FieldDefinitionNamed( "IsActive" ), 10 ) );
			ColumnDefinitions.Add( new ColumnDefinition( FieldDefinitionNamed( "Id" ), 8, ColumnDefinitionHorizontalAlignment.Right ) );

			// Scans every definition by name and adds a column for each one named
			// PumpDefinitionRecurrenceField; if none exists, only two columns are shown.
			for ( int i = 0; i < FieldDefinitions.Count; i++ )
			{
				if ( ( FieldDefinitions[ i ] as IFieldDefinition ).Name == "PumpDefinitionRecurrenceField" )
				{
					ColumnDefinitions.Add( new ColumnDefinition( FieldDefinitions[ i ] as IFieldDefinition, 15, ColumnDefinitionHorizontalAlignment.Right ) );
				}
			}
		}
	}
}
