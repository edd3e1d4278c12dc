/*
 * Table editor model for the selection sets of the current project, with an editable label and
 * notes, a read-only id and a nested collection of element ids for each set. It subscribes to the
 * project event channel when it is built and unsubscribes in Dispose. On project open, change and
 * close it binds to or unbinds from that project's selection set manager, undo manager and numeric
 * presentation manager, then tells the views that every row was reset. With no bound manager, the
 * element ids are an empty collection and field lookups give null.
 */
using System;
using System.Collections;
using System.ComponentModel;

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
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Library;

namespace Syrofen.Mapping.Adapting
{
    /// <summary>
    /// Base editor model for selection sets. It tracks the current project through project events
    /// and rebinds itself to that project's selection set manager on open, change and close.
    /// </summary>
    [TypeConverter(typeof(ElementEditorModelTypeConverter))]
    public class SelectionSetElementEditorModel : SelectableDomainElementTableEditorModelBase
    {
        public SelectionSetElementEditorModel(FieldDelegate fielddelegate, IModelingElementManager amanager, NumericPresentationManager anpm, DomainElementEventChannel achannel, UndoManager aundomanager, IProjectEventChannel projecteventchannel, IApplicationModel applicationModel) :
            base("SelectionSetUserControlProxyLabel", (int)ModelingElementType.SelectionSet, amanager, anpm, achannel, aundomanager, (IDomainProject)((IProjectApplicationModel)applicationModel).ProjectManager.CurrentProject)
        {
            // These must be set before the calls below: InitializeEvents uses the event channel,
            // and InitializeFieldDefinitions reads the field delegate.
            m_projecteventchannel = projecteventchannel;
            m_applicationModel = applicationModel;
            // When no delegate is given, fields are taken from whichever manager is bound at the
            // time, through GetDomainField.
            m_selectionSetFieldDelegate = fielddelegate == null ? GetDomainField : fielddelegate;
            // The callers may hand in no manager: the current project's one is taken then.
            if (m_manager == null && Project != null)
                UpdateManager(Project);
            InitializeEvents();
            // Initialized is set only here, so any earlier InitializeFieldDefinitions call adds
            // nothing and the definitions are added once, by the next line.
            Initialized = true;
            InitializeFieldDefinitions();
        }

        public override void Dispose()
        {
            // Unsubscribing first keeps project events from reaching a disposed model.
            DisposeEvents();
            base.Dispose();
        }

        /// <summary>
        /// Adds a selection set with the given label through an undoable action.
        /// </summary>
        public int AddNew(string name)
        {
            // The add runs as an undoable action on the model's undo manager. The returned value
            // is the model's Position after the action.
            UndoableDomainElementAddAction a = new UndoableDomainElementAddAction(m_elementTypeID, m_manager, DomainElementEventChannel, Project, name);
            a.DoAction(UndoManager);
            return this.Position;
        }

        /// <summary>
        /// This hides the base FieldDefinitionNamed so that callers get binding field definitions.
        /// </summary>
        public new IBindingFieldDefinition FieldDefinitionNamed(string aname)
        {
            return BindingFieldDefinitionNamed(aname);
        }

        /// <summary>
        /// Marks the current project as changed. The cast requires the current project to derive
        /// from ProjectBase.
        /// </summary>
        public void MakeDirty()
        {
            ((ProjectBase)((IProjectApplicationModel)ApplicationModel).ProjectManager.CurrentProject).MakeDirty();
        }

