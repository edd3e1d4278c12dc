/*
 * Backs the change log filter dialog. It holds the filter manager shared with the change log
 * window, reads the log table and its unfiltered row count through delegates at each use, and
 * formats the "x of y" row count text. The constructor subscribes to the filter manager's item
 * changes, and Begin subscribes to project changes; End and Dispose remove those subscriptions, so
 * Begin and End must stay paired. A filter change refreshes the stored total and is re-raised as
 * ItemsChanged. A project switch is re-raised as ProjectChanged, carrying whether this dialog's
 * project became the current one.
 */
using System.Data;

using Syrofen.Domain;
using Syrofen.Domain.DataObjects;
using Syrofen.Domain.DataObjects.Log;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.ChangeLog.EditorModel;
using Syrofen.Framework.ChangeLog.Manager;
using Syrofen.Framework.ChangeLog.Support;
using Syrofen.Framework.Library;
using Syrofen.Framework.Support;
using Syrofen.Framework.Support.Actions;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.Storage;
using Syrofen.Support.User;

using System.Collections;


namespace Syrofen.Framework.ChangeLog.Application
{
    ////////////////////////////////////////////////////////////////////
    /// <summary>
    ///     ChangeLogFilterFormModel class.
    /// </summary>
    ////////////////////////////////////////////////////////////////////
    public class ChangeLogFilterFormModel : SyrofenFormModel
    {
        #region Constructors

        ////////////////////////////////////////////////////////////////
        /// <summary>
        ///     Constructor.
        /// </summary>
        ///
        /// <param name="applicationModel">
        ///     The application model.
        /// </param>
        ///////////////////////////////////////////////////////////////
        public ChangeLogFilterFormModel( IApplicationModel applicationModel, ChangeLogFilterElementManager filterManager,
            IProject associatedProject, ChangeLogDataTableDelegate changeLogDataTableDelegate,
            UnfilteredChangeLogCountDelegate unfilteredCountDelegate, int currentCount, IMessageQuestionHandler messageQuestionHandler )
            : base( "ChangeLogFilterFormModel", applicationModel )
        {
            Project = associatedProject;

            FilterManager = filterManager;

            FilterManager.ItemsChanged += FilterManager_ItemsChanged;

            UnfilteredChangeLogCountDelegate =unfilteredCountDelegate;

            ChangeLogDataTableDelegate = changeLogDataTableDelegate;

            CurrentCount = currentCount;
            // The table delegate is assigned just above, and reading Rows.Count here needs it, so
            // the assignment order matters. This total is the denominator of GetXOfY until a
            // filter change refreshes it.
            OriginalLogCount = ChangeLogDataTable.Rows.Count;

            MessageQuestionHandler = messageQuestionHandler;

            Begin();
        }
    
        #endregion Constructors

        #region Events

        public event ItemsChangedEventHandler ItemsChanged;
        public event ProjectChangedDelegate ProjectChanged;

        #endregion Events

        #region Methods

        /// <summary>
        /// Called from the constructor, so the project subscription exists from construction until
        /// End removes it.
        /// </summary>
        public override void Begin()
        {
            ProjectApplicationModel.ProjectManager.ProjectChanged += ProjectManager_ProjectChanged;
            base.Begin();
        }

        public bool IsCurrentProjectAssociated()
        {
            return Project == DomainApplicationModel.ProjectManager.CurrentProject;
        }

        /// <summary>
        /// Clears the unique values state on the shared filter manager before the base Ok handling
        /// runs.
        /// </summary>
        public override void Ok()
        {
            FilterManager.ResetUniqueValuesState();

            base.Ok();
        }

        public override void End()
        {
            ProjectApplicationModel.ProjectManager.ProjectChanged -= ProjectManager_ProjectChanged;

            base.End();
        }

        /// <summary>
        /// Detaches from the filter manager, which outlives this dialog, and marks it for refresh
        /// with the arguments true and false. It then disposes the lazily built list view model, if
        /// one was created.
        /// </summary>
        public override void Dispose()
        {
            FilterManager.ItemsChanged -= FilterManager_ItemsChanged;

            FilterManager.SetRequiresRefresh( true, false );

            if( m_filterListViewModel != null )
            {
                m_filterListViewModel.Dispose();
            }
            m_filterListViewModel = null;

            base.Dispose();
        }

