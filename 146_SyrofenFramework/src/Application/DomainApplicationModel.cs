using System;
using System.ComponentModel;
using System.Collections;
using System.IO;

using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Support.Library;
using Syrofen.Support.Storage;
using Syrofen.Support.Support;

using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;

namespace Syrofen.Framework.Application
{
    /// <summary>
    /// This class defines all of the fields that are global to the application
    /// and do not belong to any particular project.
    /// </summary>
    public abstract class DomainApplicationModel : ProjectApplicationModelBase, IDomainApplicationModel
    {
        #region Constructors

        /// <summary>
        /// Runs before any derived constructor body. AddDomainElementsChanged reads
        /// DomainElementEventChannel, whose lazy getter calls the virtual
        /// NewDomainElementEventChannel, so a derived override of that factory runs here before the
        /// derived constructor body has set anything up.
        /// </summary>
        public DomainApplicationModel(object[] args)
            : base(args)
        {
            // Created eagerly because the DomainSelectionEventChannel getter has no null check and
            // simply returns this field.
            m_domainSelectionEventChannel = new DomainSelectionEventChannel();

            // Attaches the change handlers during construction, so element edits reported through
            // any of the three channels mark the project dirty from the first event onward.
            AddDomainElementsChanged();
        }

        #endregion

        #region Save/Load

        /// <summary>
        /// Writes both workspace sets through the storage managers and files that LoadWorkspaces
        /// filled. It reads the private storage properties rather than SharedWorkspaceManager, so
        /// it does not trigger a load itself. The predefined pair was opened with copyFile false,
        /// so that set is written back to the common application settings directory.
        /// </summary>
        public void SaveWorkspaces()
        {
            TraceLibrary.WriteLine(HmTraceLevel.Debug2, this, "SaveWorkspaces", "Save shared customizations...");
            StorageManagerHelper.SaveStorageManager(SharedWorkspaceStorageManager, WorkspaceManagerSharedStorageFile, StorageWriteContext);

            TraceLibrary.WriteLine(HmTraceLevel.Debug2, this, "SaveWorkspaces", "Save predefined customizations...");
            StorageManagerHelper.SaveStorageManager(PredefinedWorkspaceStorageManager, WorkspaceManagerPredefinedStorageFile, StorageWriteContext);
        }

        /// <summary>
        /// Shared queries go to SharedQueries.xml in the local user settings directory. Predefined
        /// queries go to PredefinedQueries.xml in the common directory, because LoadQueryManagers
        /// opened that file with copyFile false.
        /// </summary>
        public void SaveQueryManagers()
        {
            TraceLibrary.WriteLine(HmTraceLevel.Debug2, this, "SaveQueryManagers", "Save shared queries...");
            StorageManagerHelper.SaveStorageManager(SharedQueryStorageManager, SharedQueryStorageFile, StorageWriteContext);

            TraceLibrary.WriteLine(HmTraceLevel.Debug2, this, "SaveQueryManagers", "Save predefined queries...");
            StorageManagerHelper.SaveStorageManager(PredefinedQueryStorageManager, PredefinedQueryStorageFile, StorageWriteContext);
        }

        /// <summary>
        /// Writes through the pair made by LoadNamedViewManager, which points at NamedViews.xml in
        /// the common application settings directory.
        /// </summary>
        public void SaveNamedViewManagers()
        {
            TraceLibrary.WriteLine(HmTraceLevel.Debug2, this, "SaveNamedViewManagers", "Save named views...");
            StorageManagerHelper.SaveStorageManager(NamedViewStorageManager, NamedViewStorageFile, StorageWriteContext);
        }


        /// <summary>
        /// Uses the fields directly rather than the private properties; both are filled by
        /// LoadPropertyGridSearchHistory and point at SearchHistory.xml in the local user settings
        /// directory.
        /// </summary>
        public void SavePropertyGridSearchHistory()
        {
            TraceLibrary.WriteLine(HmTraceLevel.Debug2, this, "SavePropertyGridSearchHistory", "Save property-grid search history...");
            StorageManagerHelper.SaveStorageManager(m_propertyGridSearchHistoryStorageManager, m_searchHistoryStorageFile, StorageWriteContext);
        }

        /// <summary>
        /// Writes ShapefileFieldNameMapper.xml in the local user settings directory, the file that
        /// LoadShapefileFieldNameMapper read from.
        /// </summary>
        public void SaveShapefileFieldNameMapper()
        {
            TraceLibrary.WriteLine(HmTraceLevel.Debug2, this, "SaveShapefilefileNameMapper", "Save shape file mapper...");
            StorageManagerHelper.SaveStorageManager(ShapefileFieldNameMapperStorageManager, ShapefileFieldNameMapperStorageFile, StorageWriteContext);
        }

        /// <summary>
        /// Settings files are written first, then the shared flex tables are committed, and only
        /// then does the base class stop, so all of this runs while base-class state is still
        /// available. Only the four save methods called here run on stop.
        /// </summary>
        public override void Stop(ProjectProperties app)
        {
            SaveWorkspaces();
            SaveQueryManagers();
            SaveNamedViewManagers();
            SavePropertyGridSearchHistory();

            // Save FlexTable Changes if any.
            TraceLibrary.WriteLine(HmTraceLevel.Debug2, this, "Stop", "Save FlexTables...");
            SharedFlexTableManager.Commit();

            base.Stop(app);
        }

        /// <summary>
        /// Implement to support refreshing of all domain elements.
        /// </summary>
        public void NotifyRefreshAllDomainElements()
        {
            // Requires a current project that implements IDomainProject: the direct cast throws
            // InvalidCastException for any other type, and a null project fails on the
            // DomainDataSet access.
            IDomainProject domainProject = (IDomainProject)ProjectManager.CurrentProject;
            DomainElementTypeCollection domainelementtypecollection = domainProject.DomainDataSet.DomainDataSetType().DomainElementTypes(false);

            // Sends one refresh notification per element type, in collection order, each carrying
            // that type's Id and the same project; with three element types the channel receives
            // three calls.
            for (int l = 0; l < domainelementtypecollection.Count; l++)
            {
                DomainElementEventChannel.NotifyElementsRefresh(domainelementtypecollection[l].Id, domainProject);
            }
        }


        /// <summary>
        /// Use to indicate when all elements have been removed with no event.
        /// </summary>
        public void NotifyResetAllDomainElements()
        {
            // Same precondition as the refresh method: the current project must be a non-null
            // IDomainProject.
            IDomainProject domainProject = (IDomainProject)ProjectManager.CurrentProject;
            DomainElementTypeCollection domainelementtypecollection = domainProject.DomainDataSet.DomainDataSetType().DomainElementTypes(false);

            for (int l = 0; l < domainelementtypecollection.Count; l++)
            {
                // Mirrors the refresh loop; the two methods differ only in sending
                // NotifyElementsReset instead of NotifyElementsRefresh for each type.
                DomainElementEventChannel.NotifyElementsReset(domainelementtypecollection[l].Id, domainProject);
            }
        }
        #endregion

