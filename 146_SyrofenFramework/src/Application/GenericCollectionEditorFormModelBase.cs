using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Support.Support;

using System.ComponentModel;

namespace Syrofen.Framework.Application {
	/// <summary>
	/// The abstract base class used as the form model for a Generic Collection Editor Dialog.
	/// </summary>
	public abstract class GenericCollectionEditorFormModelBase : PreInitializedSyrofenFormModel {
		#region Fields

		private string m_stringHelpId;
		private CollectionDomainFieldDefinition m_collectionData;
		private CollectionDomainFieldDefinition m_collectionReporting;
		private IElementEditorModel m_editorModel;
		/// <summary>
		/// Zero until a constructor that takes element ids runs or the properties are set; the
		/// label and type-name lookups use whatever values are present.
		/// </summary>
		private int m_intElementId;
		private int m_intElementTypeId;
		private string m_stringDomainElementLabel;
		private string m_stringDomainElementTypeName;
		private string m_stringTitle;
		private object m_delegateMeasureString;
		#endregion

		#region Abstract Methods

		/// <summary>
		/// Open a report for the current Collection Editor.  Implementations are required to provide a 
		/// parent object that the report dialog should be shown relative to.
		/// </summary>
		/// <param name="aobjectParent"></param>
		public abstract void OpenReport( System.Object aobjectParent );


		/// <summary>
		/// Open a modeless graph window based on the current Collection Editor and the supplied
		/// <see cref="CollectionDomainFieldDefinition">data</see>.
		/// </summary>
		/// <param name="aobjectParent"></param>
		/// <param name="acfd"></param>
		public abstract void OpenGraph( System.Object aobjectParent, CollectionDomainFieldDefinition acfd );


		/// <summary>
		/// Open a modeless graph window based on the current Collection Editor and the supplied
		/// <see cref="CollectionDomainFieldDefinition">data</see> and a boolean value indicating
		/// whether or not the field should be sorted in the graph. Note that this will have an impact
		/// on any fields that are not in the same collection as the sort field.
		/// </summary>
		/// <param name="aobjectParent"></param>
		/// <param name="acfd"></param>
		/// <param name="aboolSort"></param>
		public abstract void OpenGraph( System.Object aobjectParent, CollectionDomainFieldDefinition acfd, System.Boolean aboolSort );

		/// <summary>
		/// Instantiate a new <see cref="GenericGraphViewerFormModel"/> based on the current
		/// Collection Editor and <see cref="CollectionDomainFieldDefinition">data</see>, and the
		/// supplied information label.  
		/// </summary>
		/// <param name="astringLabel"></param>
		/// <param name="acfdData"></param>
		/// <returns></returns>
		abstract public Syrofen.Framework.Application.GenericGraphViewerFormModel NewGenericGraphViewerFormModel( System.String astringLabel, Syrofen.Framework.Adapting.CollectionDomainFieldDefinition acfdData );

		/// <summary>
		/// Instantiate a new <see cref="SyrofenFormModel">form model</see> that may be used by the
		/// client to display a report specific to a particular Generic Collection Editor.
		/// </summary>
		/// <returns></returns>
		abstract public SyrofenFormModel NewCollectionDetailedReportFormModel();

		abstract public SyrofenFormModel NewCollectionDetailedReportFormModelElementInfo();
		
		/// <summary>
		/// Instantiate a new <see cref="SyrofenFormModel">form model</see> that may be used by the
		/// client to display a graph viewer for the supplied field definition.
		/// </summary>
		/// <returns></returns>
		abstract public SyrofenFormModel NewGenericGraphViewerFormModel(CollectionDomainFieldDefinition afielddefinition); 

		/// <summary>
		/// Instantiate a new <see cref="SyrofenFormModel">form model</see> that may be used by the
		/// client to display graph viewer.
		/// </summary>
		/// <returns></returns>
		abstract public Syrofen.Framework.Application.SyrofenFormModel GenericGraphViewerFormModel
		{
			get;
		}
		#endregion

