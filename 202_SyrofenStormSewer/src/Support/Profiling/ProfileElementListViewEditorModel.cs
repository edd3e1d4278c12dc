/*
 * Keeps a list of profile elements in step with whichever project is current, using the project
 * event channel. The constructor stores the channel, subscribes to its open, changed and closed
 * events, and builds a single Label column. When a project opens or replaces the current one,
 * UpdateManager binds the profile manager, undo manager, element ids and numeric presentation to
 * that project and raises ItemsReset so the view reloads. On close, UnloadManager clears the same
 * state. Per-profile settings are found or created in the lead project file's settings storage,
 * and Dispose must run so the handlers are detached.
 */
#region Using Directives

using System;
using System.Collections;
using System.Data;

using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Framework;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.EditorModel;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Steema.Tools.Profiling;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.StormSewer.Application;

#endregion

namespace Syrofen.StormSewer.Support.Profiling
{
    public class ProfileElementListViewEditorModel : ProfileElementEditorModel, IListViewEditorModel
    {
        /// <summary>
        /// Kept so DisposeEvents can detach from the same channel instance that InitializeEvents
        /// subscribed to.
        /// </summary>
        private IProjectEventChannel projecteventchannel = null;
        private ProjectStatus projectstatus;
        /// <summary>
        /// Handed to the list view through ColumnDefinitions; InitializeColumnDefinitions refills
        /// it with one Label column.
        /// </summary>
        private IList m_listColumnDefinitions = new ArrayList( 1 );

        /// <summary>
        /// The base receives null for the application model; the project, manager and undo manager
        /// given here are replaced whenever UpdateManager or UnloadManager runs.
        /// </summary>
        public ProfileElementListViewEditorModel( string name, int elementTypeID, IModelingElementManager manager, IDomainProject domainProject, NumericPresentationManager npm, SupportElementEventChannel channel, UndoManager undomanager, IProjectEventChannel projecteventchannel, ProfileElementEditorFormModel formModel )
            : base( name, elementTypeID, manager, npm, channel, undomanager, null, domainProject, formModel )
        {
            this.projecteventchannel = projecteventchannel;
            // The channel must be assigned before this call, because InitializeEvents reads it
            // through the ProjectEventChannel property and would fail on null.
            InitializeEvents();
            // Looks up the Label field definition, so it runs after the base constructor has set
            // up the field definitions.
            InitializeColumnDefinitions();
        }

        /// <summary>
        /// Refreshes only the row at the current Position, through the overload below.
        /// </summary>
        public void RefreshPosition()
        {
            RefreshPosition( Position );
        }

        /// <summary>
        /// Raises ItemsModified for a single position so the list view redraws that row rather than
        /// reloading everything.
        /// </summary>
        public void RefreshPosition( int position )
        {
            // The single changed position is wrapped in a one-element list of ints.
            OnItemsChanged( new ItemsChangedEventArgs( ItemChangeType.ItemsModified, new ArrayList( new int[] { position } ) ) );
        }

        /// <summary>
        /// Maps an element id to its row by searching ElementIds; an id that is absent gives
        /// whatever IndexOf reports for a miss.
        /// </summary>
        public int PositionForElementID( int elementID )
        {
            return ElementIds.IndexOf( elementID );
        }

        /// <summary>
        /// Check boxes are not supported (see SupportsCheckBoxes), so reading always gives false.
        /// </summary>
        public bool GetCheckedAt( int aposition )
        {
            return false;
        }

        /// <summary>
        /// Setting a check is never accepted and always reports false.
        /// </summary>
        public bool SetCheckedAt( int aposition, bool aboolchecked )
        {
            return false;
        }

        /// <summary>
        /// Writes the label through the positioning field definition at the row position, then
        /// commits at once so the edit is stored; it always reports success.
        /// </summary>
        public bool SetRowLabelAt( int aposition, String alabel )
        {
            ( ( IPositioningFieldDefinition )this.FieldDefinitionNamed( "Label" ) ).SetValueAt( aposition, alabel );
            Commit();
            return true;
        }
        public String GetRowLabelAt( int aindex )
        {
            // Unlike SetRowLabelAt, this turns the row index into an element id before reading the
            // label field.
            return ( String ) LabelField.GetValue( ElementIdAt( aindex ) );
        }

