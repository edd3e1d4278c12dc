/*
 * Backs the model-building connection dialog. It holds a private set of external database
 * connections, tracks which one is current, edits, imports and exports them, and runs
 * synchronization through the selected one. The connection manager is opened lazily from the
 * default or a custom connection file the first time ExternalDBConnectionManager is read.
 * CurrentConnectionLink, AddNewConnection, DeleteCurrentConnection and DuplicateCurrentConnection
 * all work on that manager's Connections list through one shared index, and each edit sets a
 * changed flag the caller can read and reset. A sync clears a user-data map, fills it through the
 * tracking helpers while marking licensed features, then hands the project, status manager and
 * message handlers to the link's synchronizer.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Syrofen.Support.Support;
using System.Windows.Forms;
using Syrofen.Support.User;
using Syrofen.Support.Library;
using Syrofen.Framework.Support;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support.Actions;
using Syrofen.Framework.Windows.Forms;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.ModelBuilder.Support;
using Syrofen.ProjectWiseFacade;
using Syrofen.Support.Storage;

namespace Syrofen.ModelBuilder
{
    public class ModelBuilderFormModel : PreInitializedSyrofenFormModel
    {
        #region Private Member Variables

        /// <summary>
        /// Created on first read of SnapshotDiffPreviewOptions; that same instance is passed to
        /// every connection manager and clone this class builds.
        /// </summary>
        Support.SnapshotDiffPreviewOptionsElement m_snapshotOptions;
        /// <summary>
        /// Backing field for ExternalDBConnectionManager, null until that property is first read;
        /// CurrentConnectionLink reads this field directly.
        /// </summary>
        HmExternalDBConnectionManager m_exdbmgr;
        private IDomainProject m_IProject;
        /// <summary>
        /// When null, the manager is opened from the default connection file; otherwise this file
        /// is opened. Only the constructor taking a file name sets it.
        /// </summary>
        private string m_CustomConnectionFilename;
        private bool m_IsStandaloneClient;
        private bool m_connectionsChanged;
        
        private ISyrofenArcGisHelper m_ArcGisHelper;

        /// <summary>
        /// Position of the selected connection in the manager's Connections list, with -1 meaning
        /// no selection. The public index setter stores any value unchecked, so callers must pass a
        /// valid position or -1.
        /// </summary>
        private int m_CurrentConnectionIndex = -1;
        private string[] m_nodeFeatureDefinitions;
        private string[] m_linkFeatureDefinitions;
        private string[] m_polygonFeatureDefinitions;
        /// <summary>
        /// Becomes true once a sync reports that topology needs rebuilding; nothing in this class
        /// sets it back to false.
        /// </summary>
        private bool m_controlsModified;

        #endregion

        /// <summary>
        /// Constructor with the default connections file name.
        /// </summary>
        /// <param name="isStandaloneClient"></param>
        /// <param name="arcGisHelper"></param>
        /// <param name="project"></param>
        public ModelBuilderFormModel(bool isStandaloneClient, ISyrofenArcGisHelper arcGisHelper, IDomainProject project) : 
           this(isStandaloneClient, arcGisHelper, project, null, null, null)
        { 
        }

        /// <summary>
        /// Support for Migration of Custom Interfaces.
        /// </summary>
        /// <param name="isStandaloneClient"></param>
        /// <param name="project"></param>
        /// <param name="nodeFeatureDefinitions"></param>
        /// <param name="linkFeatureDefnitions"></param>
        /// <param name="polygonFeatureDefinitions"></param>
        public ModelBuilderFormModel(bool isStandaloneClient, ISyrofenArcGisHelper arcGisHelper, IDomainProject project,
           string[] nodeFeatureDefinitions, string[] linkFeatureDefnitions, string[] polygonFeatureDefinitions)
           : base("ModelBuilderFormModel")
        {
            // Fields are assigned before LoadAssemblies runs, because it reaches the application
            // model through Project and needs m_IProject already set.
            m_IsStandaloneClient = isStandaloneClient;
            m_ArcGisHelper = arcGisHelper;
            m_IProject = project;
            m_nodeFeatureDefinitions = nodeFeatureDefinitions;
            m_linkFeatureDefinitions = linkFeatureDefnitions;
            m_polygonFeatureDefinitions = polygonFeatureDefinitions;

            LoadAssemblies();

        }

        /// <summary>
        /// Constructor with the connections file name.
        /// </summary>
        /// <param name="isStandaloneClient"></param>
        /// <param name="arcGisHelper"></param>
        /// <param name="project"></param>
        /// <param name="connectionsFilename"></param>
        public ModelBuilderFormModel(bool isStandaloneClient, ISyrofenArcGisHelper arcGisHelper, IDomainProject project, string connectionsFilename) : 
            this(isStandaloneClient, arcGisHelper, project, connectionsFilename, null, null, null)
        {
        }

        /// <summary>
        /// Client only calls this constructor. Supports 
        /// Migration of the component container which created 
        /// this library. This library deprecates support for 
        /// maintaining its own collection of Side Data Interface Definitions.
        /// </summary>
        /// <param name="isStandaloneClient"></param>
        /// <param name="project"></param>
        /// <param name="connectionsFilename"></param>
        /// <param name="nodeFeatureDefinitions"></param>
        /// <param name="linkFeatureDefnitions"></param>
        /// <param name="polygonFeatureDefinitions"></param>
        public ModelBuilderFormModel(bool isStandaloneClient, ISyrofenArcGisHelper arcGisHelper, IDomainProject project, string connectionsFilename, 
           string[] nodeFeatureDefinitions, string[] linkFeatureDefnitions, string[] polygonFeatureDefinitions) 
           : this(isStandaloneClient, arcGisHelper, project)
        {
            // Runs after the chained constructors. The connection manager is only built on first
            // read of ExternalDBConnectionManager, which none of these constructors does, so this
            // file name is in place before NewExternalDBConnectionManager reads it.
            m_CustomConnectionFilename = connectionsFilename;
        }

        /// <summary>
        /// Resolves the help action for the model builder topic from the application's action
        /// factory and runs it at once.
        /// </summary>
        public void OpenBeHelp()
        {
            ApplicationModel.GetActionFactory<ActionFactory>().GetOpenBeHelpTopicAction(BeHelpTopicType.ModelBuilder).Execute();
        }

        /// <summary>
        /// Synchronization Methods
        /// </summary>
        /// <param name="connectionName"></param>
        /// <param name="statusMgr"></param>
        public bool SyncModel(string connectionName, StatusManager statusMgr, SyncDirection syncDirection)
        {
            // The lookup's return value is ignored; whatever index it leaves is checked by the int
            // overload, which returns false when no connection has that index. No selection set is
            // passed, so the journal is not marked as a sync by selection.
            int connectionIndex;
            ExternalDBConnectionManager.ConnectionExists(connectionName, out connectionIndex);
            return SyncModel(connectionIndex, statusMgr, syncDirection, null);
        }

        public bool SyncModel(int connectionIndex, StatusManager statusMgr, SyncDirection syncDirection, SelectionSet selectionSet = null)
        {
            // IDictionary.Add rejects a key that is already present, and the tracking helpers add
            // the same five keys on every run, so the map left by the previous sync must be
            // emptied first.
            UserDataMap.Clear();
            if (!ExternalDBConnectionManager.ConnectionExists(connectionIndex))
            {
                TraceLibrary.WriteLine(TraceLibrary.CurrentTraceLevel, @"Connection index given does not exist in Connection manager");
                return false;
            }
            IExternalDatabaseLink externalDBlink = (IExternalDatabaseLink)ExternalDBConnectionManager.Connections[connectionIndex];
            // The journal is reset before the selection flags are written, so they describe only
            // this run.
            externalDBlink.ResetSyncJournal();
            // Sync by selection needs both a set and its Ids. A set whose Ids are null still has
            // its name recorded below, but this flag stays false.
            externalDBlink.SyncJournal.IsSyncBySelection = selectionSet != null && selectionSet.Ids != null;
            if (selectionSet != null)
            {
                externalDBlink.SyncJournal.SyncBySelectionName = selectionSet.Name;
            }
            // Tracking runs before synchronization, so the features are marked even when the sync
            // then returns false.
            TrackExternalDatabase(syncDirection, externalDBlink);
            IDataSynchronizer dataSynchronizer = externalDBlink.GetSynchronizer(syncDirection);
            var syncStatusMessages = new YesNoToAllMessageForm(null);
            var windowsFormsMessageHandler = new WinFormMessageHandler();
            var topologyRebuildRequired = false;
            
            // The synchronizer reports through topologyRebuildRequired whether topology must be
            // rebuilt; its success value is returned to the caller unchanged.
            bool wasSynced = dataSynchronizer.SynchronizeModel(m_IProject, statusMgr, syncStatusMessages, windowsFormsMessageHandler, m_ArcGisHelper, out topologyRebuildRequired, selectionSet);

            // The flag is sticky: a later sync that needs no rebuild does not clear it.
            if (!m_controlsModified && topologyRebuildRequired)
            {
                m_controlsModified = true;
            }

            syncStatusMessages.Dispose();
            // The link's direction is set back to SyncIn after every run, whichever direction was
            // used.
            externalDBlink.SyncDirection = SyncDirection.SyncIn;
            // Only a sync-in marks the project dirty, and only when the project is a ProjectBase,
            // the type that exposes MakeDirty.
            if((syncDirection == SyncDirection.SyncIn && m_IProject != null && m_IProject is ProjectBase))
            {
                (m_IProject as ProjectBase).MakeDirty();
            }
            return wasSynced;
        }

        public bool IsTypeWritable(int connectionIndex)
        {
            // An index with no connection gives false rather than an exception; otherwise the
            // answer comes from the link's sync-out database type.
            bool typeIsWritable = false;
            if (ExternalDBConnectionManager.ConnectionExists(connectionIndex))
            {
                IExternalDatabaseLink externalDBlink = (IExternalDatabaseLink)ExternalDBConnectionManager.Connections[connectionIndex];
                typeIsWritable = externalDBlink.ExternalDatabaseTypeForSyncOut.IsTypeWritable;
            }
            return typeIsWritable;
        }

        public int AddNewConnection(IExternalDatabaseLink databaseLink)
        {
            // The label is made unique against the existing connections before adding, so a
            // created or imported link never shares a label with one already in the list.
            databaseLink.Label = HmElementManagerLibrary.GetNextUniqueLabel(databaseLink.Label, ExternalDBConnectionManager.Connections);
            int externalDBidx = ExternalDBConnectionManager.AddNewConnection(databaseLink);
            // The new connection becomes the selection, using the index the manager returned.
            CurrentConnectionLinkIndex = externalDBidx;
            m_connectionsChanged = true;
            return externalDBidx;
        }

        public void DeleteCurrentConnection()
        {
            // Needs a current selection; with the index at -1, RemoveAt has no entry to remove.
            int index = CurrentConnectionLinkIndex;
            ExternalDBConnectionManager.Connections.RemoveAt(index);
			// Keeps the selection at the same position, or moves it to the new last entry. With
			// three connections and index 2 removed, Count is 2 and Min(2, 1) gives 1; removing
			// the only connection gives Min(0, -1) = -1, so the selection is cleared.
			index = Math.Min(index, ExternalDBConnectionManager.Connections.Count - 1);
			if (index >= 0)
			{
				CurrentConnectionLinkIndex = index;
			}
            else
            {
                // The link setter accepts null and stores the index IndexOf returns for it, which
                // leaves no selection.
                CurrentConnectionLink = null;
            }

            m_connectionsChanged = true;
        }

        public bool ChangeCurrentConnectionLabel(string newLabel, out string errorMessage)
        {
            errorMessage = "";

            // If the connection name doesn't validate, don't change it.
            bool isValidated = HmElementManagerLibrary.ValidateLabel(newLabel, CurrentConnectionLink, ExternalDBConnectionManager.Connections, out errorMessage);
            if (isValidated)
            {
                CurrentConnectionLink.Label = newLabel;
                m_connectionsChanged = true;
            }
            return isValidated;
        }

        public void DuplicateCurrentConnection()
        {
            int externalDBidx = -1;
            // Does nothing when there is no selection. The clone is built from the project's data
            // set, settings directory and path, then given a unique label, added and made current,
            // as AddNewConnection does.
            if (CurrentConnectionLink != null)
            {
                IExternalDatabaseLink newLink = HmExternalDBConnectionManager.CloneOf(m_IProject.DomainDataSet, LocalUserSettingsDirectory, m_IProject.FullPath, CurrentConnectionLink, m_ArcGisHelper, SnapshotDiffPreviewOptions);

                newLink.Label = HmElementManagerLibrary.GetNextUniqueLabel(newLink.Label, ExternalDBConnectionManager.Connections);

                externalDBidx = ExternalDBConnectionManager.AddNewConnection(newLink);
                CurrentConnectionLinkIndex = externalDBidx;
                m_connectionsChanged = true;
            }
        }

        public IExternalDatabaseLink CreateDefaultDatabaseLink()
        {
            // The link is not added to the manager; the caller passes it to AddNewConnection to
            // keep it.
            return new HmExternalDatabaseLink(m_IProject, m_IsStandaloneClient, m_ArcGisHelper);
        }

        public bool ImportFromFile(IMessageHandler msgHandler)
        {
            var openFileData = new OpenFileWrapper();
            openFileData.AddExtension = true;
            openFileData.CheckFileExists = true;
            openFileData.CheckPathExists = true;
            openFileData.Multiselect = false;
            openFileData.DefaultExt = "mbc";
            openFileData.Filter = TextManager.Current["hm.mbuilderConnectionFiles"] + " (*.mbc)|*.mbc";
            openFileData.ShowReadOnly = false;
            openFileData.Title = TextManager.Current["ImportModelBuilderConnection"];

            // Only an OK result leads to reading; a cancelled dialog returns false with no
            // warning.
            if (DialogResult.OK == openFileData.ShowPrompt(false))
            {
                try
                {
                    string fname = openFileData.FileProxy.LocalFileName;
                    // The file is read into a temporary manager built with this project's data set
                    // and path, so the working manager only changes once the read has succeeded.
                    ExternalDatabaseStorageManager storageManager = new ExternalDatabaseStorageManager(new ExternalDatabaseStorageFile("ProjectSettings", fname));
                    HmExternalDBConnectionManager connectionManager = new HmExternalDBConnectionManager(Project.DomainDataSet, LocalUserSettingsDirectory, Project.FullPath, IsStandAloneClient, ArcGISHelper, SnapshotDiffPreviewOptions);
                    storageManager.Register(connectionManager);
                    storageManager.Read();
                    // Only the first connection in the file is used. A file holding none fails
                    // here, and the catch shows that failure as a warning.
                    IExternalDatabaseLink newLink = (IExternalDatabaseLink)connectionManager.Connections[0];
                    // Example: importing Pipes.mbc gives the label Pipes, which AddNewConnection
                    // then makes unique if another connection already uses it.
                    newLink.Label = openFileData.FileProxy.FilenameWithoutExtension;
                    // The imported link is pointed at the current project file in place of the
                    // value read from the file.
                    newLink.GEMSDatabaseFilename = Project.FullPath;
                    AddNewConnection(newLink);
                    return true;
                }
                catch (Exception ex)
                {
                    // Any failure while reading or adding is shown as a warning, and the method
                    // then returns false.
                    msgHandler.ShowWarning(ex.Message);
                }
            }
            return false;
        }

        public void ExportToFile(IMessageHandler msgHandler)
        {
            var saveFileData = new SaveFileWrapper();

            saveFileData.AddExtension = true;
            saveFileData.CheckPathExists = true;
            saveFileData.DefaultExt = "mbc";
            saveFileData.OverwritePrompt = true;
            saveFileData.ShowHelp = false;
            saveFileData.Filter = TextManager.Current["hm.mbuilderConnectionFiles"] + " (*.mbc)|*.mbc";
            saveFileData.Title = TextManager.Current["ExportModelBuilderConnection"];

            // Needs a current connection, since its label becomes the suggested file name.
            string filename = CurrentConnectionLink.Label;
            // The label is turned into a valid file name first, so characters that file names do
            // not allow do not stop the save.
            FileLibrary.EnsureIsValidFilename(ref filename);
            saveFileData.FileName = filename;
            // The dialog calls SaveCurrentDBConnection with the chosen path and this message
            // handler; the file is written there.
            saveFileData.ShowPrompt(new SaveDelegate(SaveCurrentDBConnection), msgHandler);
        }

        #region Protected Accessors
        /// <summary>
        /// Indicates whether any control's settings were modified on the user interface.
        /// </summary>
        public bool ControlsModified
        {
            get
            {
                return m_controlsModified;
            }
        }
        /// <summary>
        /// A separate external database connection manager is used for the modelbuilder interface to 
        /// prevent accidental changes to the main external database connection manager object.
        /// </summary>
        public virtual HmExternalDBConnectionManager ExternalDBConnectionManager
        {
            get
            {
                // The manager is opened from file once and reused, so every edit made here applies
                // to this one private copy.
                if (m_exdbmgr == null)
                {
                    m_exdbmgr = NewExternalDBConnectionManager();
                }
                return m_exdbmgr;
            }
        }
        public IExternalDatabaseLink CurrentConnectionLink
        {
            get
            {
                // Reads m_exdbmgr directly rather than through the lazy property, so the manager
                // must already have been created by a read of ExternalDBConnectionManager.
                if (m_CurrentConnectionIndex >= 0)
                {
                    return (IExternalDatabaseLink)(m_exdbmgr.Connections[m_CurrentConnectionIndex]);
                }
                return null;
            }
            set
            {
                // A link found in the list, or null, changes the selection; a non-null link that
                // is not in the list is ignored and the selection stays as it was.
                int connectionindex = m_exdbmgr.Connections.IndexOf(value);
                if (connectionindex >= 0 || value == null)
                {
                    m_CurrentConnectionIndex = connectionindex;
                }
            }
        }
        public int CurrentConnectionLinkIndex
        {
            get { return m_CurrentConnectionIndex; }
            set { m_CurrentConnectionIndex = value; }
        }
        public bool ConnectionsChanged
        {
            get { return m_connectionsChanged; }
            // Settable so the caller can clear it once the connections have been saved.
            set { m_connectionsChanged = value; }
        }
        public string CustomConnectionFilename
        {
            get { return m_CustomConnectionFilename; }
        }
        public string[] NodeFeatureDefinitions { get { return m_nodeFeatureDefinitions; } }
        public string[] LinkFeatureDefinitions { get { return m_linkFeatureDefinitions; } }
        public string[] PolygonFeatureDefinitions { get { return m_polygonFeatureDefinitions; } }
        public Support.SnapshotDiffPreviewOptionsElement SnapshotDiffPreviewOptions
        {
            get
            {
                // Created on first read, so every manager and clone built afterwards receives the
                // same options object.
                if (m_snapshotOptions == null)
                {
                    m_snapshotOptions = new Support.SnapshotDiffPreviewOptionsElement();
                }
                return m_snapshotOptions;
            }
        }
        #endregion

        protected virtual HmExternalDBConnectionManager NewExternalDBConnectionManager()
        {
            HmExternalDBConnectionManager exdbmanager;
            // Both branches open a manager with the same project data and options; only the custom
            // branch names the file to open.
            if (m_CustomConnectionFilename == null)
            {
                exdbmanager = HmExternalDBConnectionManager.OpenFromFile(m_IProject.DomainDataSet, LocalUserSettingsDirectory, m_IProject.FullPath, m_IsStandaloneClient, m_ArcGisHelper, SnapshotDiffPreviewOptions);
            }
            else
            {
                exdbmanager = HmExternalDBConnectionManager.OpenFromFile(m_IProject.DomainDataSet, LocalUserSettingsDirectory, m_IProject.FullPath, m_IsStandaloneClient, m_ArcGisHelper, m_CustomConnectionFilename, SnapshotDiffPreviewOptions);
            }
            return exdbmanager;
        }

        #region Protected Members
        protected IDomainProject Project
        {
            get
            {
                return m_IProject;
            }
        }

        protected bool IsStandAloneClient
        {
            get
            {
                return m_IsStandaloneClient;
            }
        }

        protected ISyrofenArcGisHelper ArcGISHelper
        {
            get
            {
                return m_ArcGisHelper;
            }
        }
        #endregion

        #region Tracking
        private void TrackSyncDirection(SyncDirection syncDirection)
        {
            // Any direction other than SyncIn is recorded as sync-out. The user-data map is sent
            // with this mark, which is why TrackExternalDatabase calls it after the helpers that
            // fill the map.
            if (syncDirection == SyncDirection.SyncIn)
            {
                ProjectApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.ModelBuilder_SyncIn, UserDataMap);
            }
            else
            {
                ProjectApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.ModelBuilder_SyncOut, UserDataMap);
            }
        }

        private void AddFeatureUserData(string userDataKey, string userDataValue)
        {
            // Adds rather than sets, so a second entry under the same key in one sync is rejected;
            // SyncModel clears the map first for this reason.
            UserDataMap.Add(userDataKey, userDataValue);
        }

        private void TrackExternalDatabase(SyncDirection syncDirection, IExternalDatabaseLink externalDBlink)
        {
            // The type, GIS ID, missing-node, connectivity and scenario helpers each add one map
            // entry, five in all. TrackSyncDirection comes after them, so the map it sends holds
            // all five; the snapshot mark takes no map.
            TrackExternalDatabaseType(externalDBlink.ExternalDatabaseType.ID);
            TrackGISID(externalDBlink);
            TrackCreateMissingTopologyNode(externalDBlink);
            TrackSpatialConnectivity(externalDBlink);
            TrackScenarioSync(externalDBlink);
            TrackSyncDirection(syncDirection);
            TrackUseSnapshots(externalDBlink.SyncOptions.SnapshotsEnabled);
        }

        private void TrackUseSnapshots(bool snapshotsEnabled)
        {
            // Records a mark only when snapshots are enabled; nothing is recorded when they are
            // off.
            if (snapshotsEnabled)
            {
                ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.ModelBuilder_UseSnapshots);
            }
        }

        private void TrackScenarioSync(IExternalDatabaseLink externalDBlink)
        {
            // Stores the option's enum name, which Enum.GetName gives as null for a value with no
            // name. Only CurrentScenario and NewChildScenario get a feature mark; any other value
            // records the data entry alone.
            AddFeatureUserData("Target Scenario On SynIn", Enum.GetName(typeof(TargetScenarioOnSyncIn), externalDBlink.SyncOptions.TargetScenarioOnSyncIn));
            if (externalDBlink.SyncOptions.TargetScenarioOnSyncIn == TargetScenarioOnSyncIn.CurrentScenario)
            {
                ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.ModelBuilder_SyncInToExistingScenario);
            }
            else if (externalDBlink.SyncOptions.TargetScenarioOnSyncIn == TargetScenarioOnSyncIn.NewChildScenario)
            {
                ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.ModelBuilder_SyncInToNewScenario);
            }
        }

        private void TrackSpatialConnectivity(IExternalDatabaseLink externalDBlink)
        {
            // Booleans are written with the invariant culture as True or False, so the stored text
            // does not depend on the user's locale.
            AddFeatureUserData("Should establish spatial connectivity", externalDBlink.SpatialOptions.ShouldEstablishConnectivitySpatially.ToString(System.Globalization.CultureInfo.InvariantCulture));
            if (externalDBlink.SpatialOptions.ShouldEstablishConnectivitySpatially)
            {
                ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.ModelBuilder_EstablishConnectivitySpatially);
            }
            else
            {
                ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.ModelBuilder_DoNot__EstablishConnectivitySpatially);
            }
        }

        private void TrackCreateMissingTopologyNode(IExternalDatabaseLink externalDBlink)
        {
            AddFeatureUserData("Create missing topology Node", externalDBlink.SpatialOptions.ShouldCreateMissingTopologyNode.ToString(System.Globalization.CultureInfo.InvariantCulture));
            // Unlike the snapshot and scenario helpers, this setting gets a mark whether it is on
            // or off, one mark for each state.
            if (externalDBlink.SpatialOptions.ShouldCreateMissingTopologyNode)
            {
                ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.ModelBuilder_CreateNodesIfNoneFoundAtEndPoint);
            }
            else
            {
                ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.ModelBuilder_DoNot_CreateNodesIfNoneFoundAtEndPoint);
            }
        }

        private void TrackGISID(IExternalDatabaseLink externalDBlink)
        {
            // GIS ID use is detected by an exact, case-sensitive match of the internal key field
            // against one fixed field name; any other value counts as not using it.
            AddFeatureUserData("Using GISID", ((externalDBlink.SyncOptions.InternalKeyField == "HMIModelingElementGISIDs")).ToString(System.Globalization.CultureInfo.InvariantCulture));
            if (externalDBlink.SyncOptions.InternalKeyField == "HMIModelingElementGISIDs")
            {
                ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.ModelBuilder_UsingGISID);
            }
            else
            {
                ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.ModelBuilder_Not_UsingGISID);
            }
        }

        private void TrackExternalDatabaseType(HmEnumExternalDatabaseTypes externalDatabaseType)
        {
            // Records the type's name, then sets a mark for the types that have one of their own.
            AddFeatureUserData("External Database Type", Enum.GetName(typeof(HmEnumExternalDatabaseTypes), externalDatabaseType));
            switch (externalDatabaseType)
            {
                case HmEnumExternalDatabaseTypes.ArcGISGeometricNetwork:
                    ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.ModelBuilder_ExternalDatabaseType_ArcGISGeometricNetwork);
                    break;
                case HmEnumExternalDatabaseTypes.ArcGISGeodatabaseFeatures:
                    ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.ModelBuilder_ExternalDatabaseType_ArcGISGeodatabaseFeatures);
                    break;
                case HmEnumExternalDatabaseTypes.ArcGISGeodatabaseShapefiles:
                    ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.ModelBuilder_ExternalDatabaseType_ArcGISGeodatabaseShapefiles);
                    break;
                case HmEnumExternalDatabaseTypes.OleDB:
                    ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.ModelBuilder_ExternalDatabaseType_OleDB);
                    break;
                case HmEnumExternalDatabaseTypes.Oracle:
                    ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.ModelBuilder_ExternalDatabaseType_Oracle);
                    break;
                case HmEnumExternalDatabaseTypes.SQLServer:
                    ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.ModelBuilder_ExternalDatabaseType_SQLServer);
                    break;
                case HmEnumExternalDatabaseTypes.dBaseIII:
                    ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.ModelBuilder_ExternalDatabaseType_dBaseIII);
                    break;
                case HmEnumExternalDatabaseTypes.dBaseIV:
                    ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.ModelBuilder_ExternalDatabaseType_dBaseIV);
                    break;
                case HmEnumExternalDatabaseTypes.dBase50:
                    ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.ModelBuilder_ExternalDatabaseType_dBase50);
                    break;
                case HmEnumExternalDatabaseTypes.Excel30:
                    ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.ModelBuilder_ExternalDatabaseType_Excel30);
                    break;
                case HmEnumExternalDatabaseTypes.Excel40:
                    ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.ModelBuilder_ExternalDatabaseType_Excel40);
                    break;
                case HmEnumExternalDatabaseTypes.Excel50:
                    ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.ModelBuilder_ExternalDatabaseType_Excel50);
                    break;
                case HmEnumExternalDatabaseTypes.Excel80:
                    ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.ModelBuilder_ExternalDatabaseType_Excel80);
                    break;
                case HmEnumExternalDatabaseTypes.HTMLExport:
                    ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.ModelBuilder_ExternalDatabaseType_HTMLExport);
                    break;
                case HmEnumExternalDatabaseTypes.HTMLImport:
                    ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.ModelBuilder_ExternalDatabaseType_HTMLImport);
                    break;
                case HmEnumExternalDatabaseTypes.AccessJet2x:
                    ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.ModelBuilder_ExternalDatabaseType_AccessJet2x);
                    break;
                case HmEnumExternalDatabaseTypes.AccessJet3x:
                    ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.ModelBuilder_ExternalDatabaseType_AccessJet3x);
                    break;
                case HmEnumExternalDatabaseTypes.AccessJet4x:
                    ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.ModelBuilder_ExternalDatabaseType_AccessJet4x);
                    break;
                case HmEnumExternalDatabaseTypes.ArcGISGeodatabaseCoverages:
                    ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.ModelBuilder_ExternalDatabaseType_ArcGISGeodatabaseCoverages);
                    break;
                case HmEnumExternalDatabaseTypes.AutoCAD:
                    ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.ModelBuilder_ExternalDatabaseType_AutoCAD);
                    break;
                case HmEnumExternalDatabaseTypes.Excel120:
                    ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.ModelBuilder_ExternalDatabaseType_Excel120);
                    break;
                case HmEnumExternalDatabaseTypes.Access2007:
                    ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.ModelBuilder_ExternalDatabaseType_Access2007);
                    break;
                case HmEnumExternalDatabaseTypes.BentleyMap:
                    ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.ModelBuilder_ExternalDatabaseType_BentleyMap);
                    break;

                // These types, and any value not listed, get only the user-data entry and no
                // feature mark.
                case HmEnumExternalDatabaseTypes.FoxPro20:
                case HmEnumExternalDatabaseTypes.FoxPro25:
                case HmEnumExternalDatabaseTypes.FoxPro26:
                case HmEnumExternalDatabaseTypes.FoxPro30:
                case HmEnumExternalDatabaseTypes.FoxProDBC:
                case HmEnumExternalDatabaseTypes.LotusWK1:
                case HmEnumExternalDatabaseTypes.LotusWK3:
                case HmEnumExternalDatabaseTypes.LotusWK4:
                case HmEnumExternalDatabaseTypes.LotusWJ2:
                case HmEnumExternalDatabaseTypes.LotusWJ3:
                case HmEnumExternalDatabaseTypes.Paradox3x:
                case HmEnumExternalDatabaseTypes.Paradox4x:
                case HmEnumExternalDatabaseTypes.Paradox5x:
                case HmEnumExternalDatabaseTypes.Paradox7x:
                break;
                default:
                    break;
            }
        }
        #endregion
        #region Private Members
        private bool SaveCurrentDBConnection(ref string filename, object msgHandler, SaveOptions options)
        {
            try
            {
                // Called by the save dialog with the chosen file. A new manager with no project
                // data, settings directory or path is built just to hold the current link, then
                // written under the same ProjectSettings name that ImportFromFile reads back.
                ExternalDatabaseStorageManager storageManager = new ExternalDatabaseStorageManager(new ExternalDatabaseStorageFile("ProjectSettings", filename));
                HmExternalDBConnectionManager connectionManager = new HmExternalDBConnectionManager(null, null, null, IsStandAloneClient, ArcGISHelper, SnapshotDiffPreviewOptions);
                connectionManager.AddNewConnection(CurrentConnectionLink);
                storageManager.Register(connectionManager);
                storageManager.Write(Syrofen.Support.Storage.StorageWriteContext.Empty);
                return true;
            }
            catch (Exception ex)
            {
                ((IMessageHandler)msgHandler).ShowWarning(ex.Message);
                // Any failure is shown through the handler the dialog passed back, cast to
                // IMessageHandler, and false tells the dialog the save did not happen.
                return false;
            }
        }

        private void LoadAssemblies()
        {
            // Reads the application model through the project, so Project must already be set. The
            // DWG library set-up receives whether the license platform is standalone and the
            // platform's version.
            IApplicationModel projectApplicationModel = Project.ProjectManager.ApplicationModel;
            RealDWGLibrary.InitializeRealDWGDllDirectory(
                projectApplicationModel.Description.LicensePlatformType == LicensingFacade.LicensePlatformType.Standalone,
                projectApplicationModel.Description.PlatformVersion);
        }
        #endregion

        private IDictionary<string, string> m_userDataMap;
        /// <summary>
        /// Created on first use, filled by the tracking helpers during a sync and emptied at the
        /// start of each SyncModel call.
        /// </summary>
        private IDictionary<string, string> UserDataMap
        {
            get
            {
                if (m_userDataMap == null)
                {
                    m_userDataMap = DictionaryLibrary.NewDictionary<string, string>(5);
                }
                return m_userDataMap;
            }
        }

		public string LocalUserSettingsDirectory
		{
			// The settings directory handed to every connection manager and clone built in this
			// class.
			get { return ApplicationModel.Description.LocalUserSettingsDirectory; }
		}
    }
}