        /// <summary>
        /// Negative counts fall back to the total. With 1200 rows, GetXOfY(-1) passes 1200 and
        /// 1200, and a count of 42 passes 42 and 1200, both group-formatted, to the XOfYRowCount
        /// text.
        /// </summary>
        public string GetXOfY( int count )
        {
            if( count < 0 )
            {
                count = OriginalLogCount;
            }
            return TextManager.Current[ "XOfYRowCount", new string[] { StringLibrary.GroupFormat( count ), StringLibrary.GroupFormat( OriginalLogCount ) } ];
        }

        /// <summary>
        /// Uses CurrentCount, which starts as the window's table model count and may be set by
        /// callers.
        /// </summary>
        public string GetXOfY()
        {
            return GetXOfY( CurrentCount );
        }

        /// <summary>
        /// Each filter control gets the filter at that position and the same table delegate, so it
        /// reads the log table as it is when it asks.
        /// </summary>
        public ChangeLogFilterUserControlModel NewChangeLogFilterUserControlModelFor( int position )
        {
            return new ChangeLogFilterUserControlModel( DomainApplicationModel, FilterManager.FilterAt( position )
                , ChangeLogDataTableDelegate );
        }

        #endregion Methods

        #region Properties

        /// <summary>
        /// Built on first read over the current log table and the project's domain data set, then
        /// reused until Dispose.
        /// </summary>
        public ChangeLogFilterListViewEditorModel FilterListViewModel
        {
            get
            {
                if( m_filterListViewModel == null )
                {
                    m_filterListViewModel = new ChangeLogFilterListViewEditorModel( FilterManager, CurrentNumericPresentationManager
                        , ChangeLogDataTable, DomainDataSet );
                }
                return m_filterListViewModel;
            }
        }

        public  IMessageQuestionHandler MessageQuestionHandler
        {
            get;
            private set;
        }

        public int CurrentCount
        {
            get;
            set;
        }

        #endregion Properties

        #region Private Methods


        /// <summary>
        /// Forwards only the change type, with an empty item list.
        /// </summary>
        private void OnItemsChanged( ItemChangeType itemChangeType )
        {
            if( ItemsChanged != null )
            {
                ItemsChanged.Invoke( this, new ItemsChangedEventArgs( itemChangeType, new ArrayList() ) );
            }
        }

        private void OnProjectChanged( bool enabled )
        {
            if( ProjectChanged != null )
            {
                ProjectChanged.Invoke( enabled );
            }
        }

        #endregion Private Methods

        #region Private Properties

        private ChangeLogFilterElementManager FilterManager
        {
            get;
            set;
        }

        private int OriginalLogCount
        {
            get;
            set;
        }

        private UnfilteredChangeLogCountDelegate UnfilteredChangeLogCountDelegate
        {
            get;
            set;
        }

        /// <summary>
        /// Calls the delegate on every read, so it reflects a reload done by the owner.
        /// </summary>
        private int UnfilteredChangeLogRowCount
        {
            get
            {
                return UnfilteredChangeLogCountDelegate();
            }
        }

        private ChangeLogDataTableDelegate ChangeLogDataTableDelegate
        {
            get;
            set;
        }

        /// <summary>
        /// Fetched through the delegate each time rather than stored.
        /// </summary>
        private DataTable ChangeLogDataTable
        {
            get
            {
                return ChangeLogDataTableDelegate();
            }
        }

        private IProject Project
        {
            get;
            set;
        }

        /// <summary>
        /// Null when the project is not an IDomainProject; DomainDataSet reads through this.
        /// </summary>
        private IDomainProject DomainProject
        {
            get
            {
                return Project as IDomainProject;
            }
        }

        private IDomainDataSet DomainDataSet
        {
            get
            {
                return DomainProject.DomainDataSet;
            }
        }

        #endregion Private Properties

        /// <summary>
        /// The unfiltered total is re-read before listeners hear of the change, so a GetXOfY call
        /// made from their handlers sees the new denominator.
        /// </summary>
        private void FilterManager_ItemsChanged( object aobject, ItemsChangedEventArgs e )
        {
            OriginalLogCount = UnfilteredChangeLogRowCount;
            OnItemsChanged( e.ItemChangeType );
        }

        /// <summary>
        /// Passes true only when the project switched to is this dialog's own project.
        /// </summary>
        private void ProjectManager_ProjectChanged( object aobject, ProjectEventArgs apea )
        {
            OnProjectChanged( Project == apea.Project );
        }

        private ChangeLogFilterListViewEditorModel m_filterListViewModel = null;
    }
}
