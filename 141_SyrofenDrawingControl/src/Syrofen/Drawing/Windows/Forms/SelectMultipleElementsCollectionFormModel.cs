/*
 * Backs an editor for one element's collection field, whose value is a table of selected element
 * IDs, by letting the user pick elements with a multiple-selection tool. The first read of
 * SelectedElementsTableModel fetches the table model from the field definition for the element ID
 * and keeps its current ID collection as the value to restore. BeginSelection announces the start
 * and hands the lazily created selector to the feature manager. EndSelection announces the end,
 * copies the chosen IDs into the table unless the selection was cancelled, and drops the selector
 * so the next one is seeded from the updated IDs. Cancel puts the kept collection back before the
 * base cancel runs.
 */
using System;
using System.Windows.Forms;

using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Domain;
using Syrofen.Drawing.Control.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Drawing.Control.EditorModel.Collection;
using Syrofen.Mapping.Application;

using Syrofen.Mapping.Support;
using Syrofen.Support.Support;
using Syrofen.Mapping;



namespace Syrofen.Drawing.Windows.Forms
{
	public class SelectMultipleElementsCollectionFormModel : SyrofenFormModel
	{
		#region Constructors (1) 

		/// <summary>
		/// Only stores its arguments; the table model and selector are built later, on first use.
		/// </summary>
		public SelectMultipleElementsCollectionFormModel( String name, IDomainProject domainProject, SelectMultipleElementsCollectionFieldDefinition collectionDomainFieldDefinition, int elementId, string elementIDFieldName, int[] selectableTypes, IDomainApplicationModel domainApplicationModel, Form ownerForm, IFeatureManager featureManager )																			   : base( name, domainApplicationModel )
		{

			m_currentProject = domainProject;
			m_collectionDomainFieldDefinition = collectionDomainFieldDefinition;			
			m_formOwner = ownerForm;
			m_featureManager = featureManager;
			m_elementId = elementId;
			m_elementIDFieldName = elementIDFieldName;
			m_selectableTypes = selectableTypes;
		
		}
		#endregion Constructors

		#region Public Methods (5) 

		/// <summary>
		/// Called when the collection manager editor form is shown (not called directly from Component)  
		/// </summary>
        public virtual void BeginSelection()
        {
            // Raises the began notification before the selector is created. Reading MultipleSelect
            // builds the selector if none exists, which in turn reads SelectedElementsTableModel
            // and so takes the restore snapshot.
            DomainApplicationModel.ApplicationEventChannel.NotifyApplicationChanged(this, ApplicationChangeType.SelectingMultipleElementsBegan);
            FeatureManager.DoMultipleSelect(MultipleSelect, false, String.Empty);
        }

        /// <summary>
        /// Called when the multiple selection in the editor is complete.
        /// </summary>
        /// <param name="e">MultiSelectExSelectionEndedEventArgs</param>
        public virtual void EndSelection(object sender, Syrofen.Mapping.Support.MultiSelectExSelectionEndedEventArgs e)
        {
            DomainApplicationModel.ApplicationEventChannel.NotifyApplicationChanged(this, ApplicationChangeType.SelectingMultipleElementsEnded);

            // A cancelled selection leaves the table as it was.
            if (!e.Cancelled)
            {
                SelectedElementsTableModel.ReplaceRange(e.Ids);
            }

            // Clearing the selector makes InSelectionMode false and forces the next MultipleSelect
            // read to seed a new selector from the table's current IDs.
            m_multipleSelect = null;
        }

        public MultiPickAssistWithQueriesFormModel NewMultiPickAssistWithQueriesFormModel()
        {
            // Shares the same selector, creating it if needed, so picks made through this form
            // model act on the selection in progress.
            return new MultiPickAssistWithQueriesFormModel(FeatureManager, MultipleSelect, new HmIDCollection(SelectableElementTypes) );
        }

		public override void Ok()
		{
			base.Ok();
		}

        /// <summary>
        /// Cancels the the editor and resets to the initial collection.  
        /// </summary>
        public override void Cancel()
        {
            // The receiver is read before the argument, so even if the table model was never
            // loaded this read loads it and takes the snapshot first. That replace then writes
            // back the same IDs.
            SelectedElementsTableModel.ReplaceRange(OldElementIdCollection);
            
            base.Cancel();
        }

