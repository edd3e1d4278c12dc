/*
 * Backs the change log window for one project. It reads the log from the change log database into
 * a data set and exposes the HMIChangeTracking table through a lazily built table editor model. It
 * also turns rows of that table into domain element selections and selection sets.
 * ChangeLogDataTableNeedsUpdating starts true and is raised when the project becomes dirty;
 * Requery reads the log only while it is set, then drops the table model so the next access
 * rebuilds it over the new data. Column widths are read from a per-user XML file at construction
 * and written by SaveColumnWidths. The filter manager is created on demand and shared with every
 * filter dialog built here. Each selection action does nothing unless this window's project is the
 * current one.
 */
using System.Data;
using System.IO;

using Syrofen.Domain;
using Syrofen.Domain.DataObjects;
using Syrofen.Domain.DataObjects.Log;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.ChangeLog.EditorModel;
using Syrofen.Framework.ChangeLog.Manager;
using Syrofen.Framework.ChangeLog.Support;
using Syrofen.Framework.Library;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Framework.Support.Actions;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.Storage;
using Syrofen.Support.User;

using System;
using System.Collections;
using System.ComponentModel;
using System.Collections.Generic;


namespace Syrofen.Framework.ChangeLog.Application
{
    ////////////////////////////////////////////////////////////////////
    /// <summary>
    ///     ChangeLogFormModel class.
    /// </summary>
    ////////////////////////////////////////////////////////////////////
    public class ChangeLogFormModel : SyrofenFormModel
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
        public ChangeLogFormModel( IApplicationModel applicationModel, IProject project, IMessageQuestionHandler messageQuestionHandler,
            ISelectionSetInteraction selectionSetInteraction, ISelectedElementsProvider selectedElementsProvider, ISelectionInteraction selectionInteraction, 
            ZoomToElementHandler zoomToDelegate )
            : base( "ChangeLogFormModel", applicationModel )
        {
            // Starts true so that the first Requery reads the log; without it nothing would be
            // loaded.
            ChangeLogDataTableNeedsUpdating = true;

            m_project = project;

            MessageQuestionHandler = messageQuestionHandler;
            SelectionSetInteraction = selectionSetInteraction;
            SelectedElementsProvider = selectedElementsProvider;
            SelectionInteraction = selectionInteraction;
            ZoomToDelegate = zoomToDelegate;

            // Taken from the static logger, the same logger whose pending transaction Requery
            // commits before reading.
            Database = DomainElementChangeLogger.Database;

            // Widths must be loaded before any table model exists, because ChangeLogTableModel
            // applies TableWidths when it creates the model.
            LoadColumnWidths();

            Begin();
        }

        #endregion Constructors

        #region Events

        public event ProjectChangedDelegate ProjectChanged;

        #endregion Events

        #region Public Methods

        /// <summary>
        /// Runs from the constructor, so dirty and project change events are handled from
        /// construction until End removes them.
        /// </summary>
        public override void Begin()
        {
            ProjectApplicationModel.ProjectManager.ProjectDirtyChanged += ProjectManager_ProjectDirtyChanged;
            ProjectApplicationModel.ProjectManager.ProjectChanged += ProjectManager_ProjectChanged;
            
            base.Begin();
        }

        public override void End()
        {
            ProjectApplicationModel.ProjectManager.ProjectDirtyChanged -= ProjectManager_ProjectDirtyChanged;
            ProjectApplicationModel.ProjectManager.ProjectChanged -= ProjectManager_ProjectChanged;

            base.End();
        }

        /// <summary>
        /// Only the table model is disposed here; the project manager subscriptions are removed by
        /// End.
        /// </summary>
        public override void Dispose()
        {
            if( m_tableModel != null )
            {
                m_tableModel.Dispose();
            }
            m_tableModel = null;

            Database = null;

            base.Dispose();
        }

        /// <summary>
        /// Copies the current widths from the table model into TableWidths under the table model
        /// type's full name. It then writes them, with storage version 1, to the same per-user XML
        /// file that LoadColumnWidths reads. Touching ChangeLogTableModel builds the table model if
        /// none exists, which needs the log data set to be loaded.
        /// </summary>
        public void SaveColumnWidths()
        {
            TableWidths.WriteColumnWidths( typeof( ChangeLogDataTableEditorModel ).FullName, ChangeLogTableModel );

            string path = Path.Combine( ApplicationModel.Description.LocalUserSettingsDirectory, ChangeLogTableModel.GetType().FullName + ".ColumnWidths.xml" );

            IStorageFile columnWidthsFile = new XmlStorageFileBase( "ColumnWidths", path );
            IStorageManager storageManager = new StorageManagerBase( columnWidthsFile, 1 );
            storageManager.Register( TableWidths );

            storageManager.Write( StorageWriteContext );
        }