        /// <summary>
        /// Every row uses image index 0.
        /// </summary>
        public int GetIndexOfImageAt( int aposition )
        {
            return 0;
        }

        public ISelectionSet GetProfileSelectionSetAtCurrentPosition()
        {
            // Indexes the manager's element list by the list Position, so it relies on the
            // manager's element order matching the row order.
            return ( ISelectionSet )m_manager.Elements()[Position];
        }

        /// <summary>
        /// Scans the settings storage for the element whose ProfileElementID matches and creates
        /// one only on a miss. For example, with stored settings for ids 5 and 9, a request for 12
        /// misses both, Add appends a new element and stamps it with 12, and a second request for
        /// 12 finds it, so repeated calls add no duplicates.
        /// </summary>
        public ProfileSettingsElement GetProfileSettingsElement( int aelementId )
        {
            ProfileSettingsElement profileSettingsElement = null;
            // get the profileSettingsElement already created
            for ( int i = 0; i < ProfileSettingsManager.Count; i++ )
            {
                profileSettingsElement = ( ProfileSettingsElement )ProfileSettingsManager.ElementAt( i );
                if ( profileSettingsElement.ProfileElementID == aelementId )
                {
                    return profileSettingsElement;
                }
            }

            //there is no profileChartSettings for this profileSelectionSet, must add a new one.
            int addIndex = ProfileSettingsManager.Add();
            profileSettingsElement = ProfileSettingsManager.ElementAt( addIndex ) as ProfileSettingsElement;
            profileSettingsElement.ProfileElementID = aelementId;

            return profileSettingsElement;
        }

        public ProfileSettingsElementManager ProfileSettingsManager
        {
            get
            {
                // Reached through Project, cast to ProjectBase and its lead file to
                // StormSewerSettingsFile, so it only works while a project is bound.
                return ( ( StormSewerSettingsFile )( ( ProjectBase )Project ).LeadProjectFile ).ProfileSettingsStorageElement;
            }
        }

        public IProjectEventChannel ProjectEventChannel
        {
            get
            {
                return projecteventchannel;
            }
        }

        /// <summary>
        /// Editing is always allowed, whatever project is bound.
        /// </summary>
        public override bool AllowEdit
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// The capability flags from here on tell the list view that row labels, column widths and
        /// sorting can be changed, and that check boxes, column labels, column order, row height
        /// and row order cannot.
        /// </summary>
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

        public IList ColumnDefinitions
        {
            get
            {
                return m_listColumnDefinitions;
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
                return true;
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
                return true;
            }
        }

        /// <summary>
        /// Sorting and filtering go through a DataView in FilterSortLibrary. When the caller
        /// supplies no ids to filter, every current element id is used, so a plain sort still
        /// covers all rows; the passed filter contexts are changed in place.
        /// </summary>
        protected override IHmIDDelayedCollection SortAndFilterElementIdsImpl( SortContextCollection sortContexts, FilterContextCollection filterContexts )
        {
            FilterSortLibrary filterSortLibrary = new FilterSortLibrary();

            if ( filterContexts.IdsToFilter == null )
            {
                filterContexts.IdsToFilter = ElementIds;
            }
            return filterSortLibrary.SelectElementIDsWithDataView( filterContexts, sortContexts );
        }

        /// <summary>
        /// With no manager, meaning no project is bound, the base setup is skipped and the list
        /// becomes empty with its position reset; UnloadManager depends on this branch after it
        /// clears the manager.
        /// </summary>
        protected override void InitializeElementIds()
        {
            if ( Manager != null )
            {
                base.InitializeElementIds();
            }
            else
            {
                ElementIds = new HmIDCollection();
                InitializePosition();
            }
        }

        /// <summary>
        /// Detaching the project events matters, because otherwise the channel keeps this model
        /// alive and keeps calling its handlers.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();
            DisposeEvents();
        }

        #region Internals

        private void InitializeEvents()
        {
            // Each handler rebinds or clears the model and then raises ItemsReset.
            ProjectEventChannel.ProjectOpened += new ProjectEventHandler( ProjectEventChannel_ProjectOpened );
            ProjectEventChannel.ProjectChanged += new ProjectEventHandler( ProjectEventChannel_ProjectChanged );
            ProjectEventChannel.ProjectClosed += new ProjectEventHandler( ProjectEventChannel_ProjectClosed );
        }