		public override void Dispose()
		{
			m_multipleSelect = null;
			m_collectionDomainFieldDefinition = null;			
			m_selectableTypes=null;			
			base.Dispose();
		}
		#endregion Public Methods

		#region Public Properties (3) 

        public SelectMultipleElementsCollectionTableEditorModel SelectedElementsTableModel
		{
			get
			{
				if(m_selectMultipleElementsCollectionTableEditorModel == null)
				{
					// If the field value is not this table model type, as yields null and the next
					// line throws a NullReferenceException.
					m_selectMultipleElementsCollectionTableEditorModel = CollectionDomainFieldDefinition.GetValue( ElementId ) as SelectMultipleElementsCollectionTableEditorModel;
					// Taken only once, on first load, so it keeps the IDs present before any
					// selection made through this model.
					m_oldElementIdCollection = m_selectMultipleElementsCollectionTableEditorModel.CurrentIDCollection;
				}

				return m_selectMultipleElementsCollectionTableEditorModel;
			}
		}

		public IMultipleSelectEx MultipleSelect
		{
			get
			{
				// Built on demand and reused until EndSelection or Dispose clears it.
				if(m_multipleSelect == null)
					m_multipleSelect = NewMultipleSelect();
				return m_multipleSelect;
			}
		}

		public int[] SelectableElementTypes
		{
			get{return m_selectableTypes;}
		}

		public object OwnerWindow
		{
			get{return ApplicationModel.UserInterface.OwnerWindow;}
		}
		#endregion Public Properties

		#region Protected Methods (3) 

		/// <summary>
		/// Overridable method for creating a new Multiselect.
		/// </summary>
		protected IMultipleSelectEx NewMultipleSelect( int[] selectableElements )
		{
            // Seeds the selector with new collections made from the table's current IDs and the
            // allowed element types.
            return new StandardMultiSelectEx(DomainDataSet, new HmIDCollection(SelectedElementsTableModel.CurrentIDCollection), new HmIDCollection(selectableElements));
		}


		/// <summary>
		/// Called by the MultipleSelect Property if it has not yet been initialized.
		/// Overriding this property allows specific customizations to the selection interaction.
		/// </summary>
		protected virtual IMultipleSelectEx NewMultipleSelect()
		{
			// The default passes the type list given to the constructor, and derived models can
			// override this to customize selection.
			return NewMultipleSelect( SelectableElementTypes );
		}

		#endregion Protected Methods 

		#region Protected Properties (3) 

        /// <summary>
        /// True while a multiple selection is in progress.
        /// </summary>
		protected bool InSelectionMode
		{
			get
			{
				// True whenever a selector exists, including one created by reading MultipleSelect
				// or by NewMultiPickAssistWithQueriesFormModel before BeginSelection.
				return( m_multipleSelect != null );
			}
		}


		protected string ElementIDFieldName
		{
			get
			{
				return m_elementIDFieldName;
			}
			set
			{
				m_elementIDFieldName = value;
			}
		}


		protected virtual SelectMultipleElementsCollectionFieldDefinition CollectionDomainFieldDefinition
		{
			get
			{
				return m_collectionDomainFieldDefinition;
			}
		}
		#endregion Protected Properties 

		#region Private Properties (8) 

		private IDomainProject CurrentProject
		{
			get{return m_currentProject;}
		}

	
		private IDomainDataSet DomainDataSet
		{
			get
			{
				// Read on each access, so it follows whatever data set the project currently
				// exposes.
				return CurrentProject.DomainDataSet;
			}
		}

		

		private int ElementId
		{
			get{return m_elementId;}
		}

		private Form OwnerForm
		{
			get{return m_formOwner;}
		}

		protected IFeatureManager FeatureManager
		{
			get{return m_featureManager;}
		}

        private HmIDCollection OldElementIdCollection
        {
            get { return m_oldElementIdCollection; }
        }
 
		#endregion Private Properties 

		#region Fields (8) 

		private int m_elementId;
		private IMultipleSelectEx m_multipleSelect;
		private int[] m_selectableTypes;
		private Form m_formOwner;

		private IDomainProject m_currentProject;
		private IFeatureManager m_featureManager;
		private string m_elementIDFieldName;
		private SelectMultipleElementsCollectionFieldDefinition m_collectionDomainFieldDefinition;
		private SelectMultipleElementsCollectionTableEditorModel m_selectMultipleElementsCollectionTableEditorModel;
        private HmIDCollection m_oldElementIdCollection;
		#endregion Fields 



	}
}
