/*
 * Adapts selection-set data into field definitions and a field for editor models.
 * SelectionSetHmIDCollectionDomainFieldDefinition builds the table editor model for an ID
 * collection by reflection. SelectionSetLabelFieldDefinition reads a row's selection-set ID
 * through the editor model's "SelectionSetIDs" definition, then looks that ID up in the domain
 * "Label" field. SelectionSetTypeField turns an ID into localized text that says whether it is a
 * query set or a plain selection set. SelectionSetTypeFieldDefinition maps a list position to an
 * element ID and asks that field for the text. The field has no type text until a
 * QuerySetElementManager is assigned to it.
 */
using System;
using System.Collections;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Domain;
using Syrofen.Framework.Manager;
using Syrofen.Mapping.Support;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.User;

namespace Syrofen.Mapping.Adapting
{
    /// <summary>
    /// Collection field definition that builds its table editor model by reflection and passes it
    /// the field delegate given at construction.
    /// </summary>
    public class SelectionSetHmIDCollectionDomainFieldDefinition : HmIDCollectionDomainFieldDefinition
	{
		public SelectionSetHmIDCollectionDomainFieldDefinition( string acollectionEditorModelName, Type acollectionEditorType, IElementEditorModel aeditormodel, NumericPresentationManager anpm, FieldDelegate afieldDelegate, string aname ) : 
													base( acollectionEditorModelName, acollectionEditorType, aeditormodel, anpm, afieldDelegate, aname )
		{
            // Keeps its own copy of the delegate so NewTableEditorModelFor can pass it to the
            // editor model it creates.
            m_domainElementFieldDelegate = afieldDelegate;
		}

		#region Members
        private FieldDelegate m_domainElementFieldDelegate;
        #endregion Members

        #region Properties

        private FieldDelegate DomainElementFieldDelegate
        {
            get 
            { 
                return m_domainElementFieldDelegate; 
            }
        }
        #endregion Properties

		#region Methods
		/// <summary>
		/// Looks up a public constructor taking (HmIDCollection, FieldDelegate, string) on
		/// CollectionEditorModelType and invokes it with the collection, the stored delegate and
		/// the model name. The collection argument must be an HmIDCollection. Any exception,
		/// including one from a missing constructor, is caught, so a failed construction returns
		/// null.
		/// </summary>
		protected override ITableEditorModel NewTableEditorModelFor( Object acollection )
		{
			Object retValue = null;
			System.Reflection.ConstructorInfo ci = this.CollectionEditorModelType.GetConstructor( new Type[]{ typeof( HmIDCollection ), typeof( FieldDelegate ), typeof( string ) } );
			try
			{
				retValue = ci.Invoke( new Object[]{ (HmIDCollection)acollection, this.DomainElementFieldDelegate, this.CollectionEditorModelName } );
			}
			catch{}
			return (ITableEditorModel)retValue;
		}
		#endregion
	}

    /// <summary>
    /// Read-only positional definition whose value at a row is the label of that row's
    /// selection-set element.
    /// </summary>
    public class SelectionSetLabelFieldDefinition : IPositioningFieldDefinition
    {
		#region Constructor(s)
		public SelectionSetLabelFieldDefinition( IElementEditorModel aelementEditorModel, FieldDelegate adomainElementFieldDelegate, string aname )
		{
            m_elementEditorModel = aelementEditorModel;
            m_domainElementFieldDelegate = adomainElementFieldDelegate;
            m_name = aname;
		}
        #endregion Constructor(s)

        #region Members

        private IElementEditorModel m_elementEditorModel;

        private FieldDelegate m_domainElementFieldDelegate;

        /// <summary>
        /// Resolved lazily from the element editor model and cached after the first non-null
        /// lookup.
        /// </summary>
        private IFieldDefinition m_selectionSetElementIDFieldDefinition;

        private string m_name = string.Empty;

        #endregion Members

        #region Properties

        private IElementEditorModel ElementEditorModel
        {
            get
            {
                return m_elementEditorModel;
            }
        }

        private FieldDelegate DomainElementFieldDelegate
        {
            get 
            { 
                return m_domainElementFieldDelegate; 
            }
        }

        private IFieldDefinition SelectionSetElementIDFieldDefinition
        {
            get
            {
                // A null lookup result is not cached, so the lookup runs again on the next access.
                if( m_selectionSetElementIDFieldDefinition == null )
                {
                    m_selectionSetElementIDFieldDefinition  =  ElementEditorModel.FieldDefinitionNamed( "SelectionSetIDs" );
                }
                return m_selectionSetElementIDFieldDefinition;
            }
        }
        #endregion Properties

		#region IPositioningFieldDefinition Members

		public string ValidateAt( int aiPosition, Object aobject )
        {
            return null;
        }

        /// <summary>
        /// Every write throws, which matches GetReadOnlyAt always reporting true.
        /// </summary>
        public void SetValueAt( int aiPosition, Object aobject )
        {
            // Read only field definition.
            throw new NotSupportedException( "Field definition is ReadOnly." );
        }

        public bool GetReadOnlyAt( int aiPosition )
        {
            return true;
        }

		/// <summary>
		/// Two-step lookup: the row position gives a selection-set element ID, and that ID is then
		/// the key into the domain "Label" field.
		/// </summary>
		public Object GetValueAt( int aiPosition )
        {
            // The value at this position must be a boxed int. Any other value makes the unboxing
            // cast throw.
            int selectionsetElementId = (int)((IPositioningFieldDefinition)SelectionSetElementIDFieldDefinition).GetValueAt( aiPosition );
            // Asks the delegate for the field each time and does not cache it.
            IField field = DomainElementFieldDelegate("Label");
            if (field != null)
            {
                return field.GetValue(selectionsetElementId);
            }
            // With no "Label" field available, the row shows an empty string instead of null.
            return string.Empty ;
        }