        #region Get Stuff

        /// <summary>
        /// Returns a new empty collection on every call, so callers never share or modify a common
        /// instance; derived classes override this to list their own element type ids.
        /// </summary>
        public virtual HmIDCollection DomainElementTypeIds
        {
            get
            {
                return new HmIDCollection();
            }
        }

        #endregion

        #region Misc

        /// <summary>
        /// Checks to see if there are elements remaining.
        /// </summary>
        /// <param name="elementTypeId">Element type id</param>
        /// <param name="project">Project</param>
        private void CheckDomainElementAvailabilityStatus(int elementTypeId, IDomainProject project)
        {
            // Only DomainProjectBase carries the availability monitor used below, so other
            // IDomainProject implementations and a null project (for which the is-test is false)
            // are ignored.
            if (!(project is DomainProjectBase))
                return;

            DomainProjectBase domainProject = (DomainProjectBase)project;
            ElementAvailabilityChangeType elementAvailabilityChangeType;
            // The monitor decides whether availability changed for this element type and fills
            // elementAvailabilityChangeType; that value is read only when hasChanged is true.
            bool hasChanged = domainProject.DomainElementAvailabilityMonitor.UpdateAvailability(domainProject.DomainDataSet,
                                                                                             elementTypeId,
                                                                                             out elementAvailabilityChangeType);

            // Listeners hear about availability only when the monitor reports a change, not on
            // every add or remove.
            if (hasChanged)
            {
                DomainElementAvailabilityEventChannel.NotifyElementAvailabilityChanged(elementTypeId, elementAvailabilityChangeType, domainProject);
            }
        }

        #endregion

        /// <summary>
        /// New projects default to Database mode unless a derived class overrides this property.
        /// </summary>
        protected override ProjectMode DefaultProjectMode
        {
            get
            {
                return ProjectMode.Database;
            }
        }

        #region Misc Events

        /// <summary>
        /// The domain channel gets the handler that also re-checks availability; the support and
        /// modeling channels only mark the project dirty. Reading DomainElementEventChannel here
        /// creates that channel through its lazy getter.
        /// </summary>
        private void AddDomainElementsChanged()
        {
            DomainElementEventChannel.ElementsChanged += new DomainElementsChangeHandler(HandleDomainElementsChanged);
            SupportElementEventChannel.ElementsChanged += new DomainElementsChangeHandler(SupportElementEventChannel_ElementsChanged);
            ModelingElementEventChannel.ElementsChanged += new DomainElementsChangeHandler(ModelingElementEventChannel_ElementsChanged);
        }

        /// <summary>
        /// Filters to the five change types listed; any other ElementChangeType hits default and
        /// returns without touching the project. For example, ElementsAdded falls through the
        /// stacked case labels to break and reaches MakeDirty.
        /// </summary>
        private void HandleElementsChanged(object aoSender, DomainElementsChangedEventArgs adecea)
        {
            switch (adecea.ElementChangeType)
            {
                case ElementChangeType.ElementsModified:
                case ElementChangeType.ElementsAdded:
                case ElementChangeType.ElementsRemoved:
                case ElementChangeType.ElementsReset:
                case ElementChangeType.Refresh:
                    break;
                default:
                    return;
            }

            // The as-cast leaves project null when the event carries no project or one not derived
            // from ProjectBase, and such events are skipped.
            ProjectBase project = adecea.Project as ProjectBase;
            if (project != null)
            {
                project.MakeDirty();
            }
        }

        /// <summary>
        /// Dirtiness is handled first, then availability is re-checked for the four change types
        /// that can alter which elements exist. ElementsModified marks the project dirty but is
        /// absent from the second switch, so it never triggers an availability check.
        /// </summary>
        private void HandleDomainElementsChanged(object aoSender, DomainElementsChangedEventArgs adecea)
        {
            HandleElementsChanged(aoSender, adecea);

            switch (adecea.ElementChangeType)
            {
                case ElementChangeType.ElementsAdded:
                case ElementChangeType.ElementsRemoved:
                case ElementChangeType.ElementsReset:
                case ElementChangeType.Refresh:
                    // Uses the event's own element type and project rather than
                    // ProjectManager.CurrentProject.
                    CheckDomainElementAvailabilityStatus(adecea.ElementTypeID, adecea.Project);
                    break;
            }
        }

        /// <summary>
        /// Support-element changes share the dirty-marking logic but never trigger an availability
        /// check.
        /// </summary>
        private void SupportElementEventChannel_ElementsChanged(object sender, DomainElementsChangedEventArgs e)
        {
            HandleElementsChanged(sender, e);
        }

        private void ModelingElementEventChannel_ElementsChanged(object sender, DomainElementsChangedEventArgs e)
        {
            HandleElementsChanged(sender, e);
        }

        #endregion

        #region Extensibility hooks

        /// <summary>
        /// Implement this method in a derived class if you want to use an extended global user options class.
        /// </summary>
        protected override GlobalUserOptionsSettingsFile NewGlobalUserOptionsSettingsFile(string astringDirectory)
        {
            // Supplies the domain-specific settings file to the base class, passing the directory
            // through unchanged.
            return new DomainGlobalUserOptionsSettingsFile(astringDirectory);
        }
        /// <summary>
        /// Implement this method in a derived class if you want to use an extended query element manager class
        /// that does more/different stuff.
        /// </summary>
        /// <returns>A QueryElementManager of the appropriate type.</returns>
        protected virtual QueryElementManager NewQueryElementManager(QueryElementManagerType aqueryElementManagerType)
        {
            // Called twice per load, once per manager type; an override must honour the passed
            // type, since LoadQueryManagers uses it to tell the shared manager from the predefined
            // one.
            return new QueryElementManager(aqueryElementManagerType);
        }