		#region Constructors
		/// <summary>
		/// Insert and delete start out allowed; derived editors turn them off through EnableInsert
		/// and EnableDelete.
		/// </summary>
		bool m_boolEnableInsert = true;
		bool m_boolEnableDelete = true;


		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="name">The Name of this object.</param>
		/// <param name="elementmodel">The <see cref="IElementEditorModel">Element Editor Model</see>.</param>
		/// <param name="collectionfielddefinition">The <see cref="CollectionDomainFieldDefinition">Field Definition</see> for this Collection Editor.</param>
		/// <param name="helpid">Context-sensitive help topic for this form.</param>
		public GenericCollectionEditorFormModelBase( string name, IElementEditorModel elementmodel, CollectionDomainFieldDefinition collectionfielddefinition, string helpid, CollectionDomainFieldDefinition acfdReporting ) : base( name ) {
			m_stringHelpId = helpid;
			m_collectionData = collectionfielddefinition;
			m_editorModel = elementmodel;
			m_collectionReporting = acfdReporting;

			// With no separate reporting definition supplied, reports use the same collection
			// definition as the editor, so ReportCollection is never null here unless
			// collectionfielddefinition is also null.
			if ( m_collectionReporting == null ) {
				m_collectionReporting = collectionfielddefinition;
			}
		}


		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="name">The Name of this object.</param>
		/// <param name="elementmodel">The <see cref="IElementEditorModel">Element Editor Model</see>.</param>
		/// <param name="collectionfielddefinition">The <see cref="CollectionDomainFieldDefinition">Field Definition</see> for this Collection Editor.</param>
		/// <param name="helpid">Context-sensitive help topic for this form.</param>
		/// <param name="elementID">Domain set identifier of the element for which this is being opened.</param>
		/// <param name="elementTypeID">Type of domain ddata set element for which this is being opened.</param>
		public GenericCollectionEditorFormModelBase( string name, IElementEditorModel elementmodel, CollectionDomainFieldDefinition collectionfielddefinition, string helpid, System.Int32 elementID, System.Int32 elementTypeID, CollectionDomainFieldDefinition acfdreporting )
			: this( name, elementmodel, collectionfielddefinition, helpid, acfdreporting ) {
			// The element id and type id are assigned after the chained constructor has stored the
			// help id and the collection definitions.
			m_intElementId = elementID;
			m_intElementTypeId = elementTypeID;
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="name">The Name of this object.</param>
		/// <param name="elementmodel">The <see cref="IElementEditorModel">Element Editor Model</see>.</param>
		/// <param name="collectionfielddefinition">The <see cref="CollectionDomainFieldDefinition">Field Definition</see> for this Collection Editor.</param>
		public GenericCollectionEditorFormModelBase( string name, IElementEditorModel elementmodel, CollectionDomainFieldDefinition collectionfielddefinition, CollectionDomainFieldDefinition acfdreporting ) : this( name, elementmodel, collectionfielddefinition, string.Empty, acfdreporting ) {
		}


		/// <summary>
		/// Constructor specific to Generic Collection Editors that do not involve collections. Allows the user to specify only
		/// the <see cref="IElementEditorModel">Element Model</see> and a HelpId.
		/// </summary>
		/// <param name="name">The Name of this Form Model.</param>
		/// <param name="elementmodel">The <see cref="IElementEditorModel">Element Model</see> that this Form Model will manage.</param>
		/// <param name="helpid">The <see cref="SyrofenFormModel.HelpId">HelpId</see> associated with this Form Model.</param>
		public GenericCollectionEditorFormModelBase( string name, IElementEditorModel elementmodel, string helpid ) : base( name ) {
			// No collection or reporting definition is assigned, so CollectionFieldDefinition and
			// ReportCollection stay null and the element id and type id stay zero until set.
			m_stringHelpId = helpid;
			m_editorModel = elementmodel;
		}


		/// <summary>
		/// Constructor specific to Generic Collection Editors that do not involve collections. Allows the user to specify only
		/// the <see cref="IElementEditorModel">Element Model</see>.
		/// </summary>
		/// <param name="name">The Name of this Form Model.</param>
		/// <param name="elementmodel">The <see cref="IElementEditorModel">Element Model</see> that this Form Model will manage.</param>
		public GenericCollectionEditorFormModelBase( string name, IElementEditorModel elementmodel ) : this( name, elementmodel, string.Empty ) {
		}


		/// <summary>
		/// Constructor specific to Generic Collection Editors that do not involve collections, which also allows the user
		/// to specify information about the domain element for right-click menu sensitivity.  Allows the user to specify only
		/// the <see cref="IElementEditorModel">Element Model</see>.
		/// </summary>
		/// <param name="name">The Name of this Form Model.</param>
		/// <param name="elementmodel">The <see cref="IElementEditorModel">Element Model</see> that this Form Model will manage.</param>
		/// <param name="elementID">Domain set identifier of the element for which this is being opened.</param>
		/// <param name="elementTypeID">Type of domain ddata set element for which this is being opened.</param>
		public GenericCollectionEditorFormModelBase( string name, IElementEditorModel elementmodel, System.Int32 elementID, System.Int32 elementTypeID ) : this( name, elementmodel ) {
			// The element id and type id are assigned after the chained constructor has stored the
			// element model and an empty help id.
			m_intElementId = elementID;
			m_intElementTypeId = elementTypeID;
		}

		#endregion

		/// <summary>
		/// Performs the OK operation of the base form model.
		/// </summary>
		public override void Ok() {
			base.Ok();
		}

		/// <summary>
		/// Commits the specific table model provided by the parameter.
		/// </summary>
		/// <param name="tableModel"></param>
		public virtual void CommitTable( ITableEditorModel tableModel ) {
			// A null table model is ignored. Any non-null model must also implement ICommitModel,
			// or the cast throws InvalidCastException.
			if ( tableModel != null ) {
				tableModel.Commit();
			}
		}

		/// <summary>
		/// Cancels any changes to the table model supplied by the parameter.
		/// </summary>
		/// <param name="tableModel"></param>
		public virtual void CancelTable( ITableEditorModel tableModel ) {
			// A null table model is ignored. Any non-null model must also implement
			// IEditableObject, or the cast throws InvalidCastException.
			if ( tableModel != null ) {
				((IEditableObject)tableModel).CancelEdit();
			}
		}


		/// <summary>
		/// Opens a report using the supplied sort and filter contexts.  The default implementation does nothing.
		/// </summary>
		/// <param name="aobjectParent"></param>
		/// <param name="sortContexts"></param>
		/// <param name="filterContexts"></param>
		public virtual void OpenReport( System.Object aobjectParent, TableEditorSortContext[] sortContexts, TableEditorFilterContext[] filterContexts) {
		}
		

		/// <summary>
		/// Base level accessor for the integer identifier (in the domain dataset) of the 
		/// ModelingElement for which this form is displaying its editor.  If this is not set, then
		/// there will be no right-click menu specific to the form's displayed element.
		/// </summary>
		public System.Int32 DomainElementId {
			get {
				return m_intElementId;
			}
			set {
				// Setting the id does not clear a label that has already been cached.
				m_intElementId = value;
			}
		}


		/// <summary>
		/// Base level accessor for the integer identifier (in the domain dataset) of the 
		/// type of element for which this form is displaying its editor.  If this is not
		/// set, then there will be no right-click menu specific to the form's displayed element.
		/// </summary>
		public System.Int32 DomainElementTypeId {
			get {
				return m_intElementTypeId;
			}
			set {
				// Setting the type id does not clear a cached label or type name.
				m_intElementTypeId = value;
			}
		}


		/// <summary>
		/// Accessor method allowing clients to set a new <see cref="CollectionDomainFieldDefinition">CollectionFieldDefinition</see>
		/// for this Generic Collection Editor Form Model.  Take care if calling this from any but the constructor.
		/// </summary>
		public CollectionDomainFieldDefinition CollectionFieldDefinition {
			get {
				return m_collectionData;
			}
			set {
				// Replacing the definition after construction does not change ReportCollection,
				// which still holds whatever was chosen in the constructor.
				m_collectionData = value;
			}
		}


		/// <summary>
		/// Returns the <see cref="IElementEditorModel">ElementEditorModel</see> with which this
		/// Generic Collection Editor Form Model was originally constructed.
		/// </summary>
		public IElementEditorModel ElementEditorModel {
			get {
				return m_editorModel;
			}
		}


		/// <summary>
		/// Accessor method for the Label of the ModelingElement to which this model pertains.  Unless
		/// set explicitly, this uses the ProjectManager and Domain Elements to retrieve this information.
		/// </summary>
		public System.String DomainElementLabel {
			get {
				if ( m_stringDomainElementLabel == null ) {
					// The label is resolved once through the current project's domain data set and
					// cached. DomainElementId and DomainElementTypeId must therefore be set before
					// the first read. Changing them afterwards does not refresh the cached label;
					// assign null to this property to force a new lookup.
					m_stringDomainElementLabel = ((IDomainProject)((DomainApplicationModel)this.ApplicationModel).ProjectManager.CurrentProject).DomainDataSet.DomainElementManager( this.DomainElementTypeId ).Element( this.DomainElementId ).Label;
				}
				return m_stringDomainElementLabel;
			}
			set {
				m_stringDomainElementLabel = value;
			}
		}


		/// <summary>
		/// Accessor method for the TypeName of the ModelingElement to which this model pertains.  Unless
		/// set explicitly, this uses the standard domain element type names to retrieve this information.
		/// </summary>
		public System.String DomainElementTypeName {
			get {
				if ( m_stringDomainElementTypeName == null ) {
					// The type name is looked up once and cached, so it reflects the
					// DomainElementTypeId in effect on the first read. Setting this property to
					// null makes the next read look it up again.
					m_stringDomainElementTypeName = TextManager.Current[StandardDomainElementTypeName.GetStandardDomainElementTypeName( this.DomainElementTypeId )];
				}
				return m_stringDomainElementTypeName;
			}
			set {
				m_stringDomainElementTypeName = value;
			}
		}


		/// <summary>
		/// Accessor method for the Help ID associated with this Form Model
		/// </summary>
		public System.String HelpID {
			get {
				return m_stringHelpId;
			}
		}


		/// <summary>
		/// Accessor method for the Window object (if available) to act as an owner
		/// for other Windows, e.g. when Graphs, Reports, and Help are displayed.
		/// </summary>
		public System.Object OwnerWindow {
			get {
				// Requires ApplicationModel and its UserInterface to be available when read.
				return ApplicationModel.UserInterface.OwnerWindow;
			}
		}


		/// <summary>
		/// Returns <c>True</c> if insert rows or columns operations are currently allowed on the Collection Editor
		/// associated with this <see cref="GenericCollectionEditorFormModelBase">FormModel</see>.
		/// </summary>
		public System.Boolean EnableInsert {
			get {
				return m_boolEnableInsert;
			}
			set {
				m_boolEnableInsert = value;
			}
		}


		/// <summary>
		/// Returns <c>True</c> if delete rows or columns operations are currently allowed on the Collection Editor
		/// associated with this <see cref="GenericCollectionEditorFormModelBase">FormModel</see>.
		/// </summary>
		public System.Boolean EnableDelete {
			get {
				return m_boolEnableDelete;
			}
			set {
				m_boolEnableDelete = value;
			}
		}
		
		/// <summary>
		/// Returns the text that is shown in the forms title bar.
		/// </summary>
		public virtual string Title {
			get {
				return m_stringTitle;
			}
			set {
				m_stringTitle = value;
			}
		}


		/// <summary>
		/// Accessor method for the <see cref="CollectionDomainFieldDefinition">ReportCollection</see>
		/// specified for this Generic Collection Editor.  With no intervention by the programmer, this will be
		/// identical to the <see cref="GenericCollectionEditorFormModelBase.CollectionFieldDefinition">Collection Field Definition</see>
		/// </summary>
		public CollectionDomainFieldDefinition ReportCollection {
			get {
				return m_collectionReporting;
			}
		}

		/// <summary>
		/// Held as a plain object and passed through without any use in this class.
		/// </summary>
		public System.Object MeasureStringDelegate {
			get {
				return m_delegateMeasureString;
			}
			set {
				// No type check is made on the assigned value.
				m_delegateMeasureString = value;
			}
		}

		#region ISettingsEditable Members

		protected override string SettingsFilenamePrefix {
			get {
				// The settings file prefix comes from the collection definition's name. Form
				// models built with the constructors that take no collection definition leave it
				// null, and this getter then throws when settings are loaded or saved.
				return CollectionFieldDefinition.Name;
			}
		}

		#endregion
		
	}
}
