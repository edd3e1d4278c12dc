/*
 * Extends the notification table so that it follows a project event channel. It subscribes in the
 * constructor and unsubscribes in Dispose. On each notification change the handler picks the
 * project's notification manager through an overridable hook, and UpdateManager swaps it in. When
 * a reset is requested, UpdateManager rebuilds fields, columns, sort, filter, selection and
 * element ids, then raises a reset event. The handler then adjusts sort and filter and rebuilds
 * the element ids. The domain data set is tracked so that a change of project data set forces a
 * full rebuild.
 */
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Support.Library;
using System.Collections;

namespace Syrofen.Framework.EditorModel
{
    /// <summary>
    /// An editor model for user notifications that follows the notification changes of the project.
    /// </summary>
    public class UserNotificationTableEditorModel : UserNotificationEditorModel
    {
        /// <summary>
        /// May be null, in which case the model never subscribes and Count reads the manager
        /// directly.
        /// </summary>
        private IProjectEventChannel m_channelProject;

        #region Constructors

        public UserNotificationTableEditorModel(string astringName, IDisconnectedElementManager amanager,
                                                NumericPresentationManager anpm, IProjectEventChannel achannelProject,
                                                IDomainDataSet adatasetDomain, bool isTimeBased) : 
            this(astringName, amanager, anpm, null, achannelProject, adatasetDomain, isTimeBased) {}

        public UserNotificationTableEditorModel(string astringName, IDisconnectedElementManager amanager,
                                                NumericPresentationManager anpm, object aoMapping,
                                                IProjectEventChannel achannelProject, IDomainDataSet adatasetDomain, 
                                                bool isTimeBased) :
            base(astringName, amanager, anpm, aoMapping, adatasetDomain, isTimeBased)
        {
            m_channelProject = achannelProject;
            
            // The handler stays attached for the life of the model; Dispose detaches it.
            if (ProjectEventChannel != null)
            {
                ProjectEventChannel.UserNotificationsChanged += ProjectEventChannel_UserNotificationsChanged;
            }
        }
        #endregion

        #region Overrides of UserNotificationEditorModel

        /// <summary>
        /// Unsubscribes from the project event channel and disposes the model.
        /// </summary>
        public override void Dispose()
        {
            // Detaching before the base disposal keeps channel events from reaching a model that
            // is being torn down.
            if (ProjectEventChannel != null)
            {
                ProjectEventChannel.UserNotificationsChanged -=
                    ProjectEventChannel_UserNotificationsChanged;
            }
            base.Dispose();
        }

        #endregion

        #region Class public methods
        /// <summary>
        /// Events for a project that is not its manager's current project are ignored, while events
        /// with no project pass through. The new manager is always stored. With aboolReset, a
        /// non-null manager triggers a full rebuild and a reset event, and a null manager empties
        /// the rows and drops the data set.
        /// </summary>
        public virtual void UpdateManager(IUserNotificationManager amanager, ProjectEventArgs apea, bool aboolReset)
        {
            if (apea.Project != null && apea.Project != apea.Project.ProjectManager.CurrentProject)
            {
                return;
            }
            m_ielementmanager = amanager;
            if (aboolReset)
            {
                if (ElementManager != null)
                {
                    if (apea.Project is IDomainProject)
                    {
                        DomainDataSet = ((IDomainProject) apea.Project).DomainDataSet;                        
                    }
                    ((UserNotificationManager) ElementManager).Reinitialize(apea.Project);
                    ResetFieldIDToFieldMap();
                    // Fields are rebuilt before columns because the columns are created with
                    // FieldDefinitionNamed lookups.
                    FieldDefinitions.Clear();
                    ColumnDefinitions.Clear();
                    InitializeFieldDefinitions();
                    InitializeColumnDefinitions();
                    // Sort, filter and selection from the previous manager are cleared before the
                    // element ids are recomputed.
                    SortContext = null;
                    FilterContext = null;
                    SelectedIds = null;
                    InitializeElementIds();
                    OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsReset, new ArrayList()));
                }
                else
                {
                    // With no manager, an empty id collection keeps the views from showing stale
                    // rows after the reset event.
                    ElementIds = new Syrofen.Support.Support.HmIDCollection();
                    OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsReset, new ArrayList()));
                    DomainDataSet = null;
                }
            }
        }
        #endregion

        #region Class Properties

        /// <summary>
        /// Without a channel, the row count comes straight from the manager. With a channel, the
        /// base count applies, which reports zero when there is no manager.
        /// </summary>
        public override int Count
        {
            get
            {
                if (ProjectEventChannel == null)
                {
                    return ElementManager.Count;
                }
                return base.Count;                
            }
        }
        #endregion


        #region Overridable Class Methods

        /// <summary>
        /// Overridable hook for choosing which manager of the project feeds this model.
        /// </summary>
        protected virtual IUserNotificationManager GetUserNotificationManager(IProject project)
        {
            return project.UserNotificationManager;
        }
        #endregion

        #region Class Event Handlers
        /// <summary>
        /// Handles a change in three ways. A domain project seen for the first time gets a full
        /// reset and its data set is adopted. A project whose data set and manager both differ from
        /// the current ones is handled the same way. Any other change is traced, reset, and then
        /// has its sort and filter cleared when the event lists no item indices, or when the
        /// manager is empty while Count is still positive.
        /// </summary>
        private void ProjectEventChannel_UserNotificationsChanged(object aobject, ProjectEventArgs apea,
                                                                  ItemsChangedEventArgs aicea)
        {
            IUserNotificationManager userNotificationManager = GetUserNotificationManager(apea.Project);

            // The first two branches return early, so the sort and filter checks below only run
            // for changes within the same data set.
            if (DomainDataSet == null && apea.Project is IDomainProject)
            {
                UpdateManager(userNotificationManager, apea, true);
                DomainDataSet = ((IDomainProject)apea.Project).DomainDataSet;
                InitializeElementIds();
                return;
            }
            if (apea.Project is IDomainProject && ((IDomainProject)apea.Project).DomainDataSet != DomainDataSet
                && userNotificationManager != ElementManager)
            {
                UpdateManager(userNotificationManager, apea, true);
                DomainDataSet = ((IDomainProject)apea.Project).DomainDataSet;
                InitializeElementIds();
                return;
            }

            TraceLibrary.WriteLine(HmTraceLevel.Debug2, this, "ProjectEventChannel_UserNotificationsChanged",
                               aicea.ItemChangeType.ToString());

            UpdateManager(userNotificationManager, apea, true);

            // An event without item indices carries no positions to patch, so sort and filter are
            // dropped and reapplied.
            if (aicea.ItemIndices.Count == 0)
            {
                SortContext = null;
                FilterContext = null;
                ApplySortFilter();
            }

            // Clears sort and filter when the manager holds no notifications but the model still
            // counts rows.
            if (ElementManager != null && ((UserNotificationManager)ElementManager).Elements().Count == 0 && Count > 0)
            {
                SortContext = null;
                FilterContext = null;
                ApplySortFilter();
            }

            // Recomputed after the sort and filter changes, so the ids reflect the current state.
            InitializeElementIds();
        }

        private IProjectEventChannel ProjectEventChannel
        {
            get { return m_channelProject; }
        } 
        #endregion
 
    }

}