        /// <summary>
        /// Implement in a derived class to make a GraphDefaultsManager that works with the specific modeling application.
        /// </summary>
        protected virtual GraphDefaultsManager NewGraphDefaultsManager()
        {
            // LoadGraphDefaultsManager registers and reads whatever this returns, so an override
            // decides which manager GraphDefaults.xml is loaded into.
            return new NullGraphDefaultsManager();
        }
        /// <summary>
        /// Implement in a derived class to make a CommonGraphFieldsManager that works with the specific modeling application.
        /// </summary>
        protected virtual GraphDefaultsManager NewCommonGraphFieldsManager()
        {
            // Called three times per LoadCommonGraphFields run: for the live manager, for the
            // factory-defaults updater and for the reloaded live manager. It must therefore return
            // a new instance on each call.
            return new NullGraphDefaultsManager();
        }
        /// <summary>
        /// Implement in a derived class to make a ProfileAttributeDefaultsManager that works with the specific modeling application.
        /// </summary>
        protected virtual ProfileAttributeDefaultsManager NewProfileAttributeDefaultsManager()
        {
            // The returned manager is registered with its storage manager and filled from
            // ProfileAttributeDefaults.xml by LoadProfileAttributeDefaultsManager.
            return new NullProfileAttributeDefaultsManager();
        }

        /// <summary>
        /// Implement to get a ElementHandler for the application.
        /// </summary>
        /// <returns></returns>
        protected virtual DomainElementEventChannel NewDomainElementEventChannel()
        {
            // Called at most once per instance through the lazy getter, the first time from the
            // constructor.
            return new DomainElementEventChannel();
        }

        /// <summary>
        /// Implement to get a Domain element availability event channel for the application.
        /// </summary>
        /// <returns></returns>
        protected virtual DomainElementAvailabilityEventChannel NewDomainElementAvailabilityEventChannel()
        {
            // Called on the first read of DomainElementAvailabilityEventChannel, which may happen
            // at the first reported availability change.
            return new DomainElementAvailabilityEventChannel();
        }

        /// <summary>
        /// Implement to get a ShowDockingManagerEventChannel for the application.
        /// </summary>
        /// <returns></returns>
        protected virtual ShowDockingManagerRequestedEventChannel NewShowDockingManagerRequestedEventChannel()
        {
            // Called once, on the first read of ShowDockingManagerRequestedEventChannel.
            return new ShowDockingManagerRequestedEventChannel();
        }

        /// <summary>
        /// Implement to get a PropertyGridFieldsRequestedEventChannel for the application.
        /// </summary>
        /// <returns></returns>
        protected virtual PropertyGridFieldsRequestedEventChannel NewPropertyGridFieldsRequestedEventChannel()
        {
            // Called once, on the first read of PropertyGridFieldsRequestedEventChannel.
            return new PropertyGridFieldsRequestedEventChannel();
        }

        #endregion

        #region Parameters
        #region Loading

        /// <summary>
        /// Builds a storage file and manager for one settings file and reads that file into
        /// storageElement, handing both back through the ref parameters so the caller's fields can
        /// later be passed to the Save methods. With copyFile true the file lives in the local user
        /// settings directory and is seeded from the common copy when only that exists; with
        /// copyFile false the common copy is used directly. Example: SharedQueries.xml present only
        /// in the common directory is copied locally on first run and read from there; later runs
        /// find the local copy and skip the copy, keeping user edits.
        /// </summary>
        protected void LoadManagerStorageElement(string storageFileLabel,
            string storageFilename,
            ref IStorageManager storageManager,
            ref IStorageFile storageFile,
            IStorageElement storageElement,
            bool shouldRegister,
            bool copyFile)
        {
            // storageFileName holds the local user settings directory; storageFile_loc and
            // storageFile_aps are the same file name under the local and common directories.
            String storageFileName = this.Description.LocalUserSettingsDirectory;
            String storageFile_loc = Path.Combine(storageFileName, storageFilename);
            String storageFile_aps = Path.Combine(this.Description.CommonApplicationSettingsDirectory, storageFilename);
            // Copies only when a local file is wanted, the common copy exists and no local copy
            // exists yet, so an existing local file is never overwritten.
            if (copyFile && File.Exists(storageFile_aps) && !File.Exists(storageFile_loc))
            {
                //If storage file exists in common app settings directory, but not in local settings, 
                //copy common app settings file into local app settings directory.
                File.Copy(storageFile_aps, storageFile_loc);
                // File.Copy keeps the source file's attributes, so this clears any read-only flag
                // carried over from the common directory before the local copy is written to.
                FileLibrary.SetReadWriteSafely(storageFile_loc);
            }
            else if (!copyFile)
            {
                // Predefined sets point straight at the common-directory file; nothing is copied,
                // and later saves through the returned manager write to that file.
                storageFile_loc = Path.Combine(this.Description.CommonApplicationSettingsDirectory, storageFilename);
            }
            // continue with loading from the local settings directory (or fresh file)
            storageFile = new XmlStorageFileBase(storageFileLabel, storageFile_loc);
            // The ref outputs are assigned before any write or read, so the caller's fields
            // already hold the new file and manager when the steps below run.
            storageManager = new StorageManagerBase(storageFile);

            // Reached when neither copy existed or, with copyFile false, when the common file is
            // missing; in the latter case the initial file is written into the common directory.
            if (!File.Exists(storageFile_loc))
            {
                // because the reader will not create a file if one doesn't exist
                StorageManagerHelper.SaveStorageManager(storageManager, storageFile, StorageWriteContext);
            }

            // Runs whether or not a copy just happened, so an existing local file that had become
            // read-only is also reset before reading.
            if (copyFile)
            {
                // set the local settings file to read/write file because we want to write it.
                FileLibrary.SetReadWriteSafely(storageFile_loc);
            }

            // shouldRegister is forwarded unchanged; LoadGraphDefaultsManager and
            // LoadProfileAttributeDefaultsManager build their own storage, register explicitly and
            // pass false instead.
            StorageManagerHelper.ReadStorageManager(storageManager, storageFile, storageElement, StorageWriteContext, shouldRegister);
        }

        /// <summary>
        /// Returns null by default and is not cached: ViewAssociationsEventChannelBase calls this
        /// on every access, so an override that creates a channel must keep its own instance to
        /// return the same one each time.
        /// </summary>
        protected virtual IViewAssociationsEventChannelBase GetViewAssociationsEventChannelBase()
        {
            return null;
        }

        #endregion



