/*
 * Presents the breaklines of the current project as a single-column list of editable labels with
 * no checkboxes, and keeps that list in step with the project lifecycle. The constructor
 * subscribes to the project event channel. The open, change and close handlers then rebuild the
 * element manager, element ids, numeric presentation, field definitions and column definitions in
 * that order, reset the position and raise an items-reset notification. Label edits, additions and
 * removals mark the project dirty before they take effect.
 */
using System.Collections;

using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.EditorModel;
using Syrofen.Framework.Manager;
using Syrofen.StormSewerProduct.Application;
using Syrofen.StormSewerProduct.Support.EditorModel.Domain.Polylines;
using Syrofen.Support.Support;

namespace Syrofen.StormSewerProduct.EditorModel.Components
{
    /// <summary>
    /// Passes "BreaklinePolyline3DElement" to the base constructor as the element type this model
    /// lists.
    /// </summary>
    public class BreaklineDockingListViewEditorModel : SelectableDisconnectedObjectEditorModelBase, IListViewEditorModel
    {
        #region fields

        /// <summary>
        /// Serves as the source of the project lifecycle events and, cast to IProjectManager, as
        /// the route to the current project.
        /// </summary>
        private IProjectEventChannel m_projectEventChannel;

        #endregion fields

        #region constructors

        public BreaklineDockingListViewEditorModel(IObjectListManager manager, NumericPresentationManager npm, IProjectEventChannel projectEventChannel)
            : base("BreaklinePolyline3DElement", manager, npm)
        {
            m_projectEventChannel = projectEventChannel;
            // Subscribing dereferences the channel, so construction throws on a null channel even
            // though CurrentProject tolerates one.
            InitializeEvents();
        }

        #endregion constructors

        #region methods

        public override string GetRowLabelAt(int aindex)
        {
            // Returns an empty label when there is no project, the project is closed, or no field
            // definitions exist yet, for example before ProjectOpened has run.
            if (CurrentProject == null)
            {
                return string.Empty;
            }

            if (CurrentProject != null && CurrentProject.IsOpen == false)
            {
                return string.Empty;
            }

            if (FieldDefinitions.Count == 0)
            {
                return string.Empty;
            }

            // Looks up the Label field by name, casts it to a positioning definition and casts the
            // value at the given row to string.
            IPositioningFieldDefinition l_ipfd = (IPositioningFieldDefinition)FieldDefinitionNamed("Label");
            return (string)l_ipfd.GetValueAt(aindex);
        }

        /// <summary>
        /// Check state simply mirrors SupportsCheckBoxes, so it is always false; the setter below
        /// ignores its arguments the same way.
        /// </summary>
        public bool GetCheckedAt(int aposition)
        {
            return SupportsCheckBoxes;
        }

        public bool SetCheckedAt(int aposition, bool aboolchecked)
        {
            return SupportsCheckBoxes;
        }

        /// <summary>
        /// Every row uses image index 0.
        /// </summary>
        public int GetIndexOfImageAt(int aposition)
        {
            return 0;
        }

        /// <summary>
        /// Writes the label, marks the project dirty, notifies listeners about that one row, then
        /// commits, and always reports success; it needs an open project for the dirty cast.
        /// </summary>
        public bool SetRowLabelAt(int aposition, string alabel)
        {
            IPositioningFieldDefinition l_ipfd = (IPositioningFieldDefinition)FieldDefinitionNamed("Label");
            l_ipfd.SetValueAt(aposition, alabel);
            ((ProjectBase)CurrentProject).MakeDirty();

            // Only the edited position goes into the change list, so listeners refresh that single
            // row.
            IList l_ilist = new ArrayList(1);
            l_ilist.Add(aposition);

            OnItemsChanged(new ListViewItemsChangedEventArgs(ItemChangeType.ItemsModified, l_ilist, ListViewItemAttributeChangeType.LabelChanged));
            Commit();
            return true;
        }

        /// <summary>
        /// Marks the project dirty before the base class creates the element.
        /// </summary>
        public override int AddNew()
        {
            ((ProjectBase)CurrentProject).MakeDirty();
            return base.AddNew();
        }

