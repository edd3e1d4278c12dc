/*
 * Editor models for symbology definitions. The base exposes the manager's first supported field
 * and always allows new, edit and remove. The list-view model shows that field as one "Label"
 * column and reads and writes row labels through it. The single-element model edits a
 * SymbologyDefinitionID picked from the manager's definitions, which it gets through a delegate on
 * each use, and keeps the manager's active ID in step. It raises ActiveSymbologyDefinitionChanged
 * with the old and new IDs.
 */
using System;
using System.Collections;
using Syrofen.Framework.Adapting;
using Syrofen.Mapping.Support;
using Syrofen.Framework.Manager;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.User;


namespace Syrofen.Mapping.Adapting
{
	public abstract class SymbologyDefinitionsEditorModelBase : DisconnectedObjectEditorModelBase
	{
		public SymbologyDefinitionsEditorModelBase( string name, SymbologyDefinitionsManager symbologyDefinitionsManager, NumericPresentationManager numericPresentationManager ) : base( name, symbologyDefinitionsManager, numericPresentationManager )
		{
		}

		#region DisconnectedObjectEditorModelBase overrides

		/// <summary>
		/// The three Allow properties always return true and ignore assignments.
		/// </summary>
		public override bool AllowNew
		{
			get
			{
				return true;
			}
			set
			{
			}
		}

		public override bool AllowEdit
		{
			get
			{
				return true;
			}
			set
			{
			}
		}

		public override bool AllowRemove
		{
			get
			{
				return true;
			}
			set
			{
			}
		}

		#endregion

		#region Properties

		/// <summary>
		/// Casts ElementManager, so the manager must be a SymbologyDefinitionsManager whenever this
		/// property is read.
		/// </summary>
		protected SymbologyDefinitionsManager SymbologyDefinitionsManager
		{
			get
			{
				return (SymbologyDefinitionsManager)ElementManager;
			}
		}

		#endregion


		#region Methods

		/// <summary>
		/// Only the first supported field (index 0) becomes a definition, named after that field.
		/// With no manager, the definitions are cleared instead.
		/// </summary>
		protected override void InitializeFieldDefinitions()
		{
			if( ElementManager != null )
			{
				IField field = null;

				field = ElementManager.SupportedFields()[ 0 ];
				FieldDefinitions.Add( FieldDefinition.NewFieldDefinition( this, field, field.Name ) );
			}
			else
			{
				FieldDefinitions.Clear();
			}
		}

		#endregion
	}

	public class SymbologyDefinitionsListViewEditorModel : SymbologyDefinitionsEditorModelBase, IListViewEditorModel
	{
        #region Private Members
        private IList m_columnDefinitions;
        #endregion Private Memebers

        #region Constructors
        /// <summary>
        /// Column setup runs here, so it sees whatever field definitions exist once the base
        /// constructor has finished.
        /// </summary>
        public SymbologyDefinitionsListViewEditorModel( SymbologyDefinitionsManager symbologyDefinitionsManager, NumericPresentationManager numericPresentationManager ) : base( "SymbologyDefinitionsListViewEditorModel", symbologyDefinitionsManager, numericPresentationManager )
		{
			InitializeColumnDefinitions();
		}
		#endregion Constructors

		#region Properties

		public SymbologyDefinition CurrentElement
		{
			get
			{
				// Bounds-checks Position against Count so that -1 and empty managers give null.
				if( ElementManager != null && Position > -1 && Position < this.Count )
				{
					return (SymbologyDefinition)Elements[ Position ];
				}
				return null;
			}
		}

		public IList Elements
		{
			get
			{
				// Returns null when the manager is missing or empty, so callers must check for
				// null before indexing.
				if( ElementManager != null && Count > 0 )
				{
					return SymbologyDefinitionsManager.Elements();
				}
				return null;
			}
		}

		public override int Count
		{
			get
			{
				if( ElementManager == null )
				{
					return 0;
				}
				return ElementManager.Count;
			}
		}