        /// <summary>
        /// The support, modeling, search-results and scenario channels are created with the
        /// instance, and their getters return them without null checks; the domain, availability,
        /// docking and property-grid channels start null and are made by virtual factories on first
        /// access.
        /// </summary>
        private Syrofen.Framework.Support.SupportElementEventChannel m_supportelementeventchannel = new SupportElementEventChannel();
        private Syrofen.Framework.Support.ModelingElementEventChannel m_modelingelementeventchannel = new ModelingElementEventChannel();
        private Syrofen.Framework.Support.DomainElementEventChannel m_domainelementeventchannel;
        private Syrofen.Framework.Support.DomainElementAvailabilityEventChannel m_domainelementavailabilityeventchannel;
        private Syrofen.Framework.Support.ISearchResultsEventChannel m_searchResultsEventChannel = new SearchResultsEventChannel();
        private Syrofen.Framework.Support.ShowDockingManagerRequestedEventChannel m_showDockingManagerEventChannel;
        private Syrofen.Framework.Support.PropertyGridFieldsRequestedEventChannel m_filterPropertyGridRequestedEventChannel;
        /// <summary>
        /// Set in the constructor.
        /// </summary>
        private Syrofen.Framework.Support.DomainSelectionEventChannel m_domainSelectionEventChannel;
        private Syrofen.Framework.Support.ScenarioEventChannel m_scenarioEventChannel = new ScenarioEventChannel();
        /// <summary>
        /// Filled on first access by the abstract NewNumericFormatterMap.
        /// </summary>
        private Hashtable m_numericFormatterMap;
        /// <summary>
        /// The shared and predefined query managers are loaded together; once either field is
        /// non-null, neither getter loads again.
        /// </summary>
        private QueryElementManager m_managerQueryShared;
        private QueryElementManager m_managerQueryPredefined;
        private IWorkspaceManager m_managerSharedWorkspace;
        private IWorkspaceManager m_managerPredefinedWorkspace;
        private Syrofen.Framework.Manager.GraphDefaultsManager m_GraphDefaultsManager;
        private Syrofen.Framework.Manager.GraphDefaultsManager m_commonGraphFieldsManager;
        private Syrofen.Framework.Manager.ProfileAttributeDefaultsManager m_ProfileAttributeDefaultsManager;
        /// <summary>
        /// Filled by LoadNamedViewManager on the first read of NamedViewManager.
        /// </summary>
        private Syrofen.Framework.Manager.NamedViewsElementManager m_managerNamedView;

        private Syrofen.Framework.Support.PropertyGridSearchHistoryHandler m_propertyGridSearchHistoryHandler;
        private ExternalToolElementManager m_managerExternalTools;
        private Syrofen.Framework.Support.ShapefileFieldNameMapper m_shapefileFieldNameMapper;

        /// <summary>
        /// Storage files and storage managers come in pairs, one pair per settings file. The Load
        /// methods fill each pair and the Save methods write through the same pair, so both fields
        /// must be replaced together.
        /// </summary>
        private Syrofen.Support.Storage.IStorageFile m_fileSharedQuery;
        private Syrofen.Support.Storage.IStorageFile m_filePredefinedQuery;
        private Syrofen.Support.Storage.IStorageFile m_fileNamedViews;
        private Syrofen.Support.Storage.IStorageFile m_searchHistoryStorageFile;
        private Syrofen.Support.Storage.IStorageFile m_fileGraphDefaults;
        private Syrofen.Support.Storage.IStorageFile m_fileCommonGraphFields;
        private Syrofen.Support.Storage.IStorageFile m_fileProfileAttributeDefaults;
        private Syrofen.Support.Storage.IStorageFile m_fileshapefileFieldNameMapper;
        private Syrofen.Support.Storage.IStorageFile m_fileSharedWorkspace;
        private Syrofen.Support.Storage.IStorageFile m_filePredefinedWorkspace;

        private Syrofen.Framework.Support.PropertyGridSearchHistoryStorageElement m_propertyGridSearchHistoryStorageElement;

        private Syrofen.Support.Storage.IStorageManager m_managerStorageSharedQuery;
        private Syrofen.Support.Storage.IStorageManager m_managerStoragePredefinedQuery;
        private Syrofen.Support.Storage.IStorageManager m_managerStorageNamedView;
        private Syrofen.Support.Storage.IStorageManager m_propertyGridSearchHistoryStorageManager;
        private Syrofen.Support.Storage.IStorageManager m_managerStorageGraphDefaults;
        private Syrofen.Support.Storage.IStorageManager m_managerCommonGraphFields;
        private Syrofen.Support.Storage.IStorageManager m_managerStorageProfileAttributeDefaults;
        private Syrofen.Support.Storage.IStorageManager m_managerStorageShapefileFieldNameMapper;
        private Syrofen.Support.Storage.IStorageManager m_managerStorageSharedWorkspace;
        private Syrofen.Support.Storage.IStorageManager m_managerStoragePredefinedWorkspace;

        private ReportSectionFactoryBase m_reportSectionFactory;

        /// <summary>
        /// Only stored and returned through IsCustomizationUpdated; nothing in this class sets it.
        /// </summary>
        private bool m_boolIsCustomizationUpdated;

        #endregion

        /// <summary>
        /// Supplied by the derived application; this class never reads it.
        /// </summary>
        public abstract IEditorModelFactory EditorModelFactory
        {
            get;
        }

        public abstract IReportFormModelFactory ReportFormModelFactory
        {
            get;
        }


        #region Instantiation methods

        /// <summary>
        /// Called once, from NumericFormatterMap on first access.
        /// </summary>
        protected abstract Hashtable NewNumericFormatterMap();

        protected abstract ReportSectionFactoryBase NewReportSectionFactory();
        #endregion

        /// <summary>
        /// Created once, on first read, through the abstract NewReportSectionFactory and kept for
        /// the life of the instance.
        /// </summary>
        public ReportSectionFactoryBase ReportSectionFactory
        {
            get
            {
                if (m_reportSectionFactory == null)
                {
                    m_reportSectionFactory = NewReportSectionFactory();
                }
                return m_reportSectionFactory;
            }
        }

        #region information about stuff

        /// <summary>
        /// The constructor's handler setup is the first reader, so this channel exists from
        /// construction on.
        /// </summary>
        public DomainElementEventChannel DomainElementEventChannel
        {
            get
            {
                if (m_domainelementeventchannel == null)
                {
                    m_domainelementeventchannel = NewDomainElementEventChannel();
                }
                return m_domainelementeventchannel;
            }
        }

        /// <summary>
        /// Event channel for if elements are available.
        /// </summary>
        public DomainElementAvailabilityEventChannel DomainElementAvailabilityEventChannel
        {
            get
            {
                if (m_domainelementavailabilityeventchannel == null)
                {
                    m_domainelementavailabilityeventchannel = NewDomainElementAvailabilityEventChannel();
                }
                return m_domainelementavailabilityeventchannel;
            }
        }
        /// <summary>
        /// Event channel to handle shwing a docking manager, makes it easier to add the feature without lots of object references.
        /// </summary>
        public ShowDockingManagerRequestedEventChannel ShowDockingManagerRequestedEventChannel
        {
            get
            {
                if (m_showDockingManagerEventChannel == null)
                {
                    m_showDockingManagerEventChannel = NewShowDockingManagerRequestedEventChannel();
                }
                return m_showDockingManagerEventChannel;
            }
        }