        protected void InitializeColumnDefinitions()
        {
            // Clearing first means repeated calls still leave exactly one column, Label, with
            // width 25.
            ColumnDefinitions.Clear();
            ColumnDefinitions.Add( new ColumnDefinition( FieldDefinitionNamed( "Label" ), 25 ) );
        }

        #region Events

        /// <summary>
        /// Fresh delegates with the same target and method compare equal in C#, so these removals
        /// undo the subscriptions made in InitializeEvents.
        /// </summary>
        private void DisposeEvents()
        {
            ProjectEventChannel.ProjectOpened -= new ProjectEventHandler( ProjectEventChannel_ProjectOpened );
            ProjectEventChannel.ProjectChanged -= new ProjectEventHandler( ProjectEventChannel_ProjectChanged );
            ProjectEventChannel.ProjectClosed -= new ProjectEventHandler( ProjectEventChannel_ProjectClosed );
        }

        #endregion Events

        #region Properties

        private ProjectStatus ProjectStatus
        {
            get
            {
                return projectstatus;
            }
            set
            {
                projectstatus = value;
            }
        }

        #endregion Properties

        #region Event Handlers

        /// <summary>
        /// Opens of any project other than the project manager's current one are ignored; otherwise
        /// the model rebinds and the view reloads from scratch.
        /// </summary>
        private void ProjectEventChannel_ProjectOpened( object aobject, ProjectEventArgs apea )
        {
            if ( apea.Project != apea.Project.ProjectManager.CurrentProject )
            {
                return;
            }

            UpdateManager( ( IDomainProject )apea.Project );
            OnItemsChanged( new ItemsChangedEventArgs( ItemChangeType.ItemsReset, new ArrayList() ) );
        }

        private void ProjectEventChannel_ProjectChanged( object aobject, ProjectEventArgs apea )
        {
            // The arguments are cast to ChangedProjectEventArgs, and a change with no previous
            // project is ignored.
            if ( ( ( ChangedProjectEventArgs )apea ).OldProject == null )
            {
                return;
            }

            // Only an open new project is bound; the old binding is unloaded first so its field
            // map does not carry over.
            if ( apea.Project != null && apea.Project.IsOpen )
            {
                // unload previous
                UnloadManager();

                // update to new
                UpdateManager( ( IDomainProject )apea.Project );
                OnItemsChanged( new ItemsChangedEventArgs( ItemChangeType.ItemsReset, new ArrayList() ) );
            }
        }

        /// <summary>
        /// Proceeds when the closed project is null or is the current project, then clears the
        /// binding and resets the view.
        /// </summary>
        private void ProjectEventChannel_ProjectClosed( object aobject, ProjectEventArgs apea )
        {
            if ( apea.Project != null && apea.Project != apea.Project.ProjectManager.CurrentProject )
            {
                return;
            }
            // Unload previous done
            UnloadManager();
            OnItemsChanged( new ItemsChangedEventArgs( ItemChangeType.ItemsReset, new ArrayList() ) );
        }

        #endregion Event Handlers

        /// <summary>
        /// Project is set first and the manager next, so InitializeElementIds takes its branch that
        /// loads ids from the manager; the project is cast to DomainProjectBase to reach its
        /// ProfileManager.
        /// </summary>
        private void UpdateManager( IDomainProject project )
        {
            Project = project;
            this.m_manager = ( ( DomainProjectBase )project ).DomainDataSet.ProfileManager;
            this.m_undomanager = project.UndoManager;
            InitializeElementIds();
            SetNumericPresentationManager( project.NumericPresentationManager );
        }

        /// <summary>
        /// The field map is reset before InitializeElementIds, which then sees a null manager and
        /// leaves the list empty.
        /// </summary>
        private void UnloadManager()
        {
            Project = null;
            m_manager = null;
            m_undomanager = null;
            ResetFieldMap();
            InitializeElementIds();
            SetNumericPresentationManager( null );
        }

        /// <summary>
        /// Same effect as the no-manager branch of InitializeElementIds: an empty id list and a
        /// reset position.
        /// </summary>
        private void ResetElementIds()
        {
            ElementIds = new HmIDCollection();
            InitializePosition();
        }

        #endregion private methods
    }
}