		public IList ColumnDefinitions
		{
			// Created on first read with a capacity of one, because at most one column is ever
			// added.
			get
			{
				if( m_columnDefinitions == null )
				{
					m_columnDefinitions = new ArrayList( 1 );
				}
				return m_columnDefinitions;
			}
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
				return false;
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

		public bool SupportsCheckBoxes
		{
			get
			{
				return false;
			}
		}

		public bool SupportsRowLabelEditing
		{
			get
			{
				return true;
			}
		}

		#endregion


		#region Methods

		/// <summary>
		/// Reads the "Label" definition at the row. It needs a definition named "Label", so it
		/// depends on the manager's first supported field having that name.
		/// </summary>
		public string GetRowLabelAt( int position )
		{
			IPositioningFieldDefinition labelFieldDefinition = (IPositioningFieldDefinition)FieldDefinitionNamed( "Label" );
			return (string)labelFieldDefinition.GetValueAt( position );
		}

		public bool GetCheckedAt( int position )
		{
			return false;
		}

		public int GetIndexOfImageAt( int position )
		{
			return 0;
		}

		public bool SetCheckedAt( int position , bool check )
		{
			return true;
		}

		/// <summary>
		/// Writes the label through the "Label" definition, then commits at once. It returns true
		/// whether or not anything changed.
		/// </summary>
		public bool SetRowLabelAt( int position , string label )
		{
			IPositioningFieldDefinition labelFieldDefinition = (IPositioningFieldDefinition)FieldDefinitionNamed( "Label" );
			labelFieldDefinition.SetValueAt( position, label );
			Commit();
			return true;
		}

		/// <summary>
		/// Replaces the entry at the current Position in the list Elements returns. Position must
		/// be valid and Elements non-null.
		/// </summary>
		public void UpdateManager( SymbologyDefinition symbologyDefinition )
		{
			Elements[ Position ] = symbologyDefinition;
		}
        #endregion

		#region Helper Methods
		/// <summary>
		/// Adds a single "Label" column of width 28 only when field definitions exist; otherwise
		/// the list stays empty.
		/// </summary>
		protected void InitializeColumnDefinitions()
		{
			ColumnDefinitions.Clear();
			if( FieldDefinitions.Count > 0 )
			{
				ColumnDefinitions.Add( new ColumnDefinition( this.FieldDefinitionNamed( "Label" ), 28 ) );
			}
		}

        /// <summary>
        /// Chooses the first row when the manager has elements, NO_POSITION when it is empty, and
        /// -1 when there is no manager.
        /// </summary>
        protected override int DefaultPosition( IDisconnectedElementManager manager )
		{
            if( manager != null )
            {
                if (manager.Count == 0)
                {
                    return ElementEditorModelBase.NO_POSITION;
                }
                else
                {
                    return 0;
                }
            }

			return -1;
		}
		#endregion
	}

	/// <summary>
	/// Edits one SymbologyDefinitionsElement's SymbologyDefinitionID as a pick-only choice and
	/// keeps it in step with the manager's active definition.
	/// </summary>
	public class SymbologyDefinitionsSingleElementEditorModel : SingleElementEditorModelBase
	{
		#region Events and Delegates
		/// <summary>
		/// Raised with (oldId, newId), including when both are equal.
		/// </summary>
		public event GenericTwoParameterEventHandler<int, int> ActiveSymbologyDefinitionChanged;
		#endregion

		#region Members
		/// <summary>
		/// Called every time the manager is needed. It may return null, and every caller handles
		/// null.
		/// </summary>
		private GenericGetOneObjectEventHandler<SymbologyDefinitionsManager> m_getSymbologyDefinitionsManagerDelegate;
		private FieldCollection m_fields;
		#endregion
		
		public SymbologyDefinitionsSingleElementEditorModel(  SymbologyDefinitionsElement symbologyDefinitionsElement, GenericGetOneObjectEventHandler<SymbologyDefinitionsManager> getSymbologyDefinitionsManagerDelegate ) : base( "SymbologyDefinitionsSingleElementEditorModel", symbologyDefinitionsElement )
		{
			m_getSymbologyDefinitionsManagerDelegate = getSymbologyDefinitionsManagerDelegate;
		}

		#region Properties

		public SymbologyDefinitionsElement SymbologyDefinitionsElement
		{
			get
			{
				return (SymbologyDefinitionsElement)Element;
			}
		}

		public override string Label
		{
			get
			{
				return TextManager.Current[ "SymbologyDefinitionsSingleElementEditorModel_Label", new string[ 0 ] ];
			}
		}

		#endregion

		#region Public Methods
		/// <summary>
		/// Copies the manager's active ID into the element, or 0 when no manager is available, then
		/// raises the event with the element's previous ID. For example, a previous 4 and an active
		/// 9 give (4, 9).
		/// </summary>
		public void UpdateToActiveSymbologyDefinition()
		{
			int oldSymbologyDefinitionId = SymbologyDefinitionsElement.SymbologyDefinitionID;
			SymbologyDefinitionsManager symbologyDefinitionsManager = GetSymbologyDefinitionsManagerDelegate();
			if( symbologyDefinitionsManager != null )
			{
				SymbologyDefinitionsElement.SymbologyDefinitionID = symbologyDefinitionsManager.ActiveSymbologyDefinitionID;
			}
			else
			{
				SymbologyDefinitionsElement.SymbologyDefinitionID = 0;
			}

			OnActiveSymbologyDefinitionChanged( oldSymbologyDefinitionId, SymbologyDefinitionsElement.SymbologyDefinitionID );
		}

		public IList GetSymbologyDefinitionChoices()
		{
			return GetSymbologyDefinitionChoices( null, 0 );
		}

		#endregion

		#region Overrides
		protected override string[] ElementProperties
		{
			get
			{
				return new string[]{"SymbologyDefinitionID"};
			}
		}

