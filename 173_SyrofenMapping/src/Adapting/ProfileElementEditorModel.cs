/*
 * Editor model for the table of profile elements in the current project. It keeps its manager,
 * undo manager and numeric presentation manager in step with the project by listening to project
 * opened, changed and closed events. UpdateManager swaps these in, UnloadManager clears them, and
 * each event then raises a reset so views reload. Field definitions for label, id, notes and the
 * profile's selection-set ids are built once the constructor has finished wiring. Values are read
 * through a field delegate that by default looks up the manager's modeling element fields by name.
 * The model also reads and writes the optional ProfileReportPath flag, which exists only when the
 * data set type defines that field.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

using Syrofen.Framework;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.EditorModel;
using Syrofen.Framework.Dialogs;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Domain;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Framework.Windows.Forms.Forms;

namespace Syrofen.Mapping.Adapting
{
    /// <summary>
    /// Serves as the base of the list-view, property-grid and attribute models; because the
    /// constructor calls the virtual InitializeFieldDefinitions, the most derived override decides
    /// which definitions are built.
    /// </summary>
    [TypeConverter(typeof(ElementEditorModelTypeConverter))]
    public class ProfileElementEditorModel : SelectableDomainElementTableEditorModelBase
	{
		/// <summary>
		/// Constructor
		/// </summary>
		public ProfileElementEditorModel(FieldDelegate fielddelegate, IModelingElementManager amanager, NumericPresentationManager anpm, DomainElementEventChannel achannel, UndoManager aundomanager, IProjectEventChannel projecteventchannel, IApplicationModel applicationModel) : 
            base("ProfileUserControlProxyLabel", (int)ModelingElementType.Profile, amanager, anpm, achannel, aundomanager, (IDomainProject)((IDomainApplicationModel)applicationModel).ProjectManager.CurrentProject)
		{
            // These fields are assigned before InitializeEvents, which reaches the event channel
            // through the ProjectEventChannel property.
            m_projecteventchannel = projecteventchannel;
            m_applicationModel = applicationModel;
			// Without a caller-supplied delegate, fields are resolved by name from the manager
			// through GetDomainField.
			m_profileFieldDelegate = fielddelegate == null ? GetDomainField : fielddelegate;
			InitializeEvents();
			// InitializeFieldDefinitions does nothing until this flag is true, so definitions are
			// added only after the delegate they use has been assigned.
			Initialized = true;
            InitializeFieldDefinitions();
		}

        public bool HasProfileReportPath() 
        {
            // Checks whether the data set type defines the field, not the value on any element;
            // the other ProfileReportPath members test this before touching the field.
            return Manager.DomainDataSet.DomainDataSetType().ModelingElementType(ModelingElementType.Profile)
                .ModelingElementFieldTypeExists("ProfileReportPath", Syrofen.Domain.DomainDataSets.DomainDataSetCalculationType.NA);
        }

        public bool IsProfileReportPath()
        {
            return IsProfileReportPath(ElementId);
        }

        public bool IsProfileReportPath(int id)
        {
            if (HasProfileReportPath())
            {
                IField field =  Manager.DomainDataSet.FieldManager.ModelingElementField("ProfileReportPath",
                    ModelingElementType.Profile, Syrofen.Domain.DomainDataSets.DomainDataSetCalculationType.NA);

                // The stored value is unboxed to bool; when the field type is absent the flag
                // reads as false.
                return (bool)field.GetValue(id);
            }

            return false;
        }

        public void SetProfileReportPath(bool profileReportPath) 
        {
            if (HasProfileReportPath())
            {
                IField field = Manager.DomainDataSet.FieldManager.ModelingElementField("ProfileReportPath",
                    ModelingElementType.Profile, Syrofen.Domain.DomainDataSets.DomainDataSetCalculationType.NA);

                ((Syrofen.Support.Support.IEditField)field).SetValue(ElementId, profileReportPath);
                // The project is marked dirty only when the value was actually written.
                MakeDirty();
            }

            // The image-changed notice for the current row is raised even when no field exists, so
            // the list redraws the icon that GetIndexOfImageAt picks from this flag.
            OnItemsChanged(new ListViewItemsChangedEventArgs(ItemChangeType.ItemsModified, new ArrayList(new int[] { this.Position }), ListViewItemAttributeChangeType.ImageChanged));
        }

        public override void Dispose()
        {
            // Project event handlers are detached before base disposal, so the channel no longer
            // calls into this model.
            DisposeEvents();
            base.Dispose();
        }

        public int AddNew(string name)
        {
            // The add goes through the undo manager so that it can be undone; the method returns
            // whatever Position holds after the action, not an index computed here.
            UndoableDomainElementAddAction a = new UndoableDomainElementAddAction(m_elementTypeID, m_manager, DomainElementEventChannel, Project, name);
            a.DoAction(UndoManager);
            return this.Position;
        }

        #region Properties

        public System.Collections.IList Elements
        {
            get
            {
                // With no manager an empty collection is returned instead of null.
                return Manager != null ? Manager.Elements() : new Domain.ModelingElementCollection();
            }
        }

        public override bool AllowEdit
        {
            get
            {
                return true;
            }
        }

        public override bool AllowNew
        {
            get
            {
                return true;
            }
        }

        public override bool AllowRemove
        {
            get
            {
                return true;
            }
        }

        public ISelectionSetManager ProfileManager
        {
            get
            {
                // The cast throws if the current manager is not a selection-set manager.
                return (ISelectionSetManager)Manager;
            }
        }

        public String NextProfileName
        {
            // The label is built from the localized NewProfileElement text together with the
            // manager's existing elements.
            get { return NextElementLabel(); }       
        }

        /// <summary>
        /// Marks the current project dirty through the application model; both casts must hold or
        /// they throw.
        /// </summary>
        public void MakeDirty()
        {
            ((ProjectBase)((IProjectApplicationModel)ApplicationModel).ProjectManager.CurrentProject).MakeDirty();
        }

        public IApplicationModel ApplicationModel
        {
            get { return m_applicationModel; }
        }

        #endregion Properties

        #region Protected Methods
        protected override IHmIDDelayedCollection SortAndFilterElementIdsImpl(SortContextCollection sortContexts, FilterContextCollection filterContexts)
        {
            FilterSortLibrary library = new FilterSortLibrary();
            // When the caller gives no ids to filter, all of this model's ids are used, and this
            // writes into the caller's filter context.
            if (filterContexts.IdsToFilter == null)
                filterContexts.IdsToFilter = this.ElementIds;
            return library.SelectElementIDsWithDataView(filterContexts, sortContexts);
        }

        protected override string NextElementLabel()
        {
            return UntitledNameLibrary.NewElementLabel(TextManager.Current["NewProfileElement"], Manager);
        }  

		protected override void InitializeElementIds()
		{
			// Without a manager the id list is emptied and the position reset, instead of loading
			// ids.
			if(Manager != null)
                base.InitializeElementIds();
			else
				ResetElementIds();
		}

        protected override void InitializeFieldDefinitions()
        {
            if (Initialized)
            {
                // The order of the Add calls sets the column order; ElementID is made read-only by
                // flagging the definition added last.
                FieldDefinitions.Add(new DomainFieldDefinition(this, ProfileFieldDelegate, "Label"));
                FieldDefinitions.Add(new DomainFieldDefinition(this, ProfileFieldDelegate, "ElementID"));
                ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnly = true;

                IDomainFieldDefinition fielddefinition = new DomainFieldDefinition(this, ProfileFieldDelegate, "Notes");
                // The Notes definition gets an extra command that opens the notes dialog through
                // EditNotes.
                fielddefinition.ExtraEditCommands.Add(new CommandItem("Notes", new SimpleCommand(new CommandDelegate(EditNotes))));
                FieldDefinitions.Add(fielddefinition);

                // The profile's selection-set ids are edited through a nested
                // ProfileCollectionElementEditorModel.
                ProfileCollectionDomainFieldDefinition profilecollectionfielddefinition = new ProfileCollectionDomainFieldDefinition("ProfileCollectionElementEditorModel", typeof(ProfileCollectionElementEditorModel), this, this.NumericPresentationManager, ProfileFieldDelegate, "SelectionSetElementIDs");
                FieldDefinitions.Add(profilecollectionfielddefinition);
            }
        }
        #endregion Protected Methods

        #region Protected Methods/Properties
        protected void EditNotes()
        {
            NotesFieldEditorFormModel model = new NotesFieldEditorFormModel(m_applicationModel, this);
            NotesFieldEditorForm editorform = new NotesFieldEditorForm(model);
            FormLibrary.ShowDialog(editorform, null, true);
        }

        protected FieldDelegate ProfileFieldDelegate
        {
            get { return m_profileFieldDelegate; }
        }

        protected bool Initialized
        {
            get { return m_initialized; }
            set { m_initialized = value; }
        }
        #endregion Protected Methods/Properties

        #region Private Methods
        private IField GetDomainField(string aname)
        {
            // With no data set loaded, every field lookup yields null instead of going on to the
            // manager.
            if (Manager.DomainDataSet == null)
                return null;
            else
            {
                IField field = Manager.ModelingElementField(aname);
                return field;
            }
        }

		private void InitializeEvents()
		{
            // Handlers are attached once, in the constructor, and detached in Dispose through
            // DisposeEvents.
            ProjectEventChannel.ProjectOpened += new ProjectEventHandler(ProjectEventChannel_ProjectOpened);
			ProjectEventChannel.ProjectChanged += new ProjectEventHandler(ProjectEventChannel_ProjectChanged);
			ProjectEventChannel.ProjectClosed += new ProjectEventHandler(ProjectEventChannel_ProjectClosed);
		}

		private void DisposeEvents()
		{
			// Removing with a new delegate instance works because delegates compare equal by
			// target and method.
			ProjectEventChannel.ProjectChanged -= new ProjectEventHandler(ProjectEventChannel_ProjectChanged);
			ProjectEventChannel.ProjectClosed -= new ProjectEventHandler(ProjectEventChannel_ProjectClosed);
            ProjectEventChannel.ProjectOpened -= new ProjectEventHandler(ProjectEventChannel_ProjectOpened);
        }

		private void UpdateManager(IDomainProject project)
		{
            // The new manager is set before InitializeElementIds, so ids are loaded from this
            // project's profile manager.
            Project = project;
            this.m_manager = ((DomainProjectBase)project).DomainDataSet.ProfileManager;
            m_undomanager = project.UndoManager;
            InitializeElementIds();
			SetNumericPresentationManager(project.NumericPresentationManager);
		}

		private void UnloadManager()
		{
			// Drops every reference to the old project and resets the field map before the id list
			// is rebuilt.
			Project = null;
			m_manager = null;
            m_undomanager = null;
            ResetFieldMap();
            InitializeElementIds();
			SetNumericPresentationManager(null);
		}

        private void ResetElementIds() 
        {
            // The id list is replaced by an empty collection, and the position is reinitialized to
            // match it.
            ElementIds = new HmIDCollection();
            InitializePosition();
        }

        protected virtual void ProjectEventChannel_ProjectOpened(object aobject, ProjectEventArgs apea)
        {
            // Events for any project other than the current one are ignored.
            if (apea.Project != apea.Project.ProjectManager.CurrentProject)
                return;

            UpdateManager((IDomainProject)apea.Project);
            // A reset with null positions tells listeners that the whole list changed.
            OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsReset, null));
        }

        protected virtual void ProjectEventChannel_ProjectChanged(object aobject, ProjectEventArgs apea)
        {
            // The cast requires ChangedProjectEventArgs; when there is no old project, nothing is
            // done here.
            if (((ChangedProjectEventArgs)apea).OldProject == null)
                return;

            // Only an open new project is loaded; otherwise the model keeps its current state.
            if (apea.Project != null && apea.Project.IsOpen)
            {
                UnloadManager();
                UpdateManager((IDomainProject)apea.Project);
                OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsReset, null));
            }
        }

        protected virtual void ProjectEventChannel_ProjectClosed(object aobject, ProjectEventArgs apea)
        {
            // A null project and the current project both cause an unload; closing any other
            // project leaves the model as it is.
            if (apea.Project != null && apea.Project != apea.Project.ProjectManager.CurrentProject)
                return;

            UnloadManager();
            OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsReset, null));
        }
        #endregion Private Methods

        #region Private Members/Properties
        private IProjectEventChannel ProjectEventChannel
        {
            get { return m_projecteventchannel; }
        }
        #endregion Private Members
        
        #region Members
        private IProjectEventChannel m_projecteventchannel;
        private FieldDelegate m_profileFieldDelegate;
        private bool m_initialized;
        private IApplicationModel m_applicationModel;	
        #endregion Member
    }
}