        /// <summary>
        /// Does nothing unless ChangeLogDataTableNeedsUpdating is set. A full read is done when
        /// loading or when there are no rows yet; otherwise the existing data set is passed to the
        /// read overload that takes it. The progress is finished either way, but the flag is
        /// cleared only after the read succeeds, so a failing read leaves it set and the next call
        /// tries again.
        /// </summary>
        public void Requery( bool isLoading, GenericProcessInProgress progress )
        {
            if( ChangeLogDataTableNeedsUpdating )
            {
                IDomainElementChangeLogDataRowLoader rowLoader = new DomainElementChangeLogDataRowLoader( DomainDataSet, FrameworkHelperLibrary.FeatureTrackingMap );
                try
                {
                    // The logger's pending SQL transaction is committed before the log is read.
                    DomainElementChangeLogger.CommitSQLTransaction();

                    if( isLoading || !HasChangeLogData() )
                    {
                        ChangeLogDataSet = Database.ReadChangeLog( DomainDataSet, progress, rowLoader );

                        // Records the number of rows read as a feature tracking mark, for full
                        // reads only.
                        ApplicationModel.LicensedFeatureSet.FeatureTrackingMark( FeatureTrackingGUIDs.FileChangeTrackingLogRead, "Number of rows read", ChangeLogDataSet.Tables[ "HMIChangeTracking" ].Rows.Count.ToString() );
                    }
                    else
                    {
                        ChangeLogDataSet = Database.ReadChangeLog( ChangeLogDataSet, DomainDataSet, progress, rowLoader );
                    }
                    // Clears the filtered and selected ID sets stored on the table after every
                    // read.
                    ChangeLogDataSet.Tables[ "HMIChangeTracking" ].ExtendedProperties[ ExtendedPropertyNames.FilteredIDs ] = null;
                    ChangeLogDataSet.Tables[ "HMIChangeTracking" ].ExtendedProperties[ ExtendedPropertyNames.SelectedIDs ] = null;
                    // The flag is always true inside this branch, so the filter manager is marked
                    // for refresh and told its items changed.
                    ResetFilterManager( ChangeLogDataTableNeedsUpdating, false );
                }
                finally
                {
                    if( progress != null )
                    {
                        progress.FinishProcess();
                    }
                }

                // The table model is dropped so that ChangeLogTableModel builds a new one over the
                // reread table on next access, with widths reapplied.
                if( m_tableModel != null )
                {
                    m_tableModel.Dispose();
                }
                m_tableModel = null;

                ChangeLogDataTableNeedsUpdating = false;
            }
        }

        /// <summary>
        /// Checks the backing field rather than the property, so nothing happens, and no filter
        /// manager is created, when none exists yet.
        /// </summary>
        public void ResetFilterManager( bool refresh, bool ignoreEnabled )
        {
            if( filterManager != null )
            {
                FilterManager.SetRequiresRefresh( refresh, ignoreEnabled );

                FilterManager.NotifyItemsChanged();
            }
        }

        /// <summary>
        /// Passes method groups instead of the table itself, so the dialog always reads the table
        /// from the latest Requery. The dialog shares this window's filter manager and starts from
        /// the table model's current row count.
        /// </summary>
        public ChangeLogFilterFormModel NewChangeLogFilterFormModel()
        {
            return new ChangeLogFilterFormModel( DomainApplicationModel, FilterManager, GetProject(), GetChangeLogDataTable, GetUnfilteredChangeLogRowCount, ChangeLogTableModel.Count, MessageQuestionHandler );
        }

        public IProject GetProject()
        {
            return m_project;
        }

        /// <summary>
        /// Casts the table model's DataTableManager to ChangeLogDataTableManager, the type
        /// NewChangeLogDataTableManager creates; the cast throws for any other type.
        /// </summary>
        public IField FieldFor( string name )
        {
            return ((ChangeLogDataTableManager)ChangeLogTableModel.DataTableManager).Field( name );
        }

        /// <summary>
        /// Compares references with the project manager's current project. The selection actions
        /// below return early when this is false.
        /// </summary>
        public bool IsCurrentProjectAssociated()
        {
            return GetProject() == DomainApplicationModel.ProjectManager.CurrentProject;
        }

        public bool IsCurrentProjectAssociated( IProject project )
        {
            return GetProject() == project;
        }