		protected override void InitializeFieldDefinitions()
		{
			IField field = null;

			// Fields[0] is the SymbologyDefinitionID attribute model, created on first access by
			// InitializeFieldCollection.
			field = Fields[ 0 ];
			field.Category = TextManager.Current[ "LabelFieldCategory", new string[ 0 ] ];
			// The choice definition is configured right after it is added, as the last item. Key
			// gives the shown text and Value the stored ID, matching the DictionaryEntryEx entries
			// built by GetSymbologyDefinitionChoices.
			FieldDefinitions.Add( new ChoiceFieldDefinition( this, field, field.Name ) );
			((ChoiceFieldDefinition)FieldDefinitions[ FieldDefinitions.Count - 1 ]).ChoicesDelegate = new ChoicesDelegate(GetSymbologyDefinitionChoices);
			((ChoiceFieldDefinition)FieldDefinitions[ FieldDefinitions.Count - 1 ]).PickOnly = true;
			((ChoiceFieldDefinition)FieldDefinitions[ FieldDefinitions.Count - 1 ]).ChoiceDisplayMember = "Key";
			((ChoiceFieldDefinition)FieldDefinitions[ FieldDefinitions.Count - 1 ]).ChoiceValueMember = "Value";
		}

		/// <summary>
		/// Runs after the base handling. When SymbologyDefinitionID is set, the element's new ID
		/// becomes the manager's active ID, and the event reports the manager's previous active ID
		/// as the old value. With no manager, nothing is pushed and no event is raised.
		/// </summary>
		protected override void HandleValueSet( FieldDefinitionBase fieldDefinition )
		{
			base.HandleValueSet( fieldDefinition );
			SymbologyDefinitionsManager symbologyDefinitionsManager;
			switch( fieldDefinition.Name )
			{
				case "SymbologyDefinitionID":
					symbologyDefinitionsManager = GetSymbologyDefinitionsManagerDelegate();
					if( symbologyDefinitionsManager != null )
					{
						int oldSymbologyDefinitionId = symbologyDefinitionsManager.ActiveSymbologyDefinitionID;
						symbologyDefinitionsManager.SetActiveSymbologyDefinitionID( SymbologyDefinitionsElement.SymbologyDefinitionID );
						OnActiveSymbologyDefinitionChanged( oldSymbologyDefinitionId, SymbologyDefinitionsElement.SymbologyDefinitionID );
					}
					break;
			}
		}

		#endregion

		#region Protected Methods
		protected void OnActiveSymbologyDefinitionChanged( int oldSymbologyDefinitionId, int newSymbologyDefinitionId )
		{
			if( ActiveSymbologyDefinitionChanged != null )
			{
				ActiveSymbologyDefinitionChanged( oldSymbologyDefinitionId, newSymbologyDefinitionId );
			}
		}
		#endregion

		#region Private Methods

		private GenericGetOneObjectEventHandler<SymbologyDefinitionsManager> GetSymbologyDefinitionsManagerDelegate
		{
			get
			{
				return m_getSymbologyDefinitionsManagerDelegate;
			}
		}


		private FieldCollection Fields
		{
			get
			{
				if( m_fields == null )
				{
					InitializeFieldCollection();
				}
				return m_fields;
			}
		}

		/// <summary>
		/// Builds one (Label, ID) entry per definition in manager order, for example two
		/// definitions labelled A with ID 3 and B with ID 7 give [(A,3),(B,7)]. Without a manager,
		/// the list holds one entry of an empty label and ID -1.
		/// </summary>
		private IList GetSymbologyDefinitionChoices( IFieldDefinition fieldDefinition, int id )
		{
			SymbologyDefinitionsManager symbologyDefinitionsManager = GetSymbologyDefinitionsManagerDelegate();
			if( symbologyDefinitionsManager != null )
			{
				IList symbologyDefinitions = GetSymbologyDefinitionsManagerDelegate().Elements();
				ArrayList choices = new ArrayList( symbologyDefinitions.Count );
				for( int i = 0 ; i < symbologyDefinitions.Count ; i++ )
				{
					SymbologyDefinition symbologyDefinition = (SymbologyDefinition)symbologyDefinitions[ i ];
					choices.Add( new DictionaryEntryEx( symbologyDefinition.Label, symbologyDefinition.ID ) );
				}
				return choices;
			}
			else
			{
				ArrayList emptyChoices = new ArrayList();
				emptyChoices.Add( new DictionaryEntryEx( string.Empty, -1 ) );
				return emptyChoices;
			}
		}

		private void InitializeFieldCollection()
		{
			// Assigned before the Fields getter is used below, so that getter does not call this
			// method again.
			m_fields = new FieldCollection( 1 );
			Fields.Add( new ObjectAttributeModel( NewSymbologyDefinitionIDAttributeDefinition(), Element, "SymbologyDefinitionID" ) );
		}

		/// <summary>
		/// Describes an int attribute with no unit and no choice validation. Its label and notes
		/// come from the SymbologyDefinitionsSymbologyDefinitionID text keys.
		/// </summary>
		private IAttributeDefinition NewSymbologyDefinitionIDAttributeDefinition()
		{
			return new DisconnectedAttributeDefinition( "SymbologyDefinitionID", typeof( int ), string.Empty, Unit.None, Syrofen.Framework.Support.ChoiceValidaterFactory.Current.None(), "SymbologyDefinitionsSymbologyDefinitionID", string.Empty, "SymbologyDefinitionsSymbologyDefinitionID_Notes", 0 );
		}

		#endregion
	}
}