        /// <summary>
        /// Event channel to handle when the property grid fields are used.
        /// </summary>
        public PropertyGridFieldsRequestedEventChannel PropertyGridFieldsRequestedEventChannel
        {
            get
            {
                if (m_filterPropertyGridRequestedEventChannel == null)
                {
                    m_filterPropertyGridRequestedEventChannel = NewPropertyGridFieldsRequestedEventChannel();
                }
                return m_filterPropertyGridRequestedEventChannel;
            }
        }

        /// <summary>
        /// Backed by an eagerly created field, so this getter and the ones below it never return
        /// null and never call a factory.
        /// </summary>
        public SupportElementEventChannel SupportElementEventChannel
        {
            get
            {
                return m_supportelementeventchannel;
            }
        }

        public ModelingElementEventChannel ModelingElementEventChannel
        {
            get
            {
                return m_modelingelementeventchannel;
            }
        }

        public DomainSelectionEventChannel DomainSelectionEventChannel
        {
            get
            {
                return m_domainSelectionEventChannel;
            }
        }

        public ISearchResultsEventChannel SearchResultsEventChannel
        {
            get
            {
                return m_searchResultsEventChannel;
            }
        }

        public ScenarioEventChannel ScenarioEventChannel
        {
            get
            {
                return m_scenarioEventChannel;
            }
        }

        #endregion

        #region numeric formatter map

        public Hashtable NumericFormatterMap
        {
            get
            {
                if (m_numericFormatterMap == null)
                {
                    m_numericFormatterMap = NewNumericFormatterMap();
                }
                return m_numericFormatterMap;
            }
        }

        #endregion

        #region Graph Defaults Manager
        /// <summary>
        /// The first read builds, registers and reads GraphDefaults.xml from the local user
        /// settings directory; later reads return the cached manager.
        /// </summary>
        public GraphDefaultsManager GraphDefaultsManager
        {
            get
            {
                if (m_GraphDefaultsManager == null)
                {
                    LoadGraphDefaultsManager();
                }
                return m_GraphDefaultsManager;
            }
        }

        /// <summary>
        /// The first read runs the whole merge in LoadCommonGraphFields, which needs an open
        /// IDomainProject as the current project.
        /// </summary>
        public GraphDefaultsManager CommonGraphFieldsManager
        {
            get
            {
                if (m_commonGraphFieldsManager == null)
                { LoadCommonGraphFields(); }
                return m_commonGraphFieldsManager;
            }
        }

        #endregion

        #region Profile Attribute Defaults Manager

        /// <summary>
        /// The first read builds, registers and reads ProfileAttributeDefaults.xml from the local
        /// user settings directory.
        /// </summary>
        public ProfileAttributeDefaultsManager ProfileAttributeDefaultsManager
        {
            get
            {
                if (m_ProfileAttributeDefaultsManager == null)
                {
                    LoadProfileAttributeDefaultsManager();
                }
                return m_ProfileAttributeDefaultsManager;
            }
        }
        #endregion

        #region Named query/data definition (formerly sort/filter) methods

        /// <summary>
        /// Whichever query getter is read first loads both managers; the other getter then finds
        /// its field already filled and returns it.
        /// </summary>
        public QueryElementManager SharedQueryManager
        {
            get
            {
                if ((m_managerQueryShared == null) && (m_managerQueryPredefined == null))
                {
                    LoadQueryManagers();
                }
                return m_managerQueryShared;
            }
        }

        public QueryElementManager PredefinedQueryManager
        {
            get
            {
                if ((m_managerQueryShared == null) && (m_managerQueryPredefined == null))
                {
                    LoadQueryManagers();
                }
                return m_managerQueryPredefined;
            }
        }

        /// <summary>
        /// Private pass-through accessors over the storage fields; the CommonGraphFields file and
        /// storage manager are the only pair that derived classes can reach.
        /// </summary>
        private IStorageFile SharedQueryStorageFile
        {
            get
            {
                return m_fileSharedQuery;
            }
            set
            {
                m_fileSharedQuery = value;
            }
        }

        private IStorageFile PredefinedQueryStorageFile
        {
            get
            {
                return m_filePredefinedQuery;
            }
            set
            {
                m_filePredefinedQuery = value;
            }
        }

        private IStorageFile NamedViewStorageFile
        {
            get
            {
                return m_fileNamedViews;
            }
            set
            {
                m_fileNamedViews = value;
            }
        }

        private IStorageFile GraphDefaultsStorageFile
        {
            get
            {
                return m_fileGraphDefaults;
            }
            set
            {
                m_fileGraphDefaults = value;
            }
        }

        protected IStorageFile CommonGraphFieldsStorageFile
        {
            get
            {
                return m_fileCommonGraphFields;
            }
            set
            {
                m_fileCommonGraphFields = value;
            }
        }

        /// <summary>
        /// Read-only here; the manager is replaced only through the ref parameter of
        /// LoadManagerStorageElement.
        /// </summary>
        protected IStorageManager CommonGraphFieldsStorageManager
        {
            get
            {
                return m_managerCommonGraphFields;
            }
        }

        private IStorageFile ProfileAttributeDefaultsStorageFile
        {
            get
            {
                return m_fileProfileAttributeDefaults;
            }
            set
            {
                m_fileProfileAttributeDefaults = value;
            }
        }

        private IStorageFile ShapefileFieldNameMapperStorageFile
        {
            get
            {
                return m_fileshapefileFieldNameMapper;
            }
            set
            {
                m_fileshapefileFieldNameMapper = value;
            }
        }

        private IStorageFile WorkspaceManagerSharedStorageFile
        {
            get
            {
                return m_fileSharedWorkspace;
            }
            set
            {
                m_fileSharedWorkspace = value;
            }
        }

        private IStorageFile WorkspaceManagerPredefinedStorageFile
        {
            get
            {
                return m_filePredefinedWorkspace;
            }
            set
            {
                m_filePredefinedWorkspace = value;
            }
        }

        private IStorageManager SharedQueryStorageManager
        {
            get
            {
                return m_managerStorageSharedQuery;
            }
            set
            {
                m_managerStorageSharedQuery = value;
            }
        }

        private IStorageManager PredefinedQueryStorageManager
        {
            get
            {
                return m_managerStoragePredefinedQuery;
            }
            set
            {
                m_managerStoragePredefinedQuery = value;
            }
        }

        private IStorageManager NamedViewStorageManager
        {
            get
            {
                return m_managerStorageNamedView;
            }
            set
            {
                m_managerStorageNamedView = value;
            }
        }

        private IStorageFile SearchHistoryStorageFile
        {
            get
            {
                return m_searchHistoryStorageFile;
            }
            set
            {
                m_searchHistoryStorageFile = value;
            }
        }