        public void CreateSelection( HmIDCollection ids )
        {
            if( !IsCurrentProjectAssociated() ) 
            {
                return;
            }

            SelectionInteraction.CreateSelection( NewSelectionSetItemCollection( ids ), GetProject() as IDomainProject );
        }

        /// <summary>
        /// Both this guard and the one in the ID overload run; the ID list is built only after the
        /// first guard passes.
        /// </summary>
        public void CreateSelection( IChangeLogTableEditorModel changeLogTableModel )
        {
            if( !IsCurrentProjectAssociated() )
            {
                return;
            }

            CreateSelection( GetElementIDs( changeLogTableModel ) );
        }

        public void CreateDomainSelectionSet( IChangeLogTableEditorModel changeLogTableModel )
        {
            if( !IsCurrentProjectAssociated() )
            {
                return;
            }

            SelectionSetInteraction.CreateDomainSelectionSet( GetElementIDs( changeLogTableModel ), (GetProject() as IDomainProject) );
        }

        public void AddToDomainSelectionSet( IChangeLogTableEditorModel changeLogTableModel )
        {
            if( !IsCurrentProjectAssociated() )
            {
                return;
            }

            SelectionSetInteraction.AddToDomainSelectionSet( GetElementIDs( changeLogTableModel ), GetProject() as IDomainProject );
        }

        public void RemoveFromDomainSelectionSet( IChangeLogTableEditorModel changeLogTableModel )
        {
            if( !IsCurrentProjectAssociated() )
            {
                return;
            }

            SelectionSetInteraction.RemoveFromDomainSelectionSet( GetElementIDs( changeLogTableModel ), GetProject() as IDomainProject );
        }

        public void AddToSelection( HmIDCollection ids )
        {
            if( !IsCurrentProjectAssociated() )
            {
                return;
            }

            SelectionInteraction.AddToSelection( NewSelectionSetItemCollection( ids ), GetProject() as IDomainProject );
        }

        /// <summary>
        /// Like the table overloads of RemoveFromSelection and SelectInCurrentSelection, this
        /// relies on the guard in the ID overload, so the IDs are gathered even when the project is
        /// not current.
        /// </summary>
        public void AddToSelection( IChangeLogTableEditorModel changeLogTableModel )
        {
            AddToSelection( GetElementIDs( changeLogTableModel ) );
        }

        public void RemoveFromSelection( HmIDCollection ids )
        {
            if( !IsCurrentProjectAssociated() )
            {
                return;
            }

            SelectionInteraction.RemoveFromSelection( NewSelectionSetItemCollection( ids ), GetProject() as IDomainProject );
        }

        public void RemoveFromSelection( IChangeLogTableEditorModel changeLogTableModel )
        {
            RemoveFromSelection( GetElementIDs( changeLogTableModel ) );
        }

        public void SelectInCurrentSelection( HmIDCollection ids )
        {
            if( !IsCurrentProjectAssociated() )
            {
                return;
            }

            SelectionSetItemCollection selectionSetItemCollection = NewSelectionSetItemCollection( ids );

            // The collection is passed by reference, so the interaction may replace it.
            SelectionInteraction.SelectInCurrentSelection( ref selectionSetItemCollection, GetProject() as IDomainProject );
        }

        public void SelectInCurrentSelection( IChangeLogTableEditorModel changeLogTableModel )
        {
            SelectInCurrentSelection( GetElementIDs( changeLogTableModel ) );
        }

        /// <summary>
        /// Returns null, not an empty array, when the project is not current. Otherwise it runs the
        /// find selected drawing elements action from the action factory, with the application
        /// model and the project as arguments.
        /// </summary>
        public ElementIdentifier[] GetSelectedElements()
        {
            if( !IsCurrentProjectAssociated() )
            {
                return null;
            }

            object[] args = new object[]{ DomainApplicationModel, GetProject() };
            ActionBase<ElementIdentifier[], IQueryApplicationState> findSelectedDrawingElementsAction = this.GetActionFactory<ActionFactory>().GetFindSelectedDrawingElementsAction( args );

            return findSelectedDrawingElementsAction.Execute();
        }

        /// <summary>
        /// Non-positive IDs are rejected before the data set is asked, so 0 or -3 never reach
        /// IsElementAvailable.
        /// </summary>
        public bool IsValidDomainElementID( int id )
        {
            return (id > 0) && ((IDomainDataSetGISIDLinks)DomainDataSet).IsElementAvailable( id );
        }

        public void ZoomTo( int elementID )
        {
            if( ZoomToDelegate != null )
            {
                ZoomToDelegate( elementID );
            }
        }

