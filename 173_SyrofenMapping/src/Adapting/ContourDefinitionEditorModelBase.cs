/*
 * Adapts the contour definition list of the open project into an editor model. The model keeps its
 * element manager, numeric formatting, field definitions and selection in step with project open,
 * change and close events from the injected event channel. The constructor subscribes to those
 * events, and Dispose removes the same three handlers, so each instance must be disposed to detach
 * from the channel. Each project handler rebuilds state in a fixed order (element manager, numeric
 * presentation, element ids, field definitions, column definitions, position) and then raises a
 * reset notification. Row moves swap two elements in the contour manager and move the selection
 * with the moved row.
 */
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Mapping.Support;
using Syrofen.Support.Support;


namespace Syrofen.Mapping.Adapting
{

    public abstract class ContourDefinitionEditorModelBase : Framework.EditorModel.SelectableDisconnectedObjectEditorModelBase
    {
        /// <summary>
        /// Source of project lifecycle events; CurrentProject also casts this same object to
        /// IProjectManager, so it must implement both interfaces.
        /// </summary>
        private IProjectEventChannel m_projectEventChannel;
        private IFeatureManager m_featureManager;


        #region Constructors

        public ContourDefinitionEditorModelBase(string name, IObjectListManager manager,
            NumericPresentationManager numericPresentationManager, IProjectEventChannel projectEventChannel,
            IFeatureManager featureManager)
            : base(name, manager, numericPresentationManager)
        {
            m_projectEventChannel = projectEventChannel;
            m_featureManager = featureManager;

            // The handlers attach here, and DisposeEvents is the only place they are removed.
            InitializeEvents();
        }

        #endregion


        #region ElementEditorModelBase Overrides

        /// <summary>
        /// The getter returns true whatever was set; the setter still forwards to the base, but
        /// reading through this property never reflects it.
        /// </summary>
        public override bool AllowNew
        {
            get
            {
                return true;
            }
            set
            {
                base.AllowNew = value;
            }
        }


        /// <summary>
        /// Same pattern as AllowNew: reads always return true.
        /// </summary>
        public override bool AllowEdit
        {
            get
            {
                return true;
            }
            set
            {
                base.AllowEdit = value;
            }
        }


        /// <summary>
        /// Same pattern as AllowNew: reads always return true.
        /// </summary>
        public override bool AllowRemove
        {
            get
            {
                return true;
            }
            set
            {
                base.AllowRemove = value;
            }
        }

        #endregion


        #region IDisposable Implementation

        public override void Dispose()
        {
            // Handlers detach before base disposal, so a later project event cannot reach a
            // disposed model.
            DisposeEvents();
            base.Dispose();
        }

        #endregion