        /// <summary>
        /// Tells the views that every row may have changed.
        /// </summary>
        public void FullRefresh()
        {
            OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsReset, null));
        }

        #region Properties

        public IList Elements
        {
            // Without a bound manager, an empty collection is returned instead of null.
            get { return Manager != null ? Manager.Elements() : new ModelingElementCollection(); }
        }

        public override bool AllowEdit
        {
            get { return true; }
        }

        public override bool AllowNew
        {
            get { return true; }
        }

        public override bool AllowRemove
        {
            get { return true; }
        }

        public ISelectionSetManager SelectionSetManager
        {
            get { return (ISelectionSetManager)Manager; }
        }

        public string NextSelectionSetName
        {
            get { return NextElementLabel(); }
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
            // When the filter context names no ids, every element id of this model is filtered and
            // sorted.
            if (filterContexts.IdsToFilter == null)
                filterContexts.IdsToFilter = this.ElementIds;
            return library.SelectElementIDsWithDataView(filterContexts, sortContexts);
        }

        protected override string NextElementLabel()
        {
            // New labels are built from the localized "NewSelectionSetElement" text together with
            // the bound manager.
            return UntitledNameLibrary.NewElementLabel(TextManager.Current["NewSelectionSetElement"], Manager);
        }

        protected override void InitializeElementIds()
        {
            // With no manager there is nothing to read ids from, so the ids become an empty
            // collection and the position is reset.
            if (Manager != null)
                base.InitializeElementIds();
            else
                ResetElementIds();
        }

        protected override void InitializeFieldDefinitions()
        {
            if (Initialized)
            {
                FieldDefinitions.Add(new DomainFieldDefinition(this, SelectionSetFieldDelegate, "Label"));
                // The id column is the only one made read-only.
                FieldDefinitions.Add(new DomainFieldDefinition(this, SelectionSetFieldDelegate, "ElementID"));
                ((FieldDefinitionBase)FieldDefinitions[FieldDefinitions.Count - 1]).ReadOnly = true;

                IDomainFieldDefinition fielddefinition = new DomainFieldDefinition(this, SelectionSetFieldDelegate, "Notes");
                // The notes field gets an extra edit command that opens the notes editor.
                fielddefinition.ExtraEditCommands.Add(new CommandItem("Notes", new SimpleCommand(new CommandDelegate(EditNotes))));
                FieldDefinitions.Add(fielddefinition);

                // Each set's element ids are edited in a nested table whose editor model is given
                // by type, SelectionSetElementCollectionEditorModel, to be built by the field
                // definition.
                SelectionSetHmIDCollectionDomainFieldDefinition selectionsetfielddefinition = new SelectionSetHmIDCollectionDomainFieldDefinition("SelectionSetElementCollectionEditorModel", typeof(SelectionSetElementCollectionEditorModel), this, this.NumericPresentationManager, SelectionSetFieldDelegate, "SelectionSetElementIDs");
                FieldDefinitions.Add(selectionsetfielddefinition);
            }
        }

        protected void EditNotes()
        {
            NotesFieldEditorFormModel model = new NotesFieldEditorFormModel(m_applicationModel, this);
            NotesFieldEditorForm editorform = new NotesFieldEditorForm(model);
            // The notes editor is shown as a modal dialog.
            FormLibrary.ShowDialog(editorform, null, true);
        }

        protected FieldDelegate SelectionSetFieldDelegate
        {
            get { return m_selectionSetFieldDelegate; }
        }

        protected bool Initialized
        {
            get { return m_initialized; }
            set { m_initialized = value; }
        }

        #endregion Protected Methods

        #region Private Methods

        private IField GetDomainField(string aname)
        {
            // While unbound, or when the manager has no data set, field lookups return null.
            if (Manager == null || Manager.DomainDataSet == null)
                return null;
            return Manager.ModelingElementField(aname);
        }

        private void InitializeEvents()
        {
            // Each handler is removed in DisposeEvents with a new delegate over the same method
            // and target, which delegate equality matches.
            ProjectEventChannel.ProjectOpened += new ProjectEventHandler(ProjectEventChannel_ProjectOpened);
            ProjectEventChannel.ProjectChanged += new ProjectEventHandler(ProjectEventChannel_ProjectChanged);
            ProjectEventChannel.ProjectClosed += new ProjectEventHandler(ProjectEventChannel_ProjectClosed);
        }

        private void DisposeEvents()
        {
            ProjectEventChannel.ProjectOpened -= new ProjectEventHandler(ProjectEventChannel_ProjectOpened);
            ProjectEventChannel.ProjectChanged -= new ProjectEventHandler(ProjectEventChannel_ProjectChanged);
            ProjectEventChannel.ProjectClosed -= new ProjectEventHandler(ProjectEventChannel_ProjectClosed);
        }

        private void UpdateManager(IDomainProject project)
        {
            // The project and manager must be set before InitializeElementIds, which reads Manager
            // to load the ids.
            Project = project;
            m_manager = project.SelectionSetManager;
            m_undomanager = project.UndoManager;
            InitializeElementIds();
            SetNumericPresentationManager(project.NumericPresentationManager);
        }

        private void UnloadManager()
        {
            Project = null;
            m_manager = null;
            m_undomanager = null;
            // The field map is reset along with the managers, and the ids then fall back to an
            // empty collection because Manager is null.
            ResetFieldMap();
            InitializeElementIds();
            SetNumericPresentationManager(null);
        }

        private void ResetElementIds()
        {
            // An empty collection replaces the ids, and the position is reinitialized to match.
            ElementIds = new HmIDCollection();
            InitializePosition();
        }

        protected virtual void ProjectEventChannel_ProjectOpened(object aobject, ProjectEventArgs apea)
        {
            // Only the project that is current after opening rebinds the model; other projects
            // that open are ignored.
            if (apea.Project != apea.Project.ProjectManager.CurrentProject)
                return;

            UpdateManager((IDomainProject)apea.Project);
            OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsReset, null));
        }

        protected virtual void ProjectEventChannel_ProjectChanged(object aobject, ProjectEventArgs apea)
        {
            // A change with no old project is ignored here.
            if (((ChangedProjectEventArgs)apea).OldProject == null)
                return;

            // The model is rebound only when the new project is open; otherwise it stays bound to
            // the previous manager.
            if (apea.Project != null && apea.Project.IsOpen)
            {
                UnloadManager();
                UpdateManager((IDomainProject)apea.Project);
                OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsReset, null));
            }
        }

        protected virtual void ProjectEventChannel_ProjectClosed(object aobject, ProjectEventArgs apea)
        {
            // Closing a project that is not current is ignored. A null project still unbinds the
            // model.
            if (apea.Project != null && apea.Project != apea.Project.ProjectManager.CurrentProject)
                return;

            UnloadManager();
            OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsReset, null));
        }

        private IProjectEventChannel ProjectEventChannel
        {
            get { return m_projecteventchannel; }
        }

        #endregion Private Methods

        #region Members
        private IProjectEventChannel m_projecteventchannel;
        private FieldDelegate m_selectionSetFieldDelegate;
        private bool m_initialized;
        private IApplicationModel m_applicationModel;
        #endregion Members
    }
}