        public FlexGridControlFindFormModel NewFlexGridControlFindFormModel()
        {
            return new FlexGridControlFindFormModel( ApplicationModel );
        }

        #endregion Public Methods

        #region Properties

        public override string HelpId
        {
            get
            {
                return "81540";
            }
        }

        /// <summary>
        /// Built on first access over the HMIChangeTracking table, with stored widths applied once
        /// at creation, and disposed by Requery or Dispose. Needs ChangeLogDataSet to be loaded
        /// first.
        /// </summary>
        public ChangeLogDataTableEditorModel ChangeLogTableModel
        {
            get
            {
                if( m_tableModel == null )
                {
                    m_tableModel = new ChangeLogDataTableEditorModel( NewChangeLogDataTableManager( ChangeLogDataSet.Tables[ "HMIChangeTracking" ] ), GetProject(), CurrentNumericPresentationManager );
                    TableWidths.ReadColumnWidths( typeof( ChangeLogDataTableEditorModel ).FullName, m_tableModel );
                }
                return m_tableModel;
            }
        }

        public override string Label
        {
            get
            {
                // Looks up the text for this model's name, with the project label as argument.
                return TextManager.Current[ Name, Filename ];
            }
        }

        public bool ChangeLogDataTableNeedsUpdating
        {
            get;
            set;
        }
        #endregion Properties

        #region Private Methods

        /// <summary>
        /// False when the data set or its HMIChangeTracking table is missing, or when the table has
        /// no rows.
        /// </summary>
        private bool HasChangeLogData()
        {
            if( ChangeLogDataSet == null )
            {
                return false;
            }

            if( ChangeLogDataSet.Tables[ "HMIChangeTracking" ] == null )
            {
                return false;
            }

            return ChangeLogDataSet.Tables[ "HMIChangeTracking" ].Rows.Count > 0;
        }

        /// <summary>
        /// TableWidths is created even when the file is absent, so later width reads and writes
        /// always have a manager. Reading uses the same path and storage version as
        /// SaveColumnWidths.
        /// </summary>
        private void LoadColumnWidths()
        {
            TableWidths = new ColumnDefinitionsManager();

            string path = Path.Combine( ApplicationModel.Description.LocalUserSettingsDirectory, typeof( ChangeLogDataTableEditorModel ).FullName + ".ColumnWidths.xml" );

            if( File.Exists( path ) )
            {
                IStorageFile columnWidthsFile = new XmlStorageFileBase( "ColumnWidths", path );
                IStorageManager storageManager = new StorageManagerBase( columnWidthsFile, 1 );
                storageManager.Register( TableWidths );

                storageManager.Read();
            }
        }

        /// <summary>
        /// Walks the table model's rows in their current order and maps each position to a row ID,
        /// then to a domain element ID. Only positive IDs that the data set reports as available
        /// are kept. Duplicates are kept here; NewSelectionSetItemCollection removes them. The
        /// table model must also implement IDomainElementEditorModel, or the cast throws.
        /// </summary>
        private HmIDCollection GetElementIDs( IChangeLogTableEditorModel changeLogTableModel )
        {
            IDomainElementEditorModel domainElementEditorModel = (IDomainElementEditorModel)changeLogTableModel;

            IDomainDataSetGISIDLinks gisIDLinks = DomainDataSet as IDomainDataSetGISIDLinks;

            HmIDCollection selectedIds = new HmIDCollection( changeLogTableModel.Count );

            for( int i = 0; i < changeLogTableModel.Count; ++i )
            {
                int domainElementID = changeLogTableModel.DomainElementIDAt( domainElementEditorModel.ElementIdAt( i ) );

                if( (domainElementID > 0) && gisIDLinks.IsElementAvailable( domainElementID ) )
                {
                    selectedIds.Add( domainElementID );
                }
            }

            return selectedIds;
        }

        private IDataTableManager NewChangeLogDataTableManager( DataTable changeLog )
        {
            return new ChangeLogDataTableManager( changeLog, DomainDataSet );
        }