		#endregion

		#region IFieldDefinitionEx Members

        public IChoiceFieldDefinition AsChoiceFieldDefinition()
        {
            return null;
        }

        public string Notes
        {
            get { return string.Empty; }
        }

        public CommandItemCollection ExtraEditCommands
        {
            get { return new CommandItemCollection(); }
        }

        #endregion

        #region IFieldDefinition Members

		public Object DefaultValue
        {
            get { return string.Empty; }
        }

        public FieldDataType FieldDataType
        {
            get { return FieldDataType.Text; }
        }

        public string Category
        {
            get { return string.Empty; }
        }

        #endregion

        #region ILabeled Members
        
        public string Label
        {
            // The caption comes from the shared text resource and does not depend on m_name.
            get { return TextManager.Current[ "hmiIDFieldDefinition_Label", new string[ 0 ] ]; }
        }
        #endregion

        #region INamable Members

        public string Name
        {
            get { return m_name; }
        }

        #endregion
    }

    /// <summary>
    /// Computed field with no stored values: its text depends only on whether an ID belongs to a
    /// query set. Its Id is always 0 and its setters ignore their values.
    /// </summary>
    public class SelectionSetTypeField : IField
    {
        #region Properties
        public QuerySetElementManager QuerySetElementManager
        {
            get 
            { 
                return m_managerQuerySet; 
            }
            set 
            { 
                m_managerQuerySet = value; 
            }
        }
        #endregion Properties

        #region Members
        /// <summary>
        /// Must be assigned before GetValue is called, because GetValue calls IsQuerySelectionSet
        /// on it directly.
        /// </summary>
        private QuerySetElementManager m_managerQuerySet;
        #endregion Members
        
        #region IField Members

        /// <summary>
        /// Returns the "QuerySetSelectionset" text when the manager reports the ID as a query set,
        /// otherwise the "SelectionSetSelectionSet" text. Both are looked up with no format
        /// arguments.
        /// </summary>
        public object GetValue( int id )
        {
            if ( QuerySetElementManager.IsQuerySelectionSet( id ) )
            {
                return TextManager.Current[ "QuerySetSelectionset", new string[ 0 ] ]; 
            }
            
            return TextManager.Current[ "SelectionSetSelectionSet", new string[ 0 ] ]; 
        }

        /// <summary>
        /// Bulk reads are not provided and both overloads return null.
        /// </summary>
        public System.Collections.IDictionary GetValues( Syrofen.Support.Support.HmIDCollection ids )
        {
            return null;
        }

        public System.Collections.IDictionary GetValues()
        {
            return null;
        }

        public int Id
        {
            get { return 0; }
        }

        public string Notes
        {
            get
            {
                return string.Empty;
            }
            set
            {
            }
        }

        public string Name
        {
            get { return "SelectionSetTypeField"; }
        }

        public FieldDataType FieldDataType
        {
            get { return FieldDataType.Text; }
        }

        public string Label
        {
            get
            {
                return TextManager.Current[ this.Name, new string[ 0 ] ];
            }
            set
            {
            }
        }

        public string Category
        {
            get
            {
                return string.Empty;
            }
            set
            {
            }
        }

        #endregion
    }


    /// <summary>
    /// List-view column showing each selection set's type. It swaps the base label lookup for
    /// SelectionSetTypeField.GetValue.
    /// </summary>
    public class SelectionSetTypeFieldDefinition : SelectionSetListViewEditorModelLabelFieldDefinition
    {
        #region Constructors
        /// <summary>
        /// The field passed in must be a SelectionSetTypeField, because the QuerySetElementManager
        /// property casts it to that type.
        /// </summary>
        public SelectionSetTypeFieldDefinition( SelectionSetListViewEditorModel editormodel, IField afieldSelectionSetType ) : base( editormodel )
        {
            m_fieldSelectionSetType = afieldSelectionSetType;
        }
        #endregion Constructors

        #region Members
        private IField m_fieldSelectionSetType;
        #endregion Members

        #region Methods
        /// <summary>
        /// Until a QuerySetElementManager is assigned, every row shows an empty string. After that,
        /// the position is turned into an element ID by the editor model and the field gives the
        /// text.
        /// </summary>
        public override object GetValueAt( int aiPosition )
        {
            if( QuerySetElementManager == null )
            {
                return string.Empty;
            }
            
            return SelectionSetTypeField.GetValue( EditorModel.ElementIdAt( aiPosition ) );
        }
        #endregion Methods

        #region Properties

        /// <summary>
        /// Forwards to the wrapped field, so setting it here is what enables GetValueAt.
        /// </summary>
        public QuerySetElementManager QuerySetElementManager
        {
            get 
            { 
                return ((SelectionSetTypeField)SelectionSetTypeField).QuerySetElementManager; 
            }
            set 
            { 
                ((SelectionSetTypeField)SelectionSetTypeField).QuerySetElementManager = value;
            }
        }

        public override string Label
        {
            get
            {
                return TextManager.Current[ this.Name, new string[ 0 ] ];
            }
        }

        /// <summary>
        /// Uses the same name as SelectionSetTypeField.Name, so both resolve the same text key for
        /// their labels.
        /// </summary>
        public override string Name
        {
            get
            {
                return "SelectionSetTypeField";
            }
        }

        private IField SelectionSetTypeField
        {
            get 
            { 
                return m_fieldSelectionSetType; 
            }
        }
        #endregion Properties
    }
}
