/*
 * Serves a profile's stationing data as an editable table, with columns for element,
 * user-defined-station flag and station. InitializeFieldDefinitions wraps fields from the
 * collection field list manager and attaches read-only delegates. Those delegates lock a row when
 * its element is gone, inactive in the active topology, or a pipe, node manager or hydraulic
 * structure. The station is further locked unless the row's user-defined flag is set. Editing
 * either station field commits, rebuilds the profile's station data through an engineering profile
 * builder, swaps in the new field list manager and raises an items reset, with the Committing flag
 * blocking re-entry.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Windows.Forms.Application;
using Syrofen.StormSewer.Application;
using Support = Syrofen.Support.Support;


namespace Syrofen.StormSewer.Support.Profiling
{
	public class StationingDataCollectionTableEditorModel : CollectionElementTableEditorModelBase
	{
        #region Nested Types

		/// <summary>
		/// Read-only field definition that shows a row's element label, or a localized
		/// deleted-element text once the element no longer exists in the domain data set.
		/// </summary>
		public class ProfileLabelFieldDefinition : IPositioningFieldDefinition
		{
			public ProfileLabelFieldDefinition( IElementEditorModel aelementEditorModel, FieldDelegate adomainElementFieldDelegate, string aname )
			{
				m_elementEditorModel           = aelementEditorModel;
				m_domainElementFieldDelegate   = adomainElementFieldDelegate;
				m_name							= aname;
			}

			#region IFieldDefinition Members

			public string ValidateAt(int aiPosition, object aobject)
			{
				return null;
			}

			public void SetValueAt(int aiPosition, object aobject)
			{
				// GetReadOnlyAt always returns true, so callers are expected to check it and never
				// reach this.
				throw new NotSupportedException ("Field definition is ReadOnly.");
			}

			public bool GetReadOnlyAt(int aiPosition)
			{
				return true;
			}

			public object GetValueAt(int aiPosition)
			{
				// Works only when the owning model is a StationingDataCollectionTableEditorModel;
				// any other model throws InvalidCastException.
				int elementID = ((StationingDataCollectionTableEditorModel)ElementEditorModel).DomainElementIdAt (aiPosition);
				
				// The "Label" argument is passed to the delegate, but this class's GetField
				// ignores its name.
				Syrofen.Support.Support.IField labelField = DomainElementFieldDelegate ("Label");

				if ( labelField != null && ((StationingDataCollectionTableEditorModel)ElementEditorModel).DomainElementExists (elementID) )
					return labelField.GetValue (elementID);

				// Reached when the delegate gives null or the element was deleted, so a row whose
				// element is gone still displays text instead of failing.
				return TextManager.Current ["deletedElement"];
			}

			public Syrofen.Framework.Adapting.IChoiceFieldDefinition AsChoiceFieldDefinition()
			{
				return null;
			}

			public string Notes
			{
				get {return String.Empty;}
			}

			public CommandItemCollection ExtraEditCommands
			{
				get {return new CommandItemCollection ();}
			}

			#endregion

			#region IField Members

			public object DefaultValue
			{
				get {return "";}
			}

			public FieldDataType FieldDataType
			{
				get {return FieldDataType.LongText;}
			}

			public string Category
			{
				get {return String.Empty;}
			}

			public string Label
			{
				get {return TextManager.Current ["hmiIDFieldDefinition_Label"];}
			}

			public string Name
			{
				get
				{
					return m_name;
				}
			}

			#endregion

			private string m_name = String.Empty;

			private IElementEditorModel ElementEditorModel
			{
				get {return m_elementEditorModel;}
			}

			private FieldDelegate DomainElementFieldDelegate
			{
				get {return m_domainElementFieldDelegate;}
			}

			private IFieldDefinition SelectionSetElementIDFieldDefinition
			{
				get
				{
					// Looked up on first access and then cached for the life of this definition.
					if ( m_selectionSetElementIDFieldDefinition == null )
					{
						m_selectionSetElementIDFieldDefinition = ElementEditorModel.FieldDefinitionNamed ( "SelectionSetElementIDs" );
					}
					
					return m_selectionSetElementIDFieldDefinition;
				}
			}
			

			private IElementEditorModel m_elementEditorModel;
			private FieldDelegate m_domainElementFieldDelegate;
			private IFieldDefinition m_selectionSetElementIDFieldDefinition;
		}

		#endregion 

        #region Constructors
        
		/// <summary>
		/// The project and profile ID are kept for Station_ValueSet, which rebuilds the profile
		/// from them.
		/// </summary>
		public StationingDataCollectionTableEditorModel
        (
			ICollectionFieldListManager  aicflm, 
			string						 stringName,
			NumericPresentationManager   anpm, 
			IDomainProject				 domainProject, 
			int							 profileID,
			CollectionEventArgs			 args
        ) 
			: base ( aicflm, stringName, anpm, args )
		{
			m_domainProject  = domainProject;
			m_intProfileID	 = profileID;
		}		
        
		#endregion

		#region RT_FieldDefinitions, Columns

		public int DomainElementIdAt ( int aiPosition )
		{
			// Position is the row index; the value is the domain element ID held by the
			// "ElementID2" definition and is unboxed to int.
			return ( int ) ( ( IPositioningFieldDefinition ) FieldDefinitionNamed ("StationingData_ElementID2") ).GetValueAt ( aiPosition );
		}

		public bool DomainElementExists ( int aelementId )
		{
			return DomainDataSet.Exists ( aelementId );
		}

		/// <summary> Not operational.  </summary>
		public override bool AllowNew
		{
			get {return false;}
		}
		
		public override bool AllowEdit
		{
			get {return true;}
		}

		/// <summary> Not operational. </summary>
		public override bool AllowRemove
		{
			get {return false;}
		}

		#region RT_FieldDefinitions

		protected override void InitializeFieldDefinitions()
		{
			Syrofen.Support.Support.IField field = null;

			#region Element Id

				field = CollectionFieldListManager.Field ("StationingData_ElementID");

				// Registered as "StationingData_ElementID2" so that the plain
				// "StationingData_ElementID" name is left for the label definition added next.
				FieldDefinitions.Add ( new DomainFieldDefinition ( this, field, field.Name + "2", ( field as Syrofen.Support.Support.IEditField ).DefaultValue ) );

			#endregion

			#region Label

				// field still refers to the element ID field here, so the label definition takes
				// the name "StationingData_ElementID" and FieldDefinitionNamed with that name
				// returns it.
				FieldDefinitions.Add ( new ProfileLabelFieldDefinition ( this, new FieldDelegate (GetField), (field.Name) ) );

			#endregion

			#region User Defined

				field = CollectionFieldListManager.Field ("StationingData_UserDefinedStation");

				// Both lines below act on the definition just added, so they must stay directly
				// after its Add.
				FieldDefinitions.Add ( new DomainFieldDefinition ( this, field, field.Name, ( field as Syrofen.Support.Support.IEditField ).DefaultValue ) );
				((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnlyDelegate = new ReadOnlyDelegate (UserDefinedStationReadOnly);
				((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ValueSet += new EventHandler (Station_ValueSet);

			#endregion

			#region Station

				field = CollectionFieldListManager.Field ("StationingData_Station");

				// The station is shown through the numeric formatter named by the field's type, so
				// values pass through unit conversion.
				FieldDefinitions.Add ( new UnitizedDomainFieldDefinition ( this, field, field.Name, ( field as Syrofen.Support.Support.IEditField ).DefaultValue, NumericPresentationManager [( field as IDomainField ).FieldType.NumericFormatterName] ) );
				((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnlyDelegate = new ReadOnlyDelegate (StationReadOnly);
				((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ValueSet += new EventHandler (Station_ValueSet);

			#endregion
		}

		#endregion

		#region RT_Columns

		protected override void InitializeColumnDefinitions()
		{
			// Resolves to the label definition, so this column shows element labels rather than
			// raw IDs.
			ColumnDefinitions.Add ( new ColumnDefinition ( FieldDefinitionNamed("StationingData_ElementID"), 15 ) );
			ColumnDefinitions.Add ( new ColumnDefinition ( FieldDefinitionNamed ("StationingData_UserDefinedStation"),  10 ) );
			ColumnDefinitions.Add ( new ColumnDefinition ( FieldDefinitionNamed ("StationingData_Station"), 15 ) );
		}

		#endregion

		#endregion 

		#region Methods

		private Syrofen.Support.Support.HmIDCollection GetElementIds ()
		{
			IPositioningFieldDefinition  fd = FieldDefinitionNamed ("StationingData_ElementID") as IPositioningFieldDefinition;
			// Fills one raw element ID per row, in row order, from 0 to Count - 1, with the
			// capacity set to Count in advance.
			Syrofen.Support.Support.HmIDCollection idc = new Syrofen.Support.Support.HmIDCollection ( Count );
			
			Syrofen.Support.Support.IField field = CollectionFieldListManager.Field ( "StationingData_ElementID" );

			for ( int i = 0; i < Count; i++ )
				idc.Add ( ( int ) field.GetValue ( i ) );
			
			return idc;
		}

		private bool IsElementActive ( int elementID )
		{
			// The active flag field is looked up per element type, so the type is read first.
			int domainElementType = DomainDataSet.DomainElementTypeID ( elementID );

			Syrofen.Support.Support.IField activeStatus = DomainDataSet.FieldManager.DomainElementField ( "HMIActiveTopologyIsActive", (int)AlternativeType.HMIActiveTopologyAlternative, domainElementType );
			
			return (bool)activeStatus.GetValue ( elementID );
		}

		#endregion 

		#region Properties

		private IDomainProject DomainProject
		{
			get {return m_domainProject;}
		}
		
		private IDomainDataSet DomainDataSet
		{
			get {return DomainProject.DomainDataSet;}
		}

		private int ProfileID
		{
			get {return m_intProfileID;}
		}

		private bool Committing
		{
			get {return m_boolCommitting;}
			set {m_boolCommitting = value;}
		}
		
		#endregion

		#region Event Handlers

		/// <summary>
		/// Locks the flag for missing or inactive elements and for pipes, node managers and
		/// hydraulic structures; for example, an existing active element of any other type stays
		/// editable.
		/// </summary>
		private bool UserDefinedStationReadOnly ( IFieldDefinition fd, int id )
		{
			IDomainFieldDefinition elementIdField = FieldDefinitionNamed("StationingData_ElementID2") as IDomainFieldDefinition;
			int domainElementId = (int)elementIdField.GetValue ( id );

			if ( !DomainElementExists ( domainElementId ) )
				return true;

			if ( !IsElementActive ( domainElementId ) )
				return true;

			DomainElementType type = ( DomainElementType ) DomainDataSet.DomainElementTypeID ( domainElementId );

			switch ( type)
			{
				case DomainElementType.Pipe:
				case DomainElementType.BaseNodeElementManager:
				case DomainElementType.HydraulicStructure:
					return true;
				default:
					break;
			}

			return false;
		}

		private bool StationReadOnly ( IFieldDefinition fd,	int id )
		{
			IDomainFieldDefinition elementIdField = FieldDefinitionNamed("StationingData_ElementID2") as IDomainFieldDefinition;
			int domainElementId = (int)elementIdField.GetValue ( id );

			if ( !DomainElementExists ( domainElementId ) )
				return true;

			if ( !IsElementActive ( domainElementId ) )
				return true;

			// Same element checks as UserDefinedStationReadOnly, applied before the flag is
			// considered.
			DomainElementType type = ( DomainElementType ) DomainDataSet.DomainElementTypeID ( domainElementId );

			switch ( type)
			{
				case DomainElementType.Pipe:
				case DomainElementType.BaseNodeElementManager:
				case DomainElementType.HydraulicStructure:
					return true;
				default:
					break;
			}

			IDomainFieldDefinition userdef = FieldDefinitionNamed("StationingData_UserDefinedStation") as IDomainFieldDefinition;
			// An otherwise editable row has an editable station only when its user-defined flag is
			// true; with the flag false the station stays computed and read-only.
			if ( (bool)userdef.GetValue ( id ) )
				return false;

			return true;
		}

		private Syrofen.Support.Support.IField GetField ( string name )
		{
			// Returns the pipe label field whatever name is asked for.
			return DomainDataSet.FieldManager.ModelingElementField ( "Label", ModelingElementType.Pipe, 0 );
		}

		void Station_ValueSet(object sender, EventArgs e)
		{
			// The rebuild below changes field values and may raise ValueSet again; the flag turns
			// such nested calls into no-ops.
			if ( !Committing )
			{
				Committing = true;
				try
				{
					// Pending edits are committed first so the profile builder sees the new
					// station or flag values.
					base.Commit ();

					Syrofen.Framework.Application.IApplicationModel appModel = CollectionArguments.ApplicationModel;
					// Assumes the application model is a GraphicalApplicationModel whose factory
					// is a StormSewerEditorFormModelFactory; otherwise the cast throws.
					StormSewerEditorFormModelFactory factory = (StormSewerEditorFormModelFactory)((Syrofen.Drawing.Control.Application.GraphicalApplicationModel)appModel).EditorFormModelFactory;

					IEngineeringProfileBuilder epb = factory.NewEngineeringProfileBuilder ( DomainProject, GetElementIds(), ProfileID, true );
					// The field list manager is replaced, so later field lookups in this model
					// read the recomputed station data.
					CollectionFieldListManager = ProfileStationDataLibrary.UpdateStationData ( CollectionFieldListManager, DomainDataSet, epb );

					// A reset with an empty item list tells bound views to reload every row rather
					// than a single item.
					OnItemsChanged ( new ItemsChangedEventArgs ( ItemChangeType.ItemsReset, new ArrayList () ) );
				}
				finally
				{
					// Cleared in finally so a failed rebuild does not leave later edits ignored.
					Committing = false;
				}
			}
		}

		#endregion 

		#region Member Variables

		private int m_intProfileID;
		private IDomainProject m_domainProject;
		/// <summary>
		/// True only while Station_ValueSet is committing and rebuilding.
		/// </summary>
		private bool m_boolCommitting;

		#endregion

	}
}