        /// <summary>
        /// Groups the IDs by domain element type, one SelectionSetItem per type; each ID is handled
        /// once, and IDs not available in the data set are dropped. For example, IDs 5, 7, 5 and 9,
        /// where 5 and 9 are of type 3 and 7 is of type 4, give an item for type 3 holding 5 and 9
        /// and an item for type 4 holding 7.
        /// </summary>
        private SelectionSetItemCollection NewSelectionSetItemCollection( HmIDCollection ids )
        {
            SelectionSetItemCollection collection = new SelectionSetItemCollection();

            IDictionary<int, HmIDCollection> domainElementIDsProcessed = DictionaryLibrary.NewDictionary<int, HmIDCollection>( ids.Count );
            IDictionary<int, int> domainIDCollection = DictionaryLibrary.NewDictionary<int, int>( ids.Count );

            for( int i = 0; i < ids.Count; ++i )
            {
                // The ID is recorded before the availability check, so a repeated unavailable ID
                // is also skipped at once.
                if( !domainIDCollection.ContainsKey( ids[ i ] ) )
                {
                    domainIDCollection.Add( ids[ i ], ids[ i ] );

                    if( ((IDomainDataSetGISIDLinks)DomainDataSet).IsElementAvailable( ids[ i ] ) )
                    {
                        int domainElementTypeID = DomainDataSet.DomainElementTypeID( ids[ i ] );
                        if( !domainElementIDsProcessed.ContainsKey( domainElementTypeID ) )
                        {
                            domainElementIDsProcessed.Add( domainElementTypeID, new HmIDCollection() );
                        }
                        domainElementIDsProcessed[ domainElementTypeID ].Add( ids[ i ] );
                    }
                }
            }

            foreach( KeyValuePair<int, HmIDCollection> pair in domainElementIDsProcessed )
            {
                SelectionSetItem selectionSetItem = new SelectionSetItem( pair.Key, pair.Value );
                collection.Add( selectionSetItem );
            }

            return collection;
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

        private ISelectionSetInteraction SelectionSetInteraction
        {
            get;
            set;
        }

        private ISelectedElementsProvider SelectedElementsProvider
        {
            get;
            set;
        }

        private ISelectionInteraction SelectionInteraction
        {
            get;
            set;
        }

        /// <summary>
        /// Used by Label as the project's display name.
        /// </summary>
        private string Filename
        {
            get
            {
                return GetProject().Label;
            }
        }

        /// <summary>
        /// Created on first use, then shared with every filter dialog built by
        /// NewChangeLogFilterFormModel.
        /// </summary>
        private ChangeLogFilterElementManager FilterManager
        {
            get
            {
                if( filterManager == null )
                {
                    filterManager = new ChangeLogFilterElementManager( DomainDataSet );
                }
                return filterManager;
            }
        }

        private IMessageQuestionHandler MessageQuestionHandler
        {
            get;
            set;
        }

        private ZoomToElementHandler ZoomToDelegate
        {
            get;
            set;
        }

        #region Table Configuration

        private ColumnDefinitionsManager TableWidths
        {
            get;
            set;
        }

        /// <summary>
        /// Resolved from the project on each access, which requires the project to be an
        /// IDomainProject.
        /// </summary>
        private IDomainDataSet DomainDataSet
        {
            get
            {
                IDomainProject domainProject = GetProject() as IDomainProject;
                return domainProject.DomainDataSet;
            }
        }

        private DomainElementChangeLogDatabase Database
        {
            get;
            set;
        }

        private System.Data.DataSet ChangeLogDataSet
        {
            get;
            set;
        }

        #endregion Table Configuration

        #endregion Private Properties

        /// <summary>
        /// Only this window's own project counts. A dirty project means the log has new entries, so
        /// the next Requery reloads; a clean one does not cancel a pending reload.
        /// </summary>
        private void ProjectManager_ProjectDirtyChanged( object aobject, ProjectEventArgs apea )
        {
            if( apea.Project != GetProject() )
            {
                return;
            }

            ChangeLogDataTableNeedsUpdating |= apea.Project.IsDirty;
        }

        /// <summary>
        /// Raises ProjectChanged with true only when the newly current project is this window's
        /// project.
        /// </summary>
        private void ProjectManager_ProjectChanged( object aobject, ProjectEventArgs apea )
        {
            OnProjectChanged( IsCurrentProjectAssociated( apea.Project ) );
        }

        /// <summary>
        /// Counts every row of the table regardless of any filter; it is handed to filter dialogs
        /// as a delegate.
        /// </summary>
        private int GetUnfilteredChangeLogRowCount()
        {
            return ChangeLogDataSet.Tables[ "HMIChangeTracking" ].Rows.Count;
        }

        private DataTable GetChangeLogDataTable()
        {
            return ChangeLogDataSet.Tables[ "HMIChangeTracking" ];
        }

        private ChangeLogDataTableEditorModel m_tableModel = null;

        private IProject m_project = null;

        private ChangeLogFilterElementManager filterManager = null;
    }

    /// <summary>
    /// Receives true when the project that became current is the one the raising model belongs to.
    /// </summary>
    public delegate void ProjectChangedDelegate( bool enabled );
}