        private IStorageManager PropertyGridSearchHistoryStorageManager
        {
            get
            {
                return m_propertyGridSearchHistoryStorageManager;
            }
            set
            {
                m_propertyGridSearchHistoryStorageManager = value;
            }
        }

        private PropertyGridSearchHistoryStorageElement PropertyGridSearchHistoryStorageElement
        {
            get
            {
                return m_propertyGridSearchHistoryStorageElement;
            }
            set
            {
                m_propertyGridSearchHistoryStorageElement = value;
            }
        }


        private IStorageManager GraphDefaultsStorageManager
        {
            get
            {
                return m_managerStorageGraphDefaults;
            }
            set
            {
                m_managerStorageGraphDefaults = value;
            }
        }

        private IStorageManager ProfileAttributeDefaultsStorageManager
        {
            get
            {
                return m_managerStorageProfileAttributeDefaults;
            }
            set
            {
                m_managerStorageProfileAttributeDefaults = value;
            }
        }


        private IStorageManager ShapefileFieldNameMapperStorageManager
        {
            get
            {
                return m_managerStorageShapefileFieldNameMapper;
            }
            set
            {
                m_managerStorageShapefileFieldNameMapper = value;
            }
        }

        private IStorageManager SharedWorkspaceStorageManager
        {
            get
            {
                return m_managerStorageSharedWorkspace;
            }
            set
            {
                m_managerStorageSharedWorkspace = value;
            }
        }

        private IStorageManager PredefinedWorkspaceStorageManager
        {
            get
            {
                return m_managerStoragePredefinedWorkspace;
            }
            set
            {
                m_managerStoragePredefinedWorkspace = value;
            }
        }
        #endregion

        /// <summary>
        /// Either workspace getter loads both sets through LoadWorkspaces; afterwards both fields
        /// are set and neither getter loads again.
        /// </summary>
        public IWorkspaceManager SharedWorkspaceManager
        {
            get
            {
                if (m_managerPredefinedWorkspace == null
                    && m_managerSharedWorkspace == null)
                {
                    LoadWorkspaces();
                }
                return m_managerSharedWorkspace;
            }
        }

        public IWorkspaceManager PredefinedWorkspaceManager
        {
            get
            {
                if (m_managerPredefinedWorkspace == null
                    && m_managerSharedWorkspace == null)
                {
                    LoadWorkspaces();
                }
                return m_managerPredefinedWorkspace;
            }
        }

        #region Named View Methods

        /// <summary>
        /// Gets the named view manager.
        /// </summary>
        /// <value>The named view manager.</value>
        public NamedViewsElementManager NamedViewManager
        {
            get
            {
                // Loads on the first read and returns the cached manager afterwards.
                if (m_managerNamedView == null)
                { LoadNamedViewManager(); }
                return m_managerNamedView;
            }
        }
        #endregion

        #region PropertyGridSearchHistoryHandler
        public PropertyGridSearchHistoryHandler PropertyGridSearchHistoryHandler
        {
            get
            {
                if (m_propertyGridSearchHistoryHandler == null)
                {
                    LoadPropertyGridSearchHistory();
                }
                return m_propertyGridSearchHistoryHandler;
            }
        }
        #endregion PropertyGridSearchHistoryHandler

        #region External Tool Manager
        public ExternalToolElementManager ExternalToolManager
        {
            get
            {
                // Loaded from the local user settings directory through the manager's own
                // FromDirectory rather than a storage manager, so no Save method in this class
                // writes it.
                if (m_managerExternalTools == null)
                { m_managerExternalTools = ExternalToolElementManager.FromDirectory(Description.LocalUserSettingsDirectory); }
                return m_managerExternalTools;
            }
        }
        #endregion

        #region Shapefile Field Name Mapper
        /// <summary>
        /// Gets an instance of the shapefile field name mapper.
        /// </summary>
        public ShapefileFieldNameMapper ShapefileFieldNameMapper
        {
            get
            {
                // The first read seeds and reads ShapefileFieldNameMapper.xml through
                // LoadShapefileFieldNameMapper.
                if (m_shapefileFieldNameMapper == null)
                {
                    LoadShapefileFieldNameMapper();
                }
                return m_shapefileFieldNameMapper;
            }
        }
        #endregion Shapefile Field Name Mapper

        #region Load Methods

        /// <summary>
        /// Public, so calling it again replaces the handler, storage element, storage manager and
        /// file with fresh ones read from disk; code still holding the previous handler keeps that
        /// old object.
        /// </summary>
        public void LoadPropertyGridSearchHistory()
        {
            m_propertyGridSearchHistoryHandler = new PropertyGridSearchHistoryHandler();
            // The storage element is built around the new handler and is what the storage manager
            // reads into.
            m_propertyGridSearchHistoryStorageElement = new PropertyGridSearchHistoryStorageElement(m_propertyGridSearchHistoryHandler);

            LoadManagerStorageElement("PropertyGrid Search History",
                "SearchHistory.xml",
                ref m_propertyGridSearchHistoryStorageManager,
                ref m_searchHistoryStorageFile,
                m_propertyGridSearchHistoryStorageElement, true, true);
        }

        /// <summary>
        /// Both managers are created before either file is read, so the two fields become non-null
        /// together and the getters' shared null check cannot trigger a second load.
        /// </summary>
        private void LoadQueryManagers()
        {
            this.m_managerQueryShared = NewQueryElementManager(QueryElementManagerType.Shared);
            this.m_managerQueryPredefined = this.NewQueryElementManager(QueryElementManagerType.Predefined);

            LoadManagerStorageElement("Shared Query Manager", "SharedQueries.xml",
                ref m_managerStorageSharedQuery, ref m_fileSharedQuery, m_managerQueryShared, true, true);


            // copyFile false: predefined queries are read straight from the common directory with
            // no local copy.
            LoadManagerStorageElement("Predefined Query manager",
                "PredefinedQueries.xml", ref m_managerStoragePredefinedQuery, ref m_filePredefinedQuery,
                m_managerQueryPredefined, true, false);


            // Set after the read, so loading can populate the manager before it is marked not
            // editable.
            this.m_managerQueryPredefined.IsEditable = false;
        }

