/*
 * Serves stored storm simulation results by sending every per-scenario request to one lazily built
 * FLDResultDataConnection. It also adds side readers for gutter details, LID results and SCADA
 * data. Scenario lookups go through a Hashtable cache that a 1500 ms timer empties, so both the
 * lookup and the timer thread lock the same map. Open and Close fan out to the inner connection,
 * the PondPack engine's connection, the LID and SCADA readers and the gutter reader manager;
 * Deactivate also deactivates LID data on the SWMM engine's connection and discards the gutter
 * manager. Result record brokers wrap the inner connection's broker in a CSD type picked by record
 * type name, and ResultPathAndFileNamesFor finds result files on disk through wildcard patterns
 * built from the database path.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Timers;
using Syrofen.Calculations.Dynamic.Domain;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.Scada.Domain;
using Syrofen.Calculations.Scada.ScadaReader;
using Syrofen.Calculations.StormSewer;
using Syrofen.Calculations.StormSewer.Domain;
using Syrofen.Calculations.StormSewer.OutputReader;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.User;using Syrofen.Calculations.StormSewer.Library;using Syrofen.Support.Storage;using Syrofen.CivilStorm.Calculations.SWMM5.Domain;

namespace Syrofen.CivilStorm.Calculations
{
    /// <summary>
    /// Implements the LID, SCADA and connection interfaces on top of ResultDataConnectionBase; most
    /// result members keep no state of their own and forward to the connection returned by
    /// ResultDataConnection.
    /// </summary>
    public sealed class CSDResultDataConnection : ResultDataConnectionBase, ILIDResultsDataConnection, IScadaDataConnection, IConnection
    {
        /// <summary>
        /// Cached EngineType calculation-options field for the engine named by
        /// _CalcOptionEngineName, filled on the first read of EngineTypeField.
        /// </summary>
        private IField engineTypeField;
        /// <summary>
        /// Inner connection that serves every scenario; it stays null until FldResultDataConnection
        /// first builds it, and CloseConnection relies on that.
        /// </summary>
        private IResultDataConnection fldResultDataConnection;
        /// <summary>
        /// Backing map for ResultRecordDataConnectionCache, keyed by scenario ID; it is also the
        /// object the timer handler locks.
        /// </summary>
        private IDictionary resultRecordDataConnectionCache;
        /// <summary>
        /// Gutter reader manager; Deactivate sets it to null and GutterResultsReaderManager
        /// rebuilds it lazily.
        /// </summary>
        private StormSewerOutputFileManager<GutterDetailsOutputReader> _GutterResultsReaderManager;
        private Timer timer;
        private string _CalcOptionEngineName;
        /// <summary>
        /// Milliseconds, as System.Timers.Timer expects: the scenario cache is cleared about 1.5
        /// seconds after the timer is switched on.
        /// </summary>
        private const double CacheTimerInterval = 1500.0;
        /// <summary>
        /// LID readers keyed by scenario ID; Close removes the entry under the negated absolute ID.
        /// </summary>
        private IDictionary<int, ILIDOutputReader> m_outputReader;
        private IDictionary<string, IStorageFile> m_storageFileMap;
        /// <summary>
        /// Single SCADA reader shared by all scenarios until CloseScadaReader disposes and clears
        /// it.
        /// </summary>
        private IScadaDataReader m_scadaDataReader;

        protected override IResultRecordDataBroker NewResultRecordDataBroker(
            string resultRecordTypeName)
        {
            // The inner connection's broker for the same type name is passed into whichever
            // wrapper the switch picks below.
            IResultRecordDataBroker rrdb =
                FldResultDataConnection.ResultRecordDataBroker(resultRecordTypeName);

            // Names without a dedicated case, HMIStandardResultRecord among them, get the generic
            // CSDResultRecordDataBroker.
            switch (resultRecordTypeName)
            {
                case "StandardLinkResults":
                    return new CSDStandardLinkRecordDataBroker(this, rrdb);
                case "InflowNodeResults":
                    return new CSDStandardInflowNodeRecordDataBroker(this, rrdb);
                default:
                    if (resultRecordTypeName == "StandardCatchmentResults")
                    {
                        return new CSDStandardCatchmentRecordDataBroker(this, rrdb);
                    }
                    if (resultRecordTypeName == "StorageNodeResults")
                    {
                        return new CSDStorageNodeRecordDataBroker(this, rrdb);
                    }
                    if (resultRecordTypeName == "StandardConduitResults")
                    {
                        return new CSDStandardConduitResultRecordDataBroker(this, rrdb);
                    }

                    return new CSDResultRecordDataBroker(this, rrdb);
            }
        }

        protected override IResultRecordDataBroker NewStandardResultRecordDataBroker()
        {
            // HMIStandardResultRecord has no case in NewResultRecordDataBroker, so this yields a
            // generic CSDResultRecordDataBroker around the inner standard broker.
            return NewResultRecordDataBroker("HMIStandardResultRecord");
        }

        /// <summary>
        /// The engine name only selects the calculation-options manager that EngineTypeField reads;
        /// nothing else is built here, because every dependency is created lazily.
        /// </summary>
        public CSDResultDataConnection(
            IDomainDataSet domainDataSet,
            INumericalEngine numericalEngine,
            string calcOptionEngineName)
            : base(domainDataSet, numericalEngine)
        {
            _CalcOptionEngineName = calcOptionEngineName;
        }

        public override HmIDCollection ResultConnectionIDs()
        {
            // Starts from the base IDs and appends several element groups; IDs are added without
            // any check for duplicates.
            HmIDCollection results = base.ResultConnectionIDs();

            ISupportElementManager supportElementManager =
                DomainDataSet.SupportElementManager(SupportElementTypes.FloodPlain);
            results.AddRange(supportElementManager.ElementIDs());

            IDomainElementManager drainStructureManager =
                DomainDataSet.DomainElementManager(DomainElementTypes.DrainageStructure);
            // Only drainage structures whose Physical isCulvert field equals true are selected.
            IField culvertField = drainStructureManager.DomainElementField("isCulvert", "Physical");
            FilterContextCollection filterContext = new FilterContextCollection();
            filterContext.Add(culvertField, ComparisonOperator.EqualTo, true);
            HmIDCollection structureIDs = null;
            // The selected collection is disposed in finally even if adding throws; structureIDs
            // is reused by the later selections.
            try
            {
                structureIDs =
                    drainStructureManager.SelectElementIDs(new SortContextCollection(), filterContext)
                        .AsHmIDCollection();
                for (int i = 0; i < structureIDs.Count; i++)
                {
                    results.Add(structureIDs[i]);
                }
            }
            finally
            {
                DisposeLibrary.SafeDispose(ref structureIDs);
            }

            // The storm product's data sets hold no network element volumes (a kind whose value in
            // CSDOtherVersionKinds no stored type has): absent from the data set type, none is listed.
            if (DomainDataSet.DomainDataSetType().DomainElementTypeExists(DomainElementTypes.NetworkElement))
            {
                IDomainElementManager networkElementManager =
                    DomainDataSet.DomainElementManager(DomainElementTypes.NetworkElement);
                // A fresh filter keeps the culvert condition from carrying over; this collection
                // is then cleared and refilled for the second volume type.
                filterContext = new FilterContextCollection();
                IField elementTypeField = networkElementManager.DomainElementField("VolumeType", "Physical");

                filterContext.Add(elementTypeField, ComparisonOperator.EqualTo, Networks.VolumeTypeConstants.Tailwater);
                try
                {
                    structureIDs =
                        networkElementManager.SelectElementIDs(new SortContextCollection(), filterContext)
                            .AsHmIDCollection();
                    for (int i = 0; i < structureIDs.Count; i++)
                    {
                        results.Add(structureIDs[i]);
                    }
                }
                finally
                {
                    DisposeLibrary.SafeDispose(ref structureIDs);
                }

                // Without Clear, the tailwater and normal conditions would sit in one filter.
                filterContext.Clear();
                filterContext.Add(elementTypeField, ComparisonOperator.EqualTo, Networks.VolumeTypeConstants.Normal);
                try
                {
                    structureIDs =
                        networkElementManager.SelectElementIDs(new SortContextCollection(), filterContext).
                            AsHmIDCollection();
                    for (int i = 0; i < structureIDs.Count; i++)
                    {
                        results.Add(structureIDs[i]);
                    }
                }
                finally
                {
                    DisposeLibrary.SafeDispose(ref structureIDs);
                }
            }

            // Piping system support elements are appended unfiltered, like the flood plain
            // elements.
            ISupportElementManager pipingSystemElementManager =
                DomainDataSet.SupportElementManager(SupportElementTypes.PipingSystem);
            results.AddRange(pipingSystemElementManager.ElementIDs());

            return results;
        }

        public override LandaVioion GetLandaVioion(int elementID, int scenarioID, int timeStep)
        {
            // Forwards through the cached connection, which must derive from
            // ResultDataConnectionBase or the cast throws InvalidCastException.
            return ((ResultDataConnectionBase)ResultDataConnection(scenarioID)).GetLandaVioion(elementID, scenarioID, timeStep);
        }

        public override double[] TimeStepsInSeconds(int scenarioID)
        {
            return ResultDataConnection(scenarioID).TimeStepsInSeconds(scenarioID);
        }

        /// <summary>
        /// Fetches the full time step array on each call; an index outside 0 to Length-1 throws
        /// IndexOutOfRangeException. Example: steps {0, 300, 600} with index 2 return 600.
        /// </summary>
        public double GetTimeStepInSecondsForIndex(int scenarioID, int timeStepIndex)
        {
            double[] timeSteps = TimeStepsInSeconds(scenarioID);
            return timeSteps[timeStepIndex];
        }

        public override void Close(int scenarioID)
        {
            FldResultDataConnection.Close(scenarioID);

            // The PondPack engine's connection is closed only when it reports the scenario as
            // active.
            INumericalEngine pondPack = DomainDataSet.NumericalEngine("PondPackNumericalEngine");
            if (pondPack.ResultDataConnection.IsActive(scenarioID))
            {
                pondPack.ResultDataConnection.Close(scenarioID);
            }

            // LID readers are closed under the negated absolute ID, so scenario 7 and scenario -7
            // both close the entry keyed -7.
            CloseLID(-Math.Abs(scenarioID));

            // The SCADA reader is not per scenario, so closing any scenario disposes it for all of
            // them.
            CloseScadaReader();

            GutterResultsReaderManager.Close(scenarioID);

            // The base close runs last, after every reader tied to the scenario has been closed.
            base.Close(scenarioID);
        }
        /// <summary>
        /// Does nothing for an unknown ID; otherwise the stored reader is closed through
        /// IHHResultsFileReader, so it must implement that interface, and it is then removed from
        /// the map.
        /// </summary>
        public void CloseLID(int scenarioID)
        {
            if (LIDOutputReaders.ContainsKey(scenarioID))
            {
                IHHResultsFileReader hhResultsFileReader = LIDOutputReaders[scenarioID] as IHHResultsFileReader;
                hhResultsFileReader.Close();
                LIDOutputReaders.Remove(scenarioID);
            }
        }

        /// <summary>
        /// Returns at once when no reader exists, so repeated calls do no harm; the next
        /// GetScadaDataReader call builds a new reader.
        /// </summary>
        public void CloseScadaReader()
        {
            if (m_scadaDataReader == null)
                return;

            m_scadaDataReader.Dispose();

            m_scadaDataReader = null;
        }

        public override void Open(int scenarioID)
        {
            ResultDataConnection(scenarioID).Open(scenarioID);
            // The gutter manager is opened only when the file named by GutterOutputFileName
            // exists, so a run with no gutter output still opens.
            string gutterOutputFileName = GutterOutputFileName(DomainDataSet, scenarioID);
            if (File.Exists(gutterOutputFileName))
            {
                GutterResultsReaderManager.Open(scenarioID);
            }
        }

        public override void Deactivate(int scenarioID)
        {
            ResultDataConnection(scenarioID).Deactivate(scenarioID);

            // LID data is deactivated on the SWMM engine's connection under both the given ID and
            // its negated absolute value; that connection must be a SWMMResultDataConnection.
            var swmmEngine = DomainDataSet.NumericalEngine("SwmmEngine");
            ((SWMMResultDataConnection)swmmEngine.ResultDataConnection).DeactivateLID(scenarioID);
            ((SWMMResultDataConnection)swmmEngine.ResultDataConnection).DeactivateLID(-Math.Abs(scenarioID));
            
            // After cleanup the manager is disposed and dropped; the GutterResultsReaderManager
            // property builds a fresh one on next use.
            GutterResultsReaderManager.CleanUp(scenarioID);
            GutterResultsReaderManager.Dispose();
            _GutterResultsReaderManager = null;
        }

        public override bool HasResults(int scenarioID)
        {
            return ResultDataConnection(scenarioID).HasResults(scenarioID);
        }

        public bool HasHydraulicResults(int elementId, int scenarioID)
        {
            IResultDataConnection resultDataConnection = ResultDataConnection(scenarioID);

            // Only the FLD connection can answer per element; any other connection falls back to
            // whether the scenario has any results at all.
            if (resultDataConnection is FLDResultDataConnection)
            {
                return ((FLDResultDataConnection)resultDataConnection).HasHydraulicResults(elementId, scenarioID);
            }

            return resultDataConnection.HasResults(scenarioID);
        }

        public override bool IsActive(int scenarioID)
        {
            return ResultDataConnection(scenarioID).IsActive(scenarioID);
        }

        /// <summary>
        /// This list is what ResultPathAndFileNamesFor pairs with every element and scenario; the
        /// inner connection must be an FLDResultDataConnection for the cast.
        /// </summary>
        public string[] ResultFileExtensions()
        {
            string[] extensions = ((FLDResultDataConnection)FldResultDataConnection).ResultFileExtensions();


            return extensions;
        }

        public override IUserNotification[] GetRunUserNotificationsSummary(int scenarioID)
        {
            return ResultDataConnection(scenarioID).GetRunUserNotificationsSummary(scenarioID);
        }

        public override IUserNotification[] GetTimeStepUserNotificationsSummary(int scenarioID, int timeStepIndex)
        {
            return ResultDataConnection(scenarioID).GetTimeStepUserNotificationsSummary(scenarioID, timeStepIndex);
        }

        public override IUserNotification[] GetUserNotifications(int scenarioID, int elementID, int timeStepIndex)
        {
            return ResultDataConnection(scenarioID).GetUserNotifications(scenarioID, elementID, timeStepIndex);
        }

        public override string[] ResultPathAndFileNamesFor(string databasePathAndFileName)
        {
            // A null path yields an empty array rather than an exception.
            if (databasePathAndFileName == null)
            {
                return new string[0];
            }

            // First pass: one wildcard pattern for each element and extension, with this data
            // set's ID in the data set slot.
            HmIDCollection elementIDs = ResultConnectionIDs();
            string[] extensions = ResultFileExtensions();
            string normalizedDatabase = Path.GetFullPath(databasePathAndFileName);
            List<string> filePathAndFileNames = new List<string>(elementIDs.Count * extensions.Length);
            IDictionary<string, bool> resultFileIndex =
                DictionaryLibrary.NewDictionary<string, bool>(elementIDs.Count * extensions.Length);
            for (int i = 0; i < elementIDs.Count; i++)
            {
                int id = elementIDs[i];
                for (int j = 0; j < extensions.Length; j++)
                {
                    // With withWildCard true, the element ID is left out of the pattern; for a
                    // database path ending in model, data set 3 and extension out, the pattern is
                    // model_3_*.out, searched in the database's folder.
                    string filePathAndFileName = GetFileName(normalizedDatabase, GetConnectionType(DomainDataSet), DomainDataSet.Id,
                        id, extensions[j], true);
                    string[] pathNamesList = Directory.GetFiles(Path.GetDirectoryName(filePathAndFileName),
                        Path.GetFileName(filePathAndFileName));
                    foreach (string pathName in pathNamesList)
                    {
                        // resultFileIndex keeps each path once, so a file matched by several
                        // patterns is listed a single time, in the order first found.
                        if (!resultFileIndex.ContainsKey(pathName) && File.Exists(pathName))
                        {
                            filePathAndFileNames.Add(pathName);
                            resultFileIndex.Add(pathName, true);
                        }
                    }
                }
            }

            // elementIDs is disposed before it is reassigned to the simulation options IDs.
            DisposeLibrary.SafeDispose(ref elementIDs);

            // Second pass: the same search with each scenario ID in the data set slot, repeated
            // for every simulation-options element and extension.
            IModelingElementManager scenarioManager =
                DomainDataSet.ScenarioManager;
            HmIDCollection scenarioIDs = scenarioManager.ElementIDs();
            IModelingElementManager scenarioOptionsElementManager =
                DomainDataSet.DomainElementManager(DomainElementTypes.SimulationOptions) as
                    IModelingElementManager;
            elementIDs = scenarioOptionsElementManager.ElementIDs();
            for (int i = 0; i < scenarioIDs.Count; i++)
            {
                for (int j = 0; j < elementIDs.Count; j++)
                {
                    int id = elementIDs[j];
                    for (int k = 0; k < extensions.Length; k++)
                    {
                        string filePathAndFileName = GetFileName(normalizedDatabase, GetConnectionType(DomainDataSet), scenarioIDs[i],
                            id, extensions[k], true);
                        string[] pathNamesList = Directory.GetFiles(Path.GetDirectoryName(filePathAndFileName),
                            Path.GetFileName(filePathAndFileName));
                        foreach (string pathName in pathNamesList)
                        {
                            if (!resultFileIndex.ContainsKey(pathName) && File.Exists(pathName))
                            {
                                filePathAndFileNames.Add(pathName);
                                resultFileIndex.Add(pathName, true);
                            }
                        }
                    }
                }
            }

            DisposeLibrary.SafeDispose(ref elementIDs);
            DisposeLibrary.SafeDispose(ref scenarioIDs);
            return filePathAndFileNames.ToArray();
        }

        /// <summary>
        /// Indexes the manager by scenario; Open opens the manager for a scenario only when that
        /// scenario's gutter file exists.
        /// </summary>
        internal GutterDetailsOutputReader GutterOutputReader(int scenarioID)
        {
            return GutterResultsReaderManager[scenarioID];
        }

        /// <summary>
        /// Every scenario maps to the same inner connection, so the map only records which
        /// scenarios were asked for recently. The lock is needed because the timer's Elapsed
        /// handler clears the map on a thread-pool thread.
        /// </summary>
        private IResultDataConnection ResultDataConnection(int scenarioID)
        {
            IDictionary resultRecordDataConnectionCache = ResultRecordDataConnectionCache;

            lock (resultRecordDataConnectionCache)
            {
                if (!ResultRecordDataConnectionCache.Contains(scenarioID))
                {
                    IResultDataConnection resultDataConnection = FldResultDataConnection;
                    ResultRecordDataConnectionCache[scenarioID] = resultDataConnection;
                    // The first miss starts the 1500 ms window, and later misses inside it do not
                    // restart it; an entry added at 1400 ms is cleared about 100 ms later.
                    if (!ResultRecordDataConnectionCacheTimer.Enabled)
                    {
                        ResultRecordDataConnectionCacheTimer.Enabled = true;
                    }
                }

                return (IResultDataConnection)ResultRecordDataConnectionCache[scenarioID];
            }
        }

        /// <summary>
        /// Disables itself first, so the cache is cleared once per window rather than every 1500
        /// ms; the next cache miss turns the timer back on. The field is non-null here because the
        /// timer only starts after the cache exists.
        /// </summary>
        private void HandleCacheTimerElapsed(object sender, ElapsedEventArgs e)
        {
            ResultRecordDataConnectionCacheTimer.Enabled = false;

            IDictionary resultRecordDataConnectionCache1 = resultRecordDataConnectionCache;

            lock (resultRecordDataConnectionCache1)
            {
                resultRecordDataConnectionCache.Clear();
            }
        }

        public IResultDataConnection ActiveResultDataConnection(int scenarioiD)
        {
            return ResultDataConnection(scenarioiD);
        }

        /// <summary>
        /// The data source must implement IDataSourceConnection, and its ConnectionType property
        /// must hold a ConnectionType value.
        /// </summary>
        private static ConnectionType GetConnectionType(IDomainDataSet domainDataSet)
        {
            IDataSourceConnection dataSource =
                domainDataSet.DomainDataSetManager.DataSource as IDataSourceConnection;
            return
                (ConnectionType)
                    dataSource.GetConnectionProperty(ConnectionProperty.ConnectionType);
        }

        /// <summary>
        /// Argument {2} is used only without the wildcard: for database model, data set 3, scenario
        /// 12 and extension out, the names are model_3_*.out and model_3_12.out. Access databases
        /// have their database extension removed first; other connection types use the path as
        /// given.
        /// </summary>
        private string GetFileName(string databasePathAndFileName, ConnectionType connType,
            int domainDataSetId, int scenarioId, string extension, bool withWildCard)
        {
            string[] formatArgs = new string[]
            {
                connType == ConnectionType.Access
                    ? ConnectionPropertyHelper.GetFileNameWithNoDatabaseExtension(databasePathAndFileName, connType)
                    : databasePathAndFileName,
                domainDataSetId.ToString(CultureInfo.InvariantCulture),
                scenarioId.ToString(CultureInfo.InvariantCulture), extension
            };
            return withWildCard
                ? string.Format("{0}_{1}_*.{3}", formatArgs)
                : string.Format("{0}_{1}_{2}.{3}", formatArgs);
        }

        /// <summary>
        /// Returns <c>GutterOutputFileName</c> for a given domain data set, and a scenario identifier.
        /// </summary>
        public static string GutterOutputFileName(IDomainDataSet domainDataSet, int scenarioID)
        {
            return OutputFileLibrary.GetFileName(domainDataSet, scenarioID, "gut");
        }

        /// <summary>
        /// Returns the data source's connection string property as the project file name; the data
        /// source must implement IDataSourceConnection.
        /// </summary>
        private string GetProjectFileName(IDomainDataSet domainDataSet)
        {
            IDataSourceConnection dataSource =
                domainDataSet.DomainDataSetManager.DataSource as IDataSourceConnection;
            return (string)dataSource.GetConnectionProperty(ConnectionProperty.ConnectionString);
        }

        /// <summary>
        /// Looked up once from the calculation options manager named in the constructor, then
        /// reused.
        /// </summary>
        private IField EngineTypeField
        {
            get
            {
                if (engineTypeField == null)
                {
                    engineTypeField =
                        DomainDataSet.ScenarioManager.CalculationOptionsManager(_CalcOptionEngineName).
                            CalculationOptionsField("EngineType");
                }

                return engineTypeField;
            }
        }

        /// <summary>
        /// Built once with this connection's data set and engine, and shared by every scenario.
        /// </summary>
        private IResultDataConnection FldResultDataConnection
        {
            get
            {
                if (fldResultDataConnection == null)
                {
                    fldResultDataConnection = new FLDResultDataConnection(DomainDataSet, NumericalEngine);
                }

                return fldResultDataConnection;
            }
        }

        /// <summary>
        /// Created and subscribed on first access only, so HandleCacheTimerElapsed is never
        /// attached twice.
        /// </summary>
        private Timer ResultRecordDataConnectionCacheTimer
        {
            get
            {
                if (timer == null)
                {
                    timer = new Timer(CacheTimerInterval);
                    timer.Elapsed += HandleCacheTimerElapsed;
                }

                return timer;
            }
        }

        /// <summary>
        /// The manager gets three delegates: one closes a reader, one maps a scenario ID to its
        /// gutter file name, and one opens a reader on a file name.
        /// </summary>
        private StormSewerOutputFileManager<GutterDetailsOutputReader> GutterResultsReaderManager
        {
            get
            {
                if (_GutterResultsReaderManager == null)
                {
                    _GutterResultsReaderManager = new StormSewerOutputFileManager<GutterDetailsOutputReader>(
                        delegate(GutterDetailsOutputReader reader)
                        {
                            reader.Close();
                        },
                        scenID => GutterOutputFileName(DomainDataSet, scenID),
                        (reader, fileName) => reader.Open(fileName));
                }

                return _GutterResultsReaderManager;
            }
        }
        
        /// <summary>
        /// A Hashtable keyed by boxed scenario IDs, created lazily and locked by both the lookup
        /// and the timer handler.
        /// </summary>
        private IDictionary ResultRecordDataConnectionCache
        {
            get
            {
                if (resultRecordDataConnectionCache == null)
                {
                    resultRecordDataConnectionCache = new Hashtable();
                }

                return resultRecordDataConnectionCache;
            }
        }


        /// <summary>
        /// Keyed by scenario ID; GetLIDOutputReader adds entries and CloseLID removes them one at a
        /// time.
        /// </summary>
        public IDictionary<int, ILIDOutputReader> LIDOutputReaders
        {
            get
            {
                if (m_outputReader == null)
                {
                    m_outputReader = new Dictionary<int, ILIDOutputReader>();
                }
                return m_outputReader;
            }
        }

        public IDictionary<string, IStorageFile> LIDStorageFileMap
        {
            get
            {
                if (m_storageFileMap == null)
                {
                    m_storageFileMap = new Dictionary<string, IStorageFile>();
                }
                return m_storageFileMap;
            }
        }

        /// <summary>
        /// Creates a LID results reader on the scenario's LID file at the first request, then
        /// returns that same instance until CloseLID removes it.
        /// </summary>
        public ILIDOutputReader GetLIDOutputReader(int scenarioID)
        {

            if (!LIDOutputReaders.ContainsKey(scenarioID))
            {
                LIDOutputReaders.Add(scenarioID, new Syrofen.Calculations.SWMM5.Output.LIDResultsFileReader(OutputFileLibrary.GetLIDFilename(DomainDataSet, scenarioID), DomainDataSet));
            }

            return LIDOutputReaders[scenarioID];
        }


        /// <summary>
        /// One reader for the whole data set, built on the first request.
        /// </summary>
        public IScadaDataReader GetScadaDataReader()
        {
            if (m_scadaDataReader == null)
                m_scadaDataReader = new ScadaDataReader(DomainDataSet);

            return m_scadaDataReader;
        }

        /// <summary>
        /// Closes the connection held by the underlying result data connection, if one was created.
        /// </summary>
        public void CloseConnection()
        {
            // Checks the field rather than the property, so a connection that was never made is
            // not created just to be closed.
            if (fldResultDataConnection != null)
            {
                ((IConnection)fldResultDataConnection).CloseConnection();
            }
        }
    }
}