        /// <summary>
        /// Builds the index list 0 to Count-1, e.g. three breaklines give [0,1,2], and raises a
        /// reset so every row redraws its icon.
        /// </summary>
        public void RefreshImageIcons()
        {
            ArrayList l_arlist = new ArrayList(ElementManager.Count);
            for (int i = 0; i < ElementManager.Count; i++)
            {
                l_arlist.Add(i);
            }
            OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsReset, l_arlist));
        }

        #endregion methods

        #region properties

        /// <summary>
        /// Maps Position to an element id through ElementIdAt, then indexes the manager's
        /// Elements() with it. It returns null when there is no manager or the id falls outside
        /// 0..Count-1, as when nothing is selected.
        /// </summary>
        public BreaklinePolyline3DElement CurrentElement
        {
            get
            {
                int l_iindex = ElementIdAt(this.Position);

                if (ElementManager != null && l_iindex > -1 && l_iindex < this.Count)
                {
                    return (BreaklinePolyline3DElement)((IObjectListManager)ElementManager).Elements()[l_iindex];
                }

                return null;
            }
        }

        /// <summary>
        /// Resolves the breaklines manager from the current project on every read and returns null
        /// without a project; the setter only writes the base storage.
        /// </summary>
        protected override IDisconnectedElementManager ElementManager
        {
            get
            {
                if (CurrentProject == null)
                {
                    return null;
                }

                return ((StormSewerProductProject)CurrentProject).BreaklinesManager;
            }
            set
            {
                base.ElementManager = value;
            }
        }

        /// <summary>
        /// Editing is always allowed; the setter discards its value, as does the AllowRemove setter
        /// below.
        /// </summary>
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

        /// <summary>
        /// Casts the manager to BreaklinesManager; a null manager, such as when no project is open,
        /// passes through as null.
        /// </summary>
        public BreaklinesManager BreaklineMngr
        {
            get
            {
                return (BreaklinesManager)ElementManager;
            }
        }

        public bool SupportsRowLabelEditing
        {
            get
            {
                return true;
            }
        }

        public bool SupportsCheckBoxes
        {
            get
            {
                return false;
            }
        }

        private IProjectEventChannel ProjectEventChannel
        {
            get
            {
                return m_projectEventChannel;
            }
        }

        /// <summary>
        /// Returns null without a channel; otherwise the channel must also implement
        /// IProjectManager for the cast to succeed.
        /// </summary>
        protected IProject CurrentProject
        {
            get
            {
                if (ProjectEventChannel == null)
                {
                    return null;
                }
                return ((IProjectManager)ProjectEventChannel).CurrentProject;
            }
        }

        #endregion properties

        #region Overrides

        /// <summary>
        /// Only the first supported field becomes a definition, under its own name; with no manager
        /// the list stays empty, which leaves the columns empty and makes GetRowLabelAt return an
        /// empty string.
        /// </summary>
        protected override void InitializeFieldDefinitions()
        {
            FieldDefinitions.Clear();

            if (ElementManager != null)
            {
                IField l_iField = ElementManager.SupportedFields()[0];
                FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, l_iField, l_iField.Name));
                return;
            }
        }

        /// <summary>
        /// Initializes the ColumnDefinitions collection; Sets the name and individual ratios of the columns that will be
        /// displayed in the control,
        /// </summary>
        protected override void InitializeColumnDefinitions()
        {
            ColumnDefinitions.Clear();

            // The Label column, width ratio 30, is added only when field definitions exist,
            // because it is looked up by name.
            if (FieldDefinitions.Count > 0)
            {
                ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("Label"), 30));
                return;
            }
        }

        /// <summary>
        /// An empty manager yields NO_POSITION, a non-empty one starts at row 0, and a missing
        /// manager yields -1.
        /// </summary>
        protected override int DefaultPosition(IDisconnectedElementManager amanager)
        {
            if (amanager != null)
            {
                if (amanager.Count == 0)
                {
                    return NO_POSITION;
                }

                return 0;
            }

            return -1;
        }

        /// <summary>
        /// Marks the project dirty before the base class removes the element.
        /// </summary>
        protected override void RemoveElementIndex(int aiIndex)
        {
            ((ProjectBase)CurrentProject).MakeDirty();
            base.RemoveElementIndex(aiIndex);
        }

        #endregion

        #region Event Handling

        private void InitializeEvents()
        {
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

        /// <summary>
        /// Writes the backing field directly and casts the project to StormSewerProductProject.
        /// </summary>
        protected void InitializeElementManager(IProject project)
		{
            m_ielementmanager = ((StormSewerProductProject)project).BreaklinesManager;
		}

        /// <summary>
        /// Order matters: ids come from the manager, field definitions need the numeric
        /// presentation, and columns need the Label field. The position becomes 0 when there are
        /// rows and -1 otherwise.
        /// </summary>
        private void ProjectEventChannel_ProjectOpened(object aobject, ProjectEventArgs apea)
        {
            InitializeElementManager(apea.Project);

            InitializeElementIds();
            SetNumericPresentationManager(apea.Project.NumericPresentationManager);

            InitializeFieldDefinitions();
            InitializeColumnDefinitions();
            SetPosition(this.Count > 0 ? 0 : -1, false, true);
            OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsReset, new ArrayList()));
        }

        private void ProjectEventChannel_ProjectChanged(object aobject, ProjectEventArgs apea)
        {
            // For an open project the state is first torn down and then rebuilt as on open;
            // otherwise everything is cleared and the position becomes -1. Both paths end with a
            // reset.
            if (apea.Project != null && apea.Project.IsOpen)
            {
                m_ielementmanager = null;

                // Clearing the fields before InitializeColumnDefinitions empties the columns
                // before they are rebuilt.
                SetNumericPresentationManager(null);
                FieldDefinitions.Clear();
                InitializeColumnDefinitions();

                InitializeElementManager(apea.Project);

                InitializeElementIds();
                SetNumericPresentationManager(apea.Project.NumericPresentationManager);

                InitializeFieldDefinitions();
                InitializeColumnDefinitions();
                SetPosition(this.Count > 0 ? 0 : -1, false, true);
            }
            else
            {
                m_ielementmanager = null;

                InitializeElementIds();
                SetNumericPresentationManager(null);
                FieldDefinitions.Clear();
                InitializeColumnDefinitions();
                SetPosition(-1, false, true);
            }

            OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsReset, new ArrayList()));
        }

        /// <summary>
        /// Drops the manager and resets ids, presentation, definitions and position to -1, then
        /// tells listeners to reload.
        /// </summary>
        private void ProjectEventChannel_ProjectClosed(object aobject, ProjectEventArgs apea)
        {
            m_ielementmanager = null;

            InitializeElementIds();
            SetNumericPresentationManager(null);
            InitializeFieldDefinitions();
            InitializeColumnDefinitions();
            SetPosition(-1, false, true);
            OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsReset, new ArrayList()));
        }

        #endregion Event Handling
    }
}