        private void LoadWorkspaces()
        {
            // GetDomainDataSet is passed as a method group, not called, so each manager asks for
            // the data set when it needs it and gets whichever project is current then, or null.
            this.m_managerSharedWorkspace = new WorkspaceManager(WorkspaceManagerType.Shared, GetDomainDataSet, true);

            this.m_managerPredefinedWorkspace = new WorkspaceManager(WorkspaceManagerType.FactoryDefined, GetDomainDataSet, false);

            LoadManagerStorageElement("Shared Customizations", "SharedWorkspaces.xml",
                ref m_managerStorageSharedWorkspace, ref m_fileSharedWorkspace, this.m_managerSharedWorkspace,
                true, true);

            // copyFile false: factory-defined workspaces are read from the common directory, and
            // SaveWorkspaces later writes them back there.
            LoadManagerStorageElement("Factory Defined Customizations", "PredefinedWorkspaces.xml",
                ref m_managerStoragePredefinedWorkspace, ref m_filePredefinedWorkspace, m_managerPredefinedWorkspace,
                true, false);
        }

        /// <summary>
        /// Reads NamedViews.xml straight from the common directory; unlike
        /// LoadManagerStorageElement, it writes no initial file when that file is missing.
        /// </summary>
        private void LoadNamedViewManager()
        {
            m_managerNamedView = new NamedViewsElementManager();
            NamedViewStorageFile = new XmlStorageFileBase("Named Views Manager", Path.Combine(Description.CommonApplicationSettingsDirectory, "NamedViews.xml"));
            NamedViewStorageManager = new StorageManagerBase(NamedViewStorageFile, 1);
            // m_managerNamedView is already set at this point, so reading NamedViewManager returns
            // the new manager instead of starting another load.
            StorageManagerHelper.ReadStorageManager(NamedViewStorageManager, NamedViewStorageFile, NamedViewManager, StorageWriteContext);
        }


        /// <summary>
        /// Builds its own storage rather than using LoadManagerStorageElement: the file stays in
        /// the local directory and is never seeded from the common directory.
        /// </summary>
        private void LoadGraphDefaultsManager()
        {
            this.m_GraphDefaultsManager = NewGraphDefaultsManager();
            GraphDefaultsStorageFile = new XmlStorageFileBase("Graph Defaults Manager", Path.Combine(Description.LocalUserSettingsDirectory, "GraphDefaults.xml"));
            GraphDefaultsStorageManager = new StorageManagerBase(GraphDefaultsStorageFile, 1);
            // Registered here, so the read below passes false for shouldRegister.
            GraphDefaultsStorageManager.Register(m_GraphDefaultsManager);

            // Writes directly through the storage manager rather than through
            // StorageManagerHelper, creating the local file on first run.
            if (!File.Exists(Path.Combine(Description.LocalUserSettingsDirectory, "GraphDefaults.xml")))
            {
                // because the reader will not create a file if one doesn't exist
                this.GraphDefaultsStorageManager.Write(StorageWriteContext);
            }
            // load the data
            StorageManagerHelper.ReadStorageManager(GraphDefaultsStorageManager, GraphDefaultsStorageFile, m_GraphDefaultsManager, StorageWriteContext, false);

            // Runs after the read, so values missing from the file, including a freshly written
            // one, are filled in.
            m_GraphDefaultsManager.FillInAnyMissingDefaults();
        }

        /// <summary>
        /// Merges installed defaults into the user's copy. It loads the local CommonGraphFields.xml
        /// (seeded from the common directory on first run), loads the common-directory file into a
        /// separate updater, and lets the live manager take updates from it against the current
        /// project's data set. It then saves the result locally and reloads it into a new manager,
        /// leaving m_commonGraphFieldsManager holding exactly what was written to disk.
        /// </summary>
        protected void LoadCommonGraphFields()
        {
            this.m_commonGraphFieldsManager = this.NewCommonGraphFieldsManager();
            this.LoadManagerStorageElement("Common Graph Fields", "CommonGraphFields.xml"
            , ref this.m_managerCommonGraphFields, ref this.m_fileCommonGraphFields,
            this.m_commonGraphFieldsManager, true, true);

            // Load the new graph defaults into the updater.
            // by default, copy the current common graph settings. Which might have been copied the installed defaults, or hand customized by the user.

            // load the newly installed one.
            IStorageFile newStorageFile = null;
            IStorageManager newManager = null;
            GraphDefaultsManager m_commonGraphFieldsManagerUpdater = this.NewCommonGraphFieldsManager();
            // copyFile false targets the common-directory file, so the updater always sees the
            // installed defaults even when the local copy has been edited. The temporary storage
            // manager and file are dropped when this method returns.
            LoadManagerStorageElement("Factory Default Common Graph Fields", "CommonGraphFields.xml", ref newManager,
                ref newStorageFile, m_commonGraphFieldsManagerUpdater, true, false);

            // m_commonGraphFieldsManager is already set here, so the getter returns it without
            // re-entering this method. The as-cast gives null when the current project is not an
            // IDomainProject, so this step requires such a project to be open.
            this.CommonGraphFieldsManager.UpdateGraphDefaults(m_commonGraphFieldsManagerUpdater, (this.ProjectManager.CurrentProject as IDomainProject).DomainDataSet);

            // save for future.
            StorageManagerHelper.SaveStorageManager(this.CommonGraphFieldsStorageManager, this.CommonGraphFieldsStorageFile, StorageWriteContext);

            // recreate the common graph fields manager.
            this.m_commonGraphFieldsManager = this.NewCommonGraphFieldsManager();

            // Reloads into a fresh manager and replaces both the storage manager and file fields,
            // so later saves use the new pair.
            this.LoadManagerStorageElement("Common Graph Fields", "CommonGraphFields.xml"
            , ref this.m_managerCommonGraphFields, ref this.m_fileCommonGraphFields,
            this.m_commonGraphFieldsManager, true, true);
        }

        /// <summary>
        /// Follows the same pattern as LoadGraphDefaultsManager, without a fill-in step after the
        /// read.
        /// </summary>
        private void LoadProfileAttributeDefaultsManager()
        {
            m_ProfileAttributeDefaultsManager = NewProfileAttributeDefaultsManager();
            ProfileAttributeDefaultsStorageFile = new XmlStorageFileBase("Profile Attribute Defaults Manager", Path.Combine(Description.LocalUserSettingsDirectory, "ProfileAttributeDefaults.xml"));
            ProfileAttributeDefaultsStorageManager = new StorageManagerBase(ProfileAttributeDefaultsStorageFile, 1);
            ProfileAttributeDefaultsStorageManager.Register(m_ProfileAttributeDefaultsManager);

            if (!File.Exists(Path.Combine(Description.LocalUserSettingsDirectory, "ProfileAttributeDefaults.xml")))
            {
                // because the reader will not create a file if one doesn't exist
                ProfileAttributeDefaultsStorageManager.Write(StorageWriteContext);
            }
            // load the data
            StorageManagerHelper.ReadStorageManager(ProfileAttributeDefaultsStorageManager,
                                                    ProfileAttributeDefaultsStorageFile,
                                                    m_ProfileAttributeDefaultsManager,
                                                    StorageWriteContext,
                                                    false);
        }