        /// <summary>
        /// Moves the selected row one place toward the top and returns false when there is no
        /// contour manager or Position is 0 or -1. Example: Position 3 swaps elements 3 and 2,
        /// reports indexes 2 and 3 in a reset notification, then selects 2 so the selection follows
        /// the row.
        /// </summary>
        public bool ShiftElementUp()
        {
            if (ContourDefinitionManager == null || this.Position < 1)
            {
                return false;
            }

            ContourDefinitionManager.SwapElements(this.Position, this.Position - 1);

            System.Collections.IList applicable = new System.Collections.ArrayList(2);
            applicable.Add(this.Position - 1);
            applicable.Add(this.Position);
            // Position is saved before the notification, so the new selection is computed from it
            // even if Position changes during OnItemsChanged.
            int selectedIndex = this.Position;

            OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsReset, applicable));
            this.Position = selectedIndex - 1;
            return true;
        }

        /// <summary>
        /// Mirror of ShiftElementUp toward the bottom, refusing when the last row is selected.
        /// Example: Count 5 and Position 4 returns false; Position 1 swaps 1 and 2 and selects 2.
        /// With Count 0 and Position -1 the guard also trips, since -1 equals Count - 1.
        /// </summary>
        public bool ShiftElementDown()
        {
            if (ContourDefinitionManager == null || this.Position == (this.Count - 1))
            {
                return false;
            }

            ContourDefinitionManager.SwapElements(this.Position, this.Position + 1);

            System.Collections.IList applicable = new System.Collections.ArrayList(2);
            applicable.Add(this.Position);
            applicable.Add(this.Position + 1);
            int selectedIndex = this.Position;

            OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsReset, applicable));
            this.Position = selectedIndex + 1;
            return true;
        }


        #region Protected Properties

        protected IProject CurrentProject
        {
            get
            {
                // The cast throws InvalidCastException if the channel object does not also
                // implement IProjectManager.
                return ((IProjectManager)this.ProjectEventChannel).CurrentProject;
            }
        }

        protected IFeatureManager FeatureManager
        {
            get
            {
                return m_featureManager;
            }
        }

        #endregion


        #region ElementEditorModelBase Overridables

        /// <summary>
        /// With a manager, adds two field definitions taken from positions 0 and 9 of the manager's
        /// supported field list, each named after its field. Derived models look fields up by name,
        /// so those names must match their lookups. Without a manager the list is cleared.
        /// </summary>
        protected override void InitializeFieldDefinitions()
        {
            if (this.ElementManager != null)
            {
                IField field = null;

                field = this.ElementManager.SupportedFields()[0];
                FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, field, field.Name));

                field = this.ElementManager.SupportedFields()[9];
                FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, field, field.Name));
            }
            else
            {
                FieldDefinitions.Clear();
            }
        }

        #endregion


        #region Initialization

        private IProjectEventChannel ProjectEventChannel
        {
            get
            {
                return m_projectEventChannel;
            }
        }

        #endregion


        #region Helpers

        private ContourDefinitionManager ContourDefinitionManager
        {
            get
            {
                // Null when there is no element manager or it is of another type, which makes both
                // shift methods return false.
                return ElementManager as ContourDefinitionManager;
            }
        }


        private void InitializeEvents()
        {
            ProjectEventChannel.ProjectOpened += ProjectEventChannel_ProjectOpened;
            ProjectEventChannel.ProjectChanged += ProjectEventChannel_ProjectChanged;
            ProjectEventChannel.ProjectClosed += ProjectEventChannel_ProjectClosed;
        }

        private void DisposeEvents()
        {
            ProjectEventChannel.ProjectOpened -= ProjectEventChannel_ProjectOpened;
            ProjectEventChannel.ProjectChanged -= ProjectEventChannel_ProjectChanged;
            ProjectEventChannel.ProjectClosed -= ProjectEventChannel_ProjectClosed;
        }

        private void ProjectEventChannel_ProjectOpened(object aobject, ProjectEventArgs apea)
        {
            // The opened project must implement IMappingProject. Its contour manager becomes the
            // element manager before anything that reads elements runs.
            m_ielementmanager = ((Support.IMappingProject)apea.Project).ContourDefinitionManager;
            base.SetNumericPresentationManager(apea.Project.NumericPresentationManager);
            ((ContourDefinitionManager)m_ielementmanager).InitializeContourFields();

            // InitializeContourFields is called only in this handler, before field definitions are
            // built from the manager's supported fields.
            InitializeElementIds();
            this.InitializeFieldDefinitions();
            InitializeColumnDefinitions();
            // Selects the first row when elements exist, otherwise -1 for no selection.
            SetPosition(this.Count > 0 ? 0 : -1, false, true);

            // ItemsReset with an empty change list tells listeners to reload everything rather
            // than specific rows.
            OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsReset, new System.Collections.ArrayList()));
        }

        private void ProjectEventChannel_ProjectChanged(object aobject, ProjectEventArgs apea)
        {
            // A null or not-open project is handled like a close: manager, formatting and fields
            // are cleared and nothing is selected.
            if (apea.Project != null && apea.Project.IsOpen)
            {
                // Make sure these are set to null in case the calls to GetNumericPresentationManager use them.
                // If they are using the old ones, the formatting may not be correct since the project has changed.
                m_ielementmanager = null;
                SetNumericPresentationManager(null);
                this.FieldDefinitions.Clear();
                // Columns are rebuilt right after the fields are cleared, so columns built on the
                // old project's fields are dropped before the new ones are made.
                InitializeColumnDefinitions();

                m_ielementmanager = ((Support.IMappingProject)apea.Project).ContourDefinitionManager;
                SetNumericPresentationManager(apea.Project.NumericPresentationManager);

                InitializeElementIds();
                this.InitializeFieldDefinitions();
                InitializeColumnDefinitions();
                SetPosition(this.Count > 0 ? 0 : -1, false, true);
            }
            else
            {
                m_ielementmanager = null;
                SetNumericPresentationManager(null);
                this.FieldDefinitions.Clear();
                InitializeColumnDefinitions();
                SetPosition(-1, false, true);
            }

            OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsReset, new System.Collections.ArrayList()));
        }

        /// <summary>
        /// Runs the same rebuild sequence as open, but with no element manager or numeric
        /// presentation, and leaves no row selected.
        /// </summary>
        private void ProjectEventChannel_ProjectClosed(object aobject, ProjectEventArgs apea)
        {
            m_ielementmanager = null;
            SetNumericPresentationManager(null);

            InitializeElementIds();
            this.InitializeFieldDefinitions();
            InitializeColumnDefinitions();
            SetPosition(-1, false, true);

            OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsReset, new System.Collections.ArrayList()));
        }

        #endregion
    }
}