        private void LoadShapefileFieldNameMapper()
        {
            string szFilename = "ShapefileFieldNameMapper.xml";
            String localPath = Path.Combine(this.Description.CommonApplicationSettingsDirectory, szFilename);
            String localUserSettingsPath = Path.Combine(this.Description.LocalUserSettingsDirectory, szFilename);

            // Copies only when the local file is missing and the common one exists, so user edits
            // already in the local copy are kept.
            if (!File.Exists(localUserSettingsPath) && File.Exists(localPath))
            {
                File.Copy(localPath, localUserSettingsPath, true);
            }

            // The read below always targets the local path, whether or not the seed copy happened.
            m_shapefileFieldNameMapper = new ShapefileFieldNameMapper();

            ShapefileFieldNameMapperStorageFile = new XmlStorageFileBase("Shapefile Field Name Mapper",
                        Path.Combine(Description.LocalUserSettingsDirectory, szFilename));

            ShapefileFieldNameMapperStorageManager = new StorageManagerBase(ShapefileFieldNameMapperStorageFile, 1);
            StorageManagerHelper.ReadStorageManager(ShapefileFieldNameMapperStorageManager,
                    ShapefileFieldNameMapperStorageFile, m_shapefileFieldNameMapper, StorageWriteContext);
        }

        /// <summary>
        /// Returns null when no project is open or the current project is not an IDomainProject.
        /// </summary>
        private IDomainDataSet GetDomainDataSet()
        {
            if (this.ProjectManager.CurrentProject != null
                && this.ProjectManager.CurrentProject is IDomainProject)
            {
                return ((IDomainProject)this.ProjectManager.CurrentProject).DomainDataSet;
            }
            else
            {
                return null;
            }
        }
        #endregion

        #region Database Utils
        /// <summary>
        /// For SqlServerDirect, returns one extension per ConnectionType value in enum order,
        /// looked up through ConnectionPropertyHelper; otherwise returns only the Sqlite extension.
        /// Both branches return at least one entry, which GetDatabaseFileExtensionsFilter relies on
        /// when it trims the last separator.
        /// </summary>
        public static String[] GetDatabaseFileExtensions()
        {
            if (GetDataSourceConnectionType() == ConnectionType.SqlServerDirect)
            {
                ConnectionType[] connectionTypes = (ConnectionType[])Enum.GetValues(typeof(ConnectionType));
                string[] fileExtensions = new string[connectionTypes.Length];
                for (int i = 0; i < connectionTypes.Length; i++)
                {
                    fileExtensions[i] = GetDatabaseFileExtension(connectionTypes[i]);
                }

                return fileExtensions;
            }
            else
            {
                return new string[] { GetDatabaseFileExtension(ConnectionType.Sqlite) };
            }
        }

        /// <summary>
        /// Joins the extensions into a file-dialog pattern. With extensions x and y the loop builds
        /// "*.x;*.y;" and the Remove call drops the final semicolon, giving "*.x;*.y". Repeated
        /// extensions are kept as they come.
        /// </summary>
        public static String GetDatabaseFileExtensionsFilter()
        {
            var builder = new System.Text.StringBuilder();
            foreach (string ext in GetDatabaseFileExtensions())
            {
                builder.Append("*.");
                builder.Append(ext);
                builder.Append(';');
            }

            // Remove the last
            builder.Remove(builder.Length - 1, 1);

            return builder.ToString();
        }

        /// <summary>
        /// Follows the process override or configured type, so the result changes after
        /// SetDataSourceConnectionType is called.
        /// </summary>
        public static String GetCurrentDatabaseFileExtension()
        {
            return GetDatabaseFileExtension(GetDataSourceConnectionType());
        }

        public static String GetDatabaseFileExtension(ConnectionType connectionType)
        {
            return Syrofen.Domain.ModelingObjects.ConnectionPropertyHelper.DefaultFileExtension(connectionType);
        }
        #endregion

        #region Connection Type
        /// <summary>
        /// Static, so one value covers every instance in the process; it stays null until
        /// SetDataSourceConnectionType is called.
        /// </summary>
        private static ConnectionType? s_processConnectionType;

        /// <summary>
        /// Retrieves the current ConnectionType from the process configuration.
        /// </summary>
        /// <returns>The process's ConnectionType</returns>
        public static Domain.ConnectionType GetDataSourceConnectionType()
        {
            // A process override always takes precedence over the configuration file.
            if (s_processConnectionType != null)
            {
                return s_processConnectionType.Value;
            }

            // The configuration value is read and parsed on every call; the parsed result is not
            // stored in s_processConnectionType.
            String connectionType = System.Configuration.ConfigurationManager.AppSettings["DomainDataSource.ConnectionType"];

            if (!String.IsNullOrEmpty(connectionType))
            {
                try
                {
                    // Enum.Parse is case-sensitive here and also accepts a numeric string,
                    // converting it even if no member has that value; an unknown name throws and
                    // lands in the catch.
                    return (ConnectionType)Enum.Parse(typeof(ConnectionType), connectionType);
                }
                catch (Exception exc)
                {
                    // The failure is only traced, and control continues to the default below.
                    TraceLibrary.WriteLine(HmTraceLevel.Debug2, exc.Message);
                    // Fall Through
                }
            }

            // Used when the key is missing, empty or unparsable: the default that
            // ConnectionPropertyHelper gives for the connection-type property, cast to the enum.
            return (ConnectionType)ConnectionPropertyHelper.DefaultValue(ConnectionProperty.ConnectionType);
        }

        /// <summary>
        /// Sets the current ConnectionType for this process instance.
        /// </summary>
        /// <param name="connectionType"></param>
        public static void SetDataSourceConnectionType(ConnectionType connectionType)
        {
            // Nothing in this class resets the override to null, so after this call the
            // configuration key is ignored for the rest of the process.
            s_processConnectionType = connectionType;
        }
        #endregion

        #region IDomainApplicationModel Members


        /// <summary>
        /// A plain flag with no side effects; whatever sets it and reads it lies outside this
        /// class.
        /// </summary>
        public bool IsCustomizationUpdated
        {
            get
            {
                return m_boolIsCustomizationUpdated;
            }
            set
            {
                m_boolIsCustomizationUpdated = value;
            }
        }

        /// <summary>
        /// Calls the virtual factory on every access, so it returns null unless a derived class
        /// overrides GetViewAssociationsEventChannelBase.
        /// </summary>
        public IViewAssociationsEventChannelBase ViewAssociationsEventChannelBase
        {
            get
            {
                return GetViewAssociationsEventChannelBase();
            }
        }

        #endregion
    }
}
