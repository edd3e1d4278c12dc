/*
 * Manages the result file readers for the scenarios of one domain data set and hands them to
 * record data brokers, notification builders and element lookups. Open finds the main output file
 * for a scenario, or for the active fire flow or flushing event, whose IDs become part of the
 * reader key. It opens that file along with any flushing, cross area, MSX, alert and customer
 * files, then builds node and link ID and index maps from the main reader. Readers, time steps and
 * maps sit in nested tables keyed first by scenario ID and then by the string from
 * GetKeyStringFromScenarioID, so ActiveFireFlowID and ActiveFlushingEventID must be set before
 * Open, before lookups and before Close to reach the intended entry. Close releases readers and
 * purges caches, and Deactivate closes and then deletes the scenario's result files.
 */
using System;
using System.IO;
using System.Globalization;
using System.Collections;
using System.Collections.Generic;

using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Support.Library;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Calculations.Pressure.NumericalEngine;
using Syrofen.Calculations.Pressure.MSXResultsReader;
using Syrofen.Calculations.Pressure.FlushingResultsReader;
using Syrofen.Calculations.Pressure.ResultsReader;
using Syrofen.Calculations.Pressure.Alerts;
using Syrofen.Calculations.Pressure.CustomerResultsReader;
using Syrofen.Calculations.Scada.Domain;
using Syrofen.Calculations.Scada.ScadaReader;
using Syrofen.SurfaceModeling;

namespace Syrofen.Calculations.Pressure.Domain
{
	// Class for accessing/generating WaterGEMS results
	public sealed partial class WaterResultDataConnection : ResultDataConnectionBase, IPressureResultDataConnection,	IFlushingResultDataConnection, IAlertResultDataConnection, IMSXResultDataConnection, ICustomerResultDataConnection, IScadaDataConnection
	{
		#region Constructor
        // Constructor requires a valid domain dataset and numerical engine
        public WaterResultDataConnection(IDomainDataSet domainDataSet, INumericalEngine numericalEngine) : base(domainDataSet, numericalEngine)
        {
            // Zero in the active fire flow and flushing event IDs means no auxiliary context, so
            // GetKeyStringFromScenarioID yields the bare scenario ID key. A current calculation ID
            // of zero makes HasResults suppress only a scenario whose ID is 0. Alerts start
            // enabled, and the flag is passed to every WaterNotificationConverter built here.
            m_scenarioIDOfCachedSpotEnhancedRENDATIAMap = 0;

            m_activeFireFlowID = 0;
            m_activeFlushingEventID = 0;

            m_currentlyCalculatingScenarioID = 0;

            m_supportsAlerts = true;
        }
		#endregion

		#region Overridden Public Properties and Methods for ResultDataConnectionBase
        /// <summary>
        /// Opens the scenario on demand, then converts the cached integer seconds to doubles; a
        /// cached [0, 3600, 7200] becomes [0.0, 3600.0, 7200.0]. When no main reader exists, the
        /// cache holds an empty array and an empty array comes back. The IsActive check matters
        /// because Open throws for a scenario that is already active.
        /// </summary>
        public override double[] TimeStepsInSeconds(int scenarioID)
		{
			// If this scenario doesn't have an active output file, 
			// open it now (without closing any other ones).
			if (!IsActive(scenarioID))
				Open(scenarioID);

			// shortcut for calls that dont care about elementID
			int[] intTimeSteps = CachedTimeStepsInSeconds(scenarioID);

			double[] timeSteps = new double[intTimeSteps.Length];
			for (int i = 0; i < timeSteps.Length; i++)
			{
				timeSteps[i] = Convert.ToDouble(intTimeSteps[i]);
			}

			return timeSteps;
		}

        /// <summary>
        /// elementID is ignored, because every element of a scenario shares one time step list.
        /// </summary>
        public double[] TimeStepsInSeconds(int scenarioID, int elementID)
        {
            return TimeStepsInSeconds(scenarioID);
        }

        /// <summary>
        /// Readers are found through GetKeyStringFromScenarioID, which still includes the active
        /// fire flow or flushing event ID during this first pass of closes. The SCADA reader is a
        /// single instance for the whole connection, so closing any scenario disposes it for all
        /// scenarios.
        /// </summary>
        public override void Close(int scenarioID)
        {
            this.CloseMainOutput(scenarioID);
            this.CloseFlushingOutput(scenarioID);
            this.CloseMSXOutput(scenarioID);
            this.CloseAlertsOutput(scenarioID);
            this.CloseCustomerResults(scenarioID);
            this.CloseScadaReader();

            // if we had an active fire flow or flushing event, the main output has to be closed as well once the auxiliary context is reset
            bool bOutputReopened = false;
            // With fire flow 7 active on scenario 12, GetKeyStringFromScenarioID yields "12_7"
            // before this reset and "12" after it, so the second CloseMainOutput call runs with
            // the main scenario's key.
            if (this.ActiveFireFlowID != 0 || this.ActiveFlushingEventID != 0)
                bOutputReopened = true;

            this.ActiveFireFlowID = 0;
            this.ActiveFlushingEventID = 0;

            if (bOutputReopened)
                this.CloseMainOutput(scenarioID);

            // Purge the caches for thie scenario
            this.PurgeCaches(scenarioID);
        }

        /// <summary>
        /// Open requires the scenario to be inactive under the current key, so set ActiveFireFlowID
        /// or ActiveFlushingEventID first when an auxiliary result is wanted. Each optional file is
        /// checked before its reader is created. A missing or invalid main output leaves no main
        /// reader and no element maps, but the remaining files are still tried.
        /// </summary>
        public override void Open(int scenarioID)
        {
            //sanity check
            if (this.IsActive(scenarioID))
                throw new Exception("This connection is already active! Use IsActive to check before calling Open.");

            // check to make sure the maximum number of readers is not exceeded
            this.EnsureBelowMaximumReaderLimit(scenarioID);

            // The main file name includes the active fire flow and flushing event IDs, so one
            // scenario can have a separate main output for each auxiliary context.
            string filePath = OutputFileName(this.DomainDataSet, scenarioID, this.ActiveFireFlowID, this.ActiveFlushingEventID);
            if (this.ValidResultFileExists(filePath))
            {
                // Create a new Output reader records so that we don't overwrite an open one
                PressureResultsReader newOutputReader = new PressureResultsReader();

                // m_readers maps a scenario ID to an inner table, and the inner table maps a key
                // string such as "12" or "12_7" to a reader. This lets several contexts of one
                // scenario stay open side by side.
                if (m_readers == null)
                    m_readers = new Hashtable();

                // Get the readers for this scenario
                Hashtable scenarioResultReader = (Hashtable)m_readers[scenarioID];

                // If the scenario doesn't exist, set it exist 
                if (scenarioResultReader == null)
                {
                    scenarioResultReader = new Hashtable();
                    m_readers[scenarioID] = scenarioResultReader;
                }

                // Add the new reader to the scenario
                scenarioResultReader[GetKeyStringFromScenarioID(scenarioID)] = newOutputReader;

                // OutputReader looks the reader up under the key that was just stored, so the
                // active IDs must not change between storing and opening. LoadElementMaps runs
                // afterwards because it reads node and link IDs from the opened file.
                OutputReader(scenarioID, 0).Open(filePath);

                this.LoadElementMaps(scenarioID);
            }

            // open the flushing output file if present
            if (this.FlushingOutputReader(scenarioID) == null)
            {
                // Flushing readers are keyed by scenario ID alone, with no auxiliary suffix. An
                // already open flushing reader is therefore reused when Open runs again for a fire
                // flow or flushing event context.
                string flushingOutFileName = FlushingOutputFileName(DomainDataSet, scenarioID, false);
                if (this.ValidFlushingResultFileExists(flushingOutFileName))
                {
                    FlushingResultsFileReader flushingResultsFileReader = new FlushingResultsFileReader(flushingOutFileName);
                    if (m_flushingReaders == null)
                        m_flushingReaders = new Hashtable();

                    m_flushingReaders[scenarioID] = flushingResultsFileReader;
                    this.FlushingOutputReader(scenarioID).Open();
                }
            }

            // open the flushing cross area output file if present
            if (this.FlushingCrossAreaOutputReader(scenarioID) == null)
            {
                // The lookup just above creates m_flushingCrossAreaReaders when it is null, so the
                // Add below has a dictionary to write into. Add throws on a duplicate key, which
                // the null-reader check excludes.
                string flushingOutFileName = FlushingCrossAreaOutputFileName(this.DomainDataSet, scenarioID, false);

                if (this.ValidFlushingCrossAreaFileExists(flushingOutFileName))
                {
                    FlushingCrossAreaResultsFileReader flushingResultsFileReader = new FlushingCrossAreaResultsFileReader(flushingOutFileName);

                    m_flushingCrossAreaReaders.Add(scenarioID, flushingResultsFileReader);
                    this.FlushingCrossAreaOutputReader(scenarioID).Open();
                }
            }

            //Open msx ouptut file

            string msxOutputFile = MSXOutputFileName(this.DomainDataSet, scenarioID);
            // MSX readers use the same two-level scenario-then-key nesting as the main readers,
            // and the opened reader is fetched back through MSXOutputReader under the current key.
            if (this.ValidMSXResultFileExists(msxOutputFile))
            {
                // Create a new msx output reader records so that we don't overwrite an open one
                MSXAnalysisResultsFileReader newMSXOutputReader = new MSXAnalysisResultsFileReader(msxOutputFile);

                if (m_msxReaders == null)
                    m_msxReaders = new Hashtable();

                // Get the msx readers for this scenario
                Hashtable msxScenarioResultReader = (Hashtable)m_msxReaders[scenarioID];

                // If the msx scenario doesn't exist, set it exist 
                if (msxScenarioResultReader == null)
                {
                    msxScenarioResultReader = new Hashtable();
                    m_msxReaders[scenarioID] = msxScenarioResultReader;
                }

                // Add the new reader to the scenario
                msxScenarioResultReader[GetKeyStringFromScenarioID(scenarioID)] = newMSXOutputReader;

                this.MSXOutputReader(scenarioID).Open();

                // MSX reader do not need to load element maps
            }

            // Open the Alerts results file
            string alertMessagesFile = AlertMessageFileName(this.DomainDataSet, scenarioID);
            // The alert reader is created, stored and opened with no existence or validity check,
            // unlike the other result files. Every Open that reaches this point therefore leaves
            // an alert reader under the current key.
            AlertMessageReader newAlertMessagesReader = new AlertMessageReader(alertMessagesFile);


            if (m_alertsReaders == null)
                m_alertsReaders = new Hashtable();

            // Get the readers for this scenario
            Hashtable scenarioAlertsResultReader = (Hashtable)m_alertsReaders[scenarioID];

            // If the scenario doesn't exist, set it exist 
            if (scenarioAlertsResultReader == null)
            {
                scenarioAlertsResultReader = new Hashtable();
                m_alertsReaders[scenarioID] = scenarioAlertsResultReader;
            }

            // Add the new reader to the scenario
            scenarioAlertsResultReader[GetKeyStringFromScenarioID(scenarioID)] = newAlertMessagesReader;
            this.AlertMessageFileReader(scenarioID).Open();

            // Open the Customer results file
            string customerResultsFile = CustomerResultsFileName(this.DomainDataSet, scenarioID);
            // Customer results are opened only when the file passes ValidCustomerResultFileExists.
            // The reader is stored under the current key and then opened through the
            // CustomerResultReader lookup.
            if (this.ValidCustomerResultFileExists(customerResultsFile))
            {
                // Create a new output reader records so that we don't overwrite an open one
                CustomerResultsFileReader newCustomerResultsReader = new CustomerResultsFileReader(customerResultsFile);

                if (m_customerResultsReaders == null)
                    m_customerResultsReaders = new Hashtable();

                // Get the readers for this scenario
                Hashtable scenarioCustomerResultReader = (Hashtable)m_customerResultsReaders[scenarioID];

                // If the scenario doesn't exist, set it exist 
                if (scenarioCustomerResultReader == null)
                {
                    scenarioCustomerResultReader = new Hashtable();
                    m_customerResultsReaders[scenarioID] = scenarioCustomerResultReader;
                }

                // Add the new reader to the scenario
                scenarioCustomerResultReader[GetKeyStringFromScenarioID(scenarioID)] =
                    newCustomerResultsReader;
                this.CustomerResultReader(scenarioID).Open();
            }
        }

        /// <summary>
        /// Close runs first so the readers let go of their files before those files are deleted.
        /// Each delete swallows its own errors, so a locked or missing file does not stop the
        /// deletions that follow.
        /// </summary>
        public override void Deactivate(int scenarioID)
        {
            this.Close(scenarioID);

            // The two auxiliary deletes build wildcard patterns with -1 in the fire flow or
            // flushing event position and remove every matching file, not only the output of the
            // active context.
            this.DeleteFireFlowAuxiliaryResults(scenarioID);
            this.DeleteFlushingAuxiliaryResults(scenarioID);
            this.DeleteMainOutput(scenarioID);
            this.DeleteFlushingOutput(scenarioID);
            this.DeleteMSXOutput(scenarioID);
            this.DeleteSCADAResultFile(scenarioID);
            this.DeleteAlertMessageFile(scenarioID);
            this.DeleteCustomerResultsFile(scenarioID);
        }

        /// <summary>
        /// Checks run in this order: a scenario under calculation never has results, and a main
        /// reader stored under the current key means results exist. Failing that, a valid main
        /// output file on disk counts, then an open cross area reader for the ID. Last, for a
        /// flushing operation element with support element type ID 175, a valid cross area file
        /// counts. Every other case returns false.
        /// </summary>
        public override bool HasResults(int scenarioID)
        {
            if (this.CurrentlyCalculatingScenarioID == scenarioID)
                return false;

            Hashtable scenarioReaderTable = null;
            if (this.m_readers != null)
                scenarioReaderTable = (Hashtable)this.m_readers[scenarioID];

            if ((this.m_readers == null) || (scenarioReaderTable == null) || !scenarioReaderTable.Contains(GetKeyStringFromScenarioID(scenarioID)))
            {
                string resultFile = OutputFileName(this.DomainDataSet, scenarioID, this.ActiveFireFlowID, this.ActiveFlushingEventID);

                if (!this.ValidResultFileExists(resultFile))
                {
                    FlushingCrossAreaResultsFileReader flushingCrossAreaReader = null;
                    if (m_flushingCrossAreaReaders != null)
                    {
                        m_flushingCrossAreaReaders.TryGetValue(scenarioID, out flushingCrossAreaReader);
                    }
                    if (flushingCrossAreaReader == null)
                    {
                        // this might be a flushing operation scenario's spot/head loss file
                        if (this.DomainDataSet.ModelingElementType(scenarioID).Equals(ModelingElementType.FlushingOperation) &&
                            this.DomainDataSet.SupportElementTypeID(scenarioID) == 175)
                        {
                            // Here the scenario ID fills the flushing study ID slot when the cross
                            // area file name is built.
                            resultFile = FlushingCrossAreaOutputFileName(this.DomainDataSet, scenarioID, false);
                            return this.ValidFlushingCrossAreaFileExists(resultFile);
                        }

                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// A scenario counts as active when a main reader is stored under the current key or a
        /// cross area reader exists for the ID. The OutputReader call can create an empty
        /// per-scenario table as a side effect.
        /// </summary>
        public override bool IsActive(int scenarioID)
        {
            // NOTES: Just because a OutputReader is not null doesn't mean that it is OPEN, flags still need to be checked.

            if (this.OutputReader(scenarioID, 0) != null)
                return true;

            if (this.FlushingCrossAreaOutputReader(scenarioID) != null)
                return true;

            return false;
        }

        /// <summary>
        /// Builds one wildcard pattern for each result extension (out, out-fl, sum-fl, rpc, mso,
        /// alm, sca, crs) from the given database path, with scenario ID 0 and the wildcard flag
        /// set. Every file matching each pattern in its folder is collected, and the matches are
        /// appended in that extension order.
        /// </summary>
        public override string[] ResultPathAndFileNamesFor(string databasePathAndFileName)
        {
            string[] resultFiles = new string[0];

            //
            // Idaho out files
            //
            string outputDataFile = GetFileName(databasePathAndFileName, GetConnectionType(this.DomainDataSet),
                this.DomainDataSet.Id, 0, "out", true);
            string[] outputDataFiles = System.IO.Directory.GetFiles(Path.GetDirectoryName(outputDataFile), Path.GetFileName(outputDataFile));
            resultFiles = ArrayLibrary.Combine(resultFiles, outputDataFiles);

            //
            // Idaho flushing results
            //
            string outputFlushingFile = GetFileName(databasePathAndFileName, GetConnectionType(this.DomainDataSet),
                this.DomainDataSet.Id, 0, "out-fl", true);
            string[] flushingResultsFiles = System.IO.Directory.GetFiles(Path.GetDirectoryName(outputFlushingFile), Path.GetFileName(outputFlushingFile));
            resultFiles = ArrayLibrary.Combine(resultFiles, flushingResultsFiles);

            //
            // Idaho flushing cross sectional area file
            //
            string outputFlushingCrossAreaFile = GetFileName(databasePathAndFileName, GetConnectionType(this.DomainDataSet),
                this.DomainDataSet.Id, 0, "sum-fl", true);
            string[] flushingResultsCrossAreaFiles = System.IO.Directory.GetFiles(Path.GetDirectoryName(outputFlushingCrossAreaFile), Path.GetFileName(outputFlushingCrossAreaFile));
            resultFiles = ArrayLibrary.Combine(resultFiles, flushingResultsCrossAreaFiles);

            //
            // Idaho Run extended period caculation results file
            //
            string episodicComputeResultFile = GetFileName(databasePathAndFileName, GetConnectionType(this.DomainDataSet),
                this.DomainDataSet.Id, 0, "rpc", true);
            string[] episodicReportFiles = System.IO.Directory.GetFiles(Path.GetDirectoryName(episodicComputeResultFile), Path.GetFileName(episodicComputeResultFile));
            resultFiles = ArrayLibrary.Combine(resultFiles, episodicReportFiles);

            //
            // Idaho water quality results file
            //
            string waterQualityOutputPath = GetFileName(databasePathAndFileName, GetConnectionType(this.DomainDataSet),
                this.DomainDataSet.Id, 0, "mso", true);
            string[] waterQualityResultFiles = System.IO.Directory.GetFiles(Path.GetDirectoryName(waterQualityOutputPath), Path.GetFileName(waterQualityOutputPath));
            resultFiles = ArrayLibrary.Combine(resultFiles, waterQualityResultFiles);

            //
            // Idaho Alert messages output file
            //
            string alertMessagesFile = GetFileName(databasePathAndFileName, GetConnectionType(this.DomainDataSet),
                this.DomainDataSet.Id, 0, "alm", true);
            string[] alertMessagesFiles = System.IO.Directory.GetFiles(Path.GetDirectoryName(alertMessagesFile), Path.GetFileName(alertMessagesFile));
            resultFiles = ArrayLibrary.Combine(resultFiles, alertMessagesFiles);

            //
            // Idaho SCADA results output file
            //
            string SCADAResultFile = GetFileName(databasePathAndFileName, GetConnectionType(this.DomainDataSet),
                this.DomainDataSet.Id, 0, "sca", true);
            string[] SCADAResultFiles = System.IO.Directory.GetFiles(Path.GetDirectoryName(SCADAResultFile), Path.GetFileName(SCADAResultFile));
            resultFiles = ArrayLibrary.Combine(resultFiles, SCADAResultFiles);

            //
            // Idaho Per user results output file
            //
            string customerResultFile = GetFileName(databasePathAndFileName, GetConnectionType(this.DomainDataSet),
                this.DomainDataSet.Id, 0, "crs", true);
            string[] customerResultFiles = System.IO.Directory.GetFiles(Path.GetDirectoryName(customerResultFile), Path.GetFileName(customerResultFile));
            resultFiles = ArrayLibrary.Combine(resultFiles, customerResultFiles);

            return resultFiles;
        }

        public int GetRealElementIDForFakeIDUniversal(int potentiallyFakeID)
        {
            // The current implementation of the result engine has no reason to have fake element IDs.
            return ResultDataConnectionLibrary.GetRealElementIDForFakeIDUniversal(potentiallyFakeID);
        }

        /// <summary>
        /// Time step indices are shared by every element of a scenario, so both translations return
        /// the index unchanged; index 5 maps to 5 in either direction.
        /// </summary>
        public int GetTranslatedTimeStepIndex(int scenarioID, int elementID, int timeStepIndex)
        {
            // for the query conversion code.
            return timeStepIndex;
        }

        public int GetReverseTranslatedTimeStepIndex(int scenarioID, int elementID, int localTimeStepIndex)
        {
            // for the query conversion code.
            return localTimeStepIndex;
        }

        /// <summary>
        /// The scenario must have results first, and then the cached node map is checked before the
        /// link map. If the maps were never built, the cached lookups return empty dictionaries and
        /// the element reports no results.
        /// </summary>
        public bool ElementHasResults(int scenarioID, int elementID)
        {
            if (!this.HasResults(scenarioID))
                return false;

            if (this.CachedNodeIDMap(scenarioID).Contains(elementID))
                return true;

            if (this.CachedLinkIDMap(scenarioID).Contains(elementID))
                return true;

            return false;
        }

        /// <summary>
        /// elementID is not used, and the reader is chosen by scenario ID and the current key
        /// string. When the scenario has no table yet, an empty one is stored before null is
        /// returned. Later calls then find the table but still get null until Open adds a reader.
        /// </summary>
        public PressureResultsReader OutputReader(int scenarioID, int elementID)
        {
            if (this.m_readers == null)
                this.m_readers = new Hashtable();

            Hashtable scenarioReaderTable = (Hashtable)this.m_readers[scenarioID];
            if (scenarioReaderTable == null)
            {
                scenarioReaderTable = new Hashtable();
                this.m_readers[scenarioID] = scenarioReaderTable;
                return null;
            }

            string keyString = GetKeyStringFromScenarioID(scenarioID);
            return (PressureResultsReader)scenarioReaderTable[keyString];
        }

        /// <summary>
        /// Lazily creates one SCADA reader for the whole connection. It lives until CloseConnection
        /// or any Close(scenarioID) disposes it and clears the field, after which the next call
        /// builds a new one.
        /// </summary>
        public IScadaDataReader GetScadaDataReader()
        {
            if (m_scadaDataReader == null)
                m_scadaDataReader = new ScadaDataReader(this.DomainDataSet);

            return m_scadaDataReader;
        }

        /// <summary>
        /// The reader's own connection is closed before the reader is disposed. When no reader was
        /// ever created, nothing happens and no reader is created.
        /// </summary>
        public void CloseConnection()
        {
            if (m_scadaDataReader != null)
            {
                GetScadaDataReader().CloseConnection();
                this.CloseScadaReader();
            }
        }

        /// <summary>
        /// Uses the same nested lookup as OutputReader, including storing an empty scenario table
        /// and returning null on the first access.
        /// </summary>
        public MSXAnalysisResultsFileReader MSXOutputReader(int scenarioID)
        {
            if (this.m_msxReaders == null)
                this.m_msxReaders = new Hashtable();

            Hashtable scenarioReaderTable = (Hashtable)this.m_msxReaders[scenarioID];
            if (scenarioReaderTable == null)
            {
                scenarioReaderTable = new Hashtable();
                this.m_msxReaders[scenarioID] = scenarioReaderTable;
                return null;
            }

            string keyString = this.GetKeyStringFromScenarioID(scenarioID);
            return (MSXAnalysisResultsFileReader)scenarioReaderTable[keyString];
        }

        /// <summary>
        /// Alert readers follow the same scenario-then-key nesting, so a reader opened under "12_7"
        /// is invisible while the key is "12".
        /// </summary>
        public AlertMessageReader AlertMessageFileReader(int scenarioID) 
        {
            if (this.m_alertsReaders == null)
                this.m_alertsReaders = new Hashtable();

            Hashtable scenarioReaderTable = (Hashtable)this.m_alertsReaders[scenarioID];
            
            if (scenarioReaderTable == null)
            {
                scenarioReaderTable = new Hashtable();
                this.m_alertsReaders[scenarioID] = scenarioReaderTable;
                return null;
            }

            string keyString = this.GetKeyStringFromScenarioID(scenarioID);

            return (AlertMessageReader)scenarioReaderTable[keyString];
        }

        /// <summary>
        /// Customer result readers use the same nesting, and the first access for a scenario
        /// returns null after creating its empty table.
        /// </summary>
        public CustomerResultsFileReader CustomerResultReader(int scenarioID)
        {
            if (this.m_customerResultsReaders == null)
                this.m_customerResultsReaders = new Hashtable();

            Hashtable scenarioReaderTable = (Hashtable)this.m_customerResultsReaders[scenarioID];
            if (scenarioReaderTable == null)
            {
                scenarioReaderTable = new Hashtable();
                this.m_customerResultsReaders[scenarioID] = scenarioReaderTable;
                return null;
            }

            string keyString = this.GetKeyStringFromScenarioID(scenarioID);
            return (CustomerResultsFileReader)scenarioReaderTable[keyString];
        }

        /// <summary>
        /// Flow is compared against ZeroFlowTolerance (0.025). For example, -0.03 gives -0.005 &lt;
        /// 0, so Negative; 0.02 gives 0.02 - 0.025 &lt; 0, so NoFlow; 0.03 gives Positive. Exactly
        /// 0.025 gives 0, which is not greater than 0, so NoFlow.
        /// </summary>
        public LandaVioion GetLandaVioionBasic(double flow)
        {
            if ((this.ZeroFlowTolerance + flow) < 0)
                return LandaVioion.Negative;

            if ((flow - this.ZeroFlowTolerance) > 0)
                return LandaVioion.Positive;

            return LandaVioion.NoFlow;
        }

        /// <summary>
        /// Builds notifications for the main run first and then, when a flushing reader exists, for
        /// each flushing event of the scenario. Returns null, not an empty array, when there is no
        /// main reader under the current key.
        /// </summary>
        public override IUserNotification[] GetRunUserNotificationsSummary(int scenarioID)
        {
            PressureResultsReader outputReader;
            outputReader = this.OutputReader(scenarioID, 0);

            if (outputReader != null)
            {
                ArrayList runNotifications = new WaterNotificationConverter(
                    this, 
                    this.DomainDataSet, 
                    outputReader, 
                    this.CachedNodeIndexMap(scenarioID), 
                    this.CachedLinkIndexMap(scenarioID),
                    this.SupportsAlerts).GetRunNotifications(scenarioID);

                ArrayList flushingRunNotifications = new ArrayList();

                // For each event the active flushing event ID is swapped in, which changes both
                // the key string and the output file name, so Open loads that event's output under
                // its own key. The previous ID is restored after each event, and readers opened
                // this way remain in m_readers.
                if (this.FlushingOutputReader(scenarioID) != null)
                {
                    HmIDCollection IDs = this.GetFlushingEventIDsForScenarioID(scenarioID);

                    for (int i = 0; i < IDs.Count; i++)
                    {
                        // save off the old active event
                        int oldActiveFlushingEventID = this.m_activeFlushingEventID;

                        // set the new active event
                        this.m_activeFlushingEventID = IDs[i];

                        if (!this.IsActive(scenarioID))
                            this.Open(scenarioID);

                        outputReader = this.OutputReader(scenarioID, 0);

                        if (outputReader != null)
                        {
                            ArrayList eventNotification = new WaterNotificationConverter(
                                this,
                                this.DomainDataSet,
                                outputReader,
                                this.CachedNodeIndexMap(scenarioID),
                                this.CachedLinkIndexMap(scenarioID),
                                this.SupportsAlerts).GetRunNotifications(scenarioID);

                            // only show the begin and complete notifications.  Show flowing full
                            // notifications only if on the profile - remove the rest
                            for (int j = eventNotification.Count - 1; j >= 0; --j)
                            {
                                // The loop runs backwards so RemoveAt does not shift entries that
                                // have not been visited yet. An entry is kept if it is Information
                                // level or carries message ID 41849 or 41876, and each kept entry
                                // has its ElementId set to the flushing event ID.
                                CalculationUserNotification notif = (CalculationUserNotification)eventNotification[j];

                                if (notif.Level != NotificationLevel.Information && notif.MessageId != 41849 && notif.MessageId != 41876)
                                    eventNotification.RemoveAt(j);
                                else
                                    notif.ElementId = this.m_activeFlushingEventID;
                            }

                            flushingRunNotifications.AddRange(eventNotification);                            
                        }

                        // reset the active flushing event
                        this.m_activeFlushingEventID = oldActiveFlushingEventID;
                    }
                }

                // Main run notifications fill the front of the array and flushing event
                // notifications follow; with 3 run entries and 2 flushing entries, the flushing
                // ones land at indices 3 and 4.
                IUserNotification[] result = new IUserNotification[flushingRunNotifications.Count + runNotifications.Count];

                for (int i = 0; i < runNotifications.Count; i++)
                {
                    result[i] = (IUserNotification)runNotifications[i];
                }

                for (int i = 0; i < flushingRunNotifications.Count; i++)
                {
                    result[runNotifications.Count + i] = (IUserNotification)flushingRunNotifications[i];
                }

                return result;
            }

            return null;
        }

        /// <summary>
        /// Returns an empty array when there is no reader or the file lacks calculation flags.
        /// timeStepIndex must be a valid index into the cached time steps, and that step's seconds
        /// value is passed along with the index.
        /// </summary>
        public override IUserNotification[] GetTimeStepUserNotificationsSummary(int scenarioID, int timeStepIndex)
        {
            PressureResultsReader outputReader;
            outputReader = this.OutputReader(scenarioID, 0);
            
            // Bug 28237: check for Calc flags - not tossing exceptions in all of these
            // paths enables this to work on old files 

            if (outputReader != null && outputReader.AreCalculationFlagsPresent)
            {
                ArrayList notifications = new WaterNotificationConverter(		
                    this,
                    this.DomainDataSet,
                    outputReader,
                    this.CachedNodeIndexMap(scenarioID),
                    this.CachedLinkIndexMap(scenarioID),
                    this.SupportsAlerts).GetNotificationsForTimeStep(timeStepIndex, this.CachedTimeStepsInSeconds(scenarioID)[timeStepIndex], scenarioID);

                IUserNotification[] result = new IUserNotification[notifications.Count];
                notifications.CopyTo(result);
                return result;
            }

            return new IUserNotification[0];
        }

        public override IUserNotification[] GetUserNotifications(int scenarioID, int elementID, int timeStepIndex)
        {
            PressureResultsReader outputReader;
            outputReader = this.OutputReader(scenarioID, elementID);

            return null;
        }

        /// <summary>
        /// Follows the time step summary pattern without the calculation flag check, and returns
        /// the status notifications for one time step.
        /// </summary>
        public IUserNotification[] GetStatusUserNotifications(int scenarioID, int elementID, int timeStepIndex)
        {
            PressureResultsReader outputReader;
            outputReader = this.OutputReader(scenarioID, elementID);
            
            if (outputReader != null)
            {
                ArrayList notifications = new WaterNotificationConverter(
                    this, 
                    this.DomainDataSet, 
                    outputReader, 
                    this.CachedNodeIndexMap(scenarioID), 
                    this.CachedLinkIndexMap(scenarioID),
                    this.SupportsAlerts).GetStatusNotificationsForTimeStep(timeStepIndex, this.CachedTimeStepsInSeconds(scenarioID)[timeStepIndex], scenarioID);

                IUserNotification[] result = new IUserNotification[notifications.Count];
                notifications.CopyTo(result);
                return result;
            }

            return new IUserNotification[0];
        }

        /// <summary>
        /// Uses the converter's status change query for the time step. elementID only reaches
        /// OutputReader, which ignores it.
        /// </summary>
        public IUserNotification[] GetIntraStatusUserNotifications(int scenarioID, int elementID, int timeStepIndex)
        {
            PressureResultsReader outputReader;
            outputReader = this.OutputReader(scenarioID, elementID);

            if (outputReader != null)
            {
                ArrayList notifications = new WaterNotificationConverter(
                    this, 
                    this.DomainDataSet, 
                    outputReader, 
                    this.CachedNodeIndexMap(scenarioID), 
                    this.CachedLinkIndexMap(scenarioID),
                    this.SupportsAlerts).GetStatusChangeNotificationsForTimeStep(timeStepIndex, this.CachedTimeStepsInSeconds(scenarioID)[timeStepIndex], scenarioID);

                IUserNotification[] result = new IUserNotification[notifications.Count];
                notifications.CopyTo(result);
                return result;
            }

            return new IUserNotification[0];
        }

        /// <summary>
        /// Walks every cached time step and concatenates the notifications for messageKey. The
        /// first step's list becomes the accumulator, so later AddRange calls change it, and one
        /// converter instance serves every step.
        /// </summary>
        public IUserNotification[] GetSubUserNotifications(int scenarioID, int messageKey)
        {
			PressureResultsReader outputReader;
            outputReader = this.OutputReader(scenarioID, 0);

			// Bug 28237: check for calc flags and just return 0 IUserNotifications if not
            if (outputReader != null && outputReader.AreCalculationFlagsPresent)
            {
				WaterNotificationConverter warningChecker = new WaterNotificationConverter(
					this, 
					this.DomainDataSet, 
					outputReader, 
					this.CachedNodeIndexMap(scenarioID), 
					this.CachedLinkIndexMap(scenarioID),
					this.SupportsAlerts);

                ArrayList result = null;
                for (int i = 0; i < this.CachedTimeStepsInSeconds(scenarioID).Length; ++i)
                {
                    ArrayList notifications = warningChecker.GetSubNotificationsForMessageKey(i, this.CachedTimeStepsInSeconds(scenarioID)[i], scenarioID, messageKey);
                    if (result == null)
                        result = notifications;
                    else
                        result.AddRange(notifications);
                }

                IUserNotification[] output = new IUserNotification[result.Count];
                result.CopyTo(output);
                return output;
            }

            return new IUserNotification[0];
        }

        /// <summary>
        /// Maps an element ID to its zero-based position in the reader's node ID list for the
        /// current key. When nothing is cached, a fresh empty dictionary is returned and is not
        /// stored.
        /// </summary>
        public IHmIDToObjectDictionary CachedNodeIDMap(int scenarioID)
        {
            object re;

            Hashtable scenarioTable = null;
            if (m_cachedNodeIDMaps != null)
                scenarioTable = (Hashtable)m_cachedNodeIDMaps[scenarioID];

            if (scenarioTable != null)
            {
                re = scenarioTable[GetKeyStringFromScenarioID(scenarioID)];

                if (re != null)
                    return (IHmIDToObjectDictionary)re;
            }

            // Should never hit this case.
            return new ChunkyHmIDToObjectHashtable(1024); // the most efficient size.
        }

        /// <summary>
        /// Link counterpart of CachedNodeIDMap, filled by LoadLinkIDMap under the same scenario and
        /// key.
        /// </summary>
        public IHmIDToObjectDictionary CachedLinkIDMap(int scenarioID)
        {
            object re;

            Hashtable scenarioTable = null;
            if (m_cachedLinkIDMaps != null)
                scenarioTable = (Hashtable)m_cachedLinkIDMaps[scenarioID];

            if (scenarioTable != null)
            {
                re = scenarioTable[GetKeyStringFromScenarioID(scenarioID)];

                if (re != null)
                    return (IHmIDToObjectDictionary)re;
            }

            // Should never hit this case.
            return new ChunkyHmIDToObjectHashtable(1024); // the most efficient size.
        }
		#endregion

        #region Public Properties
        /// <summary>
        /// Setting this changes GetKeyStringFromScenarioID and the main output file name. It takes
        /// precedence over ActiveFlushingEventID when both are non-zero.
        /// </summary>
        public int ActiveFireFlowID
        {
            get { return this.m_activeFireFlowID; }
            set { this.m_activeFireFlowID = value; }
        }

        /// <summary>
        /// Enters the key only while ActiveFireFlowID is zero. GetRunUserNotificationsSummary sets
        /// the backing field temporarily and restores it afterwards.
        /// </summary>
        public int ActiveFlushingEventID
        {
            get { return this.m_activeFlushingEventID; }
            set { this.m_activeFlushingEventID = value; }
        }

        public int ActiveFlushingStudyID
        {
            get
            {
                return this.m_activeFlushingStudyID;
            }
            set
            {
                this.m_activeFlushingStudyID = value;
            }
        }

        /// <summary>
        /// While this holds a scenario's ID, HasResults reports no results for that scenario,
        /// whatever files exist on disk.
        /// </summary>
        public int CurrentlyCalculatingScenarioID
        {
            get 
            { 
                return this.m_currentlyCalculatingScenarioID; 
            }
            set 
            { 
                this.m_currentlyCalculatingScenarioID = value; 
            }
        }

        /// <summary>
        /// Passed to every WaterNotificationConverter that this class builds.
        /// </summary>
        public bool SupportsAlerts
        {
            get { return this.m_supportsAlerts; }
            set { m_supportsAlerts = value; }
        }

        /// <summary>
        /// Flows with an absolute value of 0.025 or less count as zero flow in
        /// GetLandaVioionBasic.
        /// </summary>
        public double ZeroFlowTolerance
        {
            get { return 0.025; }
        }
        #endregion

        #region Internal Methods
        /// <summary>
        /// Looks up the reader stored under the bare scenario ID key, ignoring any active fire flow
        /// or flushing event. Unlike OutputReader, it does not create an empty scenario table when
        /// nothing is found.
        /// </summary>
        internal PressureResultsReader FireFlowResultsOutputReader(int scenarioID)
        {
            if (this.m_readers == null)
                this.m_readers = new Hashtable();

            Hashtable scenarioReaderTable = (Hashtable)this.m_readers[scenarioID];
            if (scenarioReaderTable != null)
                return (PressureResultsReader)scenarioReaderTable[scenarioID.ToString(CultureInfo.InvariantCulture)];

            return null;
        }

        /// <summary>
        /// Flushing readers are keyed by scenario ID only, and the result is null when none was
        /// opened.
        /// </summary>
        internal FlushingResultsFileReader FlushingOutputReader(int scenarioID)
        {
            if (m_flushingReaders == null)
                m_flushingReaders = new Hashtable();

            return (FlushingResultsFileReader)m_flushingReaders[scenarioID];
        }

        /// <summary>
        /// Creates the dictionary on demand, which is what lets Open call Add afterwards. Open and
        /// HasResults pass a scenario ID into this study ID parameter.
        /// </summary>
        internal FlushingCrossAreaResultsFileReader FlushingCrossAreaOutputReader(int studyID)
        {
            FlushingCrossAreaResultsFileReader reader = null;

            if (m_flushingCrossAreaReaders == null)
                m_flushingCrossAreaReaders = new Dictionary<int, FlushingCrossAreaResultsFileReader>();

            if (!m_flushingCrossAreaReaders.TryGetValue(studyID, out reader))
                return null;

            return reader;
        }

        /// <summary>
        /// Time steps are cached per scenario and key string. A missing or empty array is reloaded
        /// on every call, so a main reader opened later is picked up, while a scenario with no
        /// reader keeps returning an empty array.
        /// </summary>
        internal int[] CachedTimeStepsInSeconds(int scenarioID)
        {
            if (m_timeStepCache == null)
                m_timeStepCache = new Hashtable();

            Hashtable scenarioTable = (Hashtable)m_timeStepCache[scenarioID];
            if (scenarioTable == null)
                scenarioTable = new Hashtable();

            int[] timeSteps = null;
            if (scenarioTable.Count != 0)
                timeSteps = (int[])scenarioTable[GetKeyStringFromScenarioID(scenarioID)];

            // load the time steps when they are not cached yet
            if (timeSteps == null || timeSteps.Length == 0)
            {
                timeSteps = GetTimeStepsForScenarioID(scenarioID);
                scenarioTable[GetKeyStringFromScenarioID(scenarioID)] = timeSteps;
                m_timeStepCache[scenarioID] = scenarioTable;
            }

            return timeSteps;
        }

        /// <summary>
        /// Maps a one-based position to an element ID, the reverse of CachedNodeIDMap. An empty
        /// Hashtable is returned, and not stored, when nothing is cached.
        /// </summary>
        internal IDictionary CachedNodeIndexMap(int scenarioID)
        {
            object re;

            Hashtable scenarioTable = null;
            if (m_cachedNodeIndexMaps != null)
                scenarioTable = (Hashtable)m_cachedNodeIndexMaps[scenarioID];

            if (scenarioTable != null)
            {
                re = scenarioTable[GetKeyStringFromScenarioID(scenarioID)];

                if (re != null)
                    return (IDictionary)re;
            }

            return new Hashtable();
        }

        /// <summary>
        /// Link counterpart of CachedNodeIndexMap, filled by LoadLinkIndexMap.
        /// </summary>
        internal IDictionary CachedLinkIndexMap(int scenarioID)
        {
            object re;

            Hashtable scenarioTable = null;
            if (m_cachedLinkIndexMaps != null)
                scenarioTable = (Hashtable)m_cachedLinkIndexMaps[scenarioID];

            if (scenarioTable != null)
            {
                re = scenarioTable[GetKeyStringFromScenarioID(scenarioID)];

                if (re != null)
                    return (IDictionary)re;
            }

            return new Hashtable();
        }

        /// <summary>
        /// Holds elevation maps for a single scenario, keyed by time step. After calls for scenario
        /// 4 at steps 0 and 1, a call for scenario 5 replaces the table, so returning to scenario 4
        /// regenerates both. A null from generation is stored, but the null check treats it as
        /// missing and retries on the next call.
        /// </summary>
        internal IHmIDToDoubleDictionary GetRENDATIA_Tin(int scenarioID, int timeStep)
        {
            // the cache only holds the maps of one scenario
            if (scenarioID != m_scenarioIDOfCachedSpotEnhancedRENDATIAMap || m_cachedSpotEnhancedRENDATIAMap == null)
                m_cachedSpotEnhancedRENDATIAMap = new Hashtable();

            object elevations = m_cachedSpotEnhancedRENDATIAMap[timeStep];
            if (elevations == null)
            {
                elevations = GenerateSpotEnhancedElevationMap(scenarioID, timeStep);
                m_cachedSpotEnhancedRENDATIAMap[timeStep] = elevations;
            }

            m_scenarioIDOfCachedSpotEnhancedRENDATIAMap = scenarioID;
            return (IHmIDToDoubleDictionary)elevations;
        }
        #endregion

        #region Data Brokers
        /// <summary>
        /// Dispatches on exact, case-sensitive record type names, and unknown names fall through to
        /// a NullRecordDataBroker that carries the name. IdahoCustomerNodeData and
        /// IdahoCustomerNodeResults both yield a WaterCustomerRecordDataBroker.
        /// </summary>
        protected override IResultRecordDataBroker NewResultRecordDataBroker(string resultRecordTypeName)
        {
            if (resultRecordTypeName.Equals("IdahoNodeResults"))
                return new WaterNodeRecordDataBroker(this);

            else if (resultRecordTypeName.Equals("IdahoPipeResults"))
                return new WaterLinkRecordDataBroker(this);

            else if (resultRecordTypeName.Equals("IdahoPipeFlushingResults"))
                return new WaterFlushingLinkRecordDataBroker(this);

            else if (resultRecordTypeName.Equals("IdahoDemandNodeResults"))
                return new WaterDemandNodeRecordDataBroker(this);

            else if (resultRecordTypeName.Equals("IdahoLandaVioionResults"))
                return new WaterLandaVioionResultsDataBroker(this);

            else if (resultRecordTypeName.Equals("IdahoStorageResults"))
                return new WaterStorageNodeRecordDataBroker(this);

            else if (resultRecordTypeName.Equals("IdahoPressureNodeResults"))
                return new WaterPressureNodeRecordDataBroker(this);

            else if (resultRecordTypeName.Equals("IdahoPumpResults"))
                return new WaterPumpRecordDataBroker(this);

            else if (resultRecordTypeName.Equals("IdahoValveResults"))
                return new WaterValveRecordDataBroker(this);

            else if (resultRecordTypeName.Equals("IdahoTurbineResults"))
                return new WaterTurbineRecordDataBroker(this);

            else if (resultRecordTypeName.Equals("IdahoOrificeBetweenTwoPipesResults"))
                return new WaterOrificeRecordDataBroker(this);

            else if (resultRecordTypeName.Equals("IdahoCheckValveResults"))
                return new WaterCheckValveRecordDataBroker(this);

            else if (resultRecordTypeName.Equals("IdahoConventionalTankResults"))
                return new WaterConventionalTankRecordDataBroker(this);

            else if (resultRecordTypeName.Equals("IdahoHydroTankResults"))
                return new WaterHydroTankRecordDataBroker(this);

            else if (resultRecordTypeName.Equals("IdahoWaterQualityResults"))
                return new WaterQualityResultsRecordDataBroker(this);

            else if (resultRecordTypeName.Equals("IdahoAlertsResults"))
                return new WaterAlertsRecordDataBroker(this);

            else if (resultRecordTypeName.Equals("HmiScenarioResultRecord"))
                return new WaterScenarioResultRecordDataBroker(this);

            else if (resultRecordTypeName.Equals("IdahoPDDResults"))
                return new WaterPDDRecordDataBroker(this);
            
            else if (resultRecordTypeName.Equals("IdahoIsolationValveResults"))
                return new WaterIsolationValveRecordDataBroker(this);

            else if (resultRecordTypeName.Equals("IdahoFireFlowResults"))
                return new WaterFireFlowNodeRecordDataBroker(this);

            else if (resultRecordTypeName.Equals("IdahoSpotResults")) // this is the name that the new spot results came back with on the spot/head loss reports & graphics.
                return new WaterSpotElevationResultsRecordDataBroker(this);

            else if (resultRecordTypeName.Equals("IdahoPressureNodeStatistics"))
                return new WaterPressureResultsStatisticsDataBroker(this);

            else if (resultRecordTypeName.Equals("IdahoPipeStatistics"))
                return new WaterPipeStatisticsResultsDataBroker(this);
            
            else if (resultRecordTypeName.Equals("IdahoTcvResults"))
                return new WaterTcvResultsDataBroker(this);

            else if (resultRecordTypeName.Equals("IdahoFcvResults"))
                return new WaterFcvResultsDataBroker(this);

            else if (resultRecordTypeName.Equals("IdahoPipeWaterQualityResults"))
                return new WaterQualityLinkRecordDataBroker(this);

            else if (resultRecordTypeName.Equals("IdahoBatteryResults"))
                return new PumpBatteryResultsDataBroker(this); 

            else if (resultRecordTypeName.Equals("IdahoPressureValveResults"))
                return new WaterPressureValveRecordDataBroker(this);

            else if (resultRecordTypeName.Equals("IdahoDomainElementResults"))
                return new WaterDomainElementResultDataBroker(this);

            else if (resultRecordTypeName.Equals("IdahoClosableElementResults"))
                return new WaterClosableElementsResultsDataBroker(this);

            else if (resultRecordTypeName.Equals("IdahoDirectedNodeResults"))
                return new WaterDirectedNodeResultsDataBroker(this);

            else if (resultRecordTypeName.Equals("IdahoDischargeToAtmosphereResults"))
                return new WaterDischargeToAtmosphereRecordDataBroker(this);

            else if (resultRecordTypeName.Equals("IdahoPeriodicHeadFlowResults"))
                return new WaterPeriodicHeadFlowRecordDataBroker(this);

            else if (resultRecordTypeName.Equals("IdahoTankResults"))
                return new WaterTankRecordDataBroker(this);

            else if (resultRecordTypeName.Equals("IdahoControlValveResults"))
                return new WaterControlValveResultsDataBroker(this);

            else if (resultRecordTypeName.Equals("IdahoCustomerNodeData"))
                return new WaterCustomerRecordDataBroker(this);

            else if (resultRecordTypeName.Equals("ScadaElementData"))
                return new ScadaElementRecordDataBroker(this);

            else if (resultRecordTypeName.Equals("IdahoCustomerNodeResults"))
                return new WaterCustomerRecordDataBroker(this);

            return new NullRecordDataBroker(this, resultRecordTypeName);
        }

        protected override IResultRecordDataBroker NewStandardResultRecordDataBroker()
        {
            return new WaterStandardResultRecordDataBroker(this);
        }
        #endregion

        #region Connection Methods

        /// <summary>
        /// The flushing reader is closed and then removed by scenario ID. The cross area reader is
        /// disposed and removed under the same ID, so the next lookup returns null and Open can
        /// recreate it.
        /// </summary>
        private void CloseFlushingOutput(int scenarioID)
        {
            // Close Flushing output if possible
            if (this.FlushingOutputReader(scenarioID) != null)
            {
                this.FlushingOutputReader(scenarioID).Close();
                m_flushingReaders.Remove(scenarioID);
            }

            // Close Flushing cross area output if possible.
            FlushingCrossAreaResultsFileReader fcar = this.FlushingCrossAreaOutputReader(scenarioID);
            if (fcar != null)
            {
                fcar.Dispose();
                m_flushingCrossAreaReaders.Remove(scenarioID);
            }
        }

        /// <summary>
        /// Disposes and clears the shared SCADA reader so that GetScadaDataReader builds a new one
        /// on its next call.
        /// </summary>
        private void CloseScadaReader()
        {
            IScadaDataReader scadaReader = this.m_scadaDataReader;
            if (scadaReader != null)
            {
                scadaReader.Dispose();
                m_scadaDataReader = null;
            }
        }

        /// <summary>
        /// Node and link maps, time steps and index maps are removed for the scenario under every
        /// key. The spot RENDATIA cache and all flushing cross area readers are cleared for every
        /// scenario, not just this one. Cross area readers are disposed before the dictionary is
        /// dropped.
        /// </summary>
        private void PurgeCaches(int scenarioID)
        {           
            // Free up timesteps and element IDs cache.
            if (m_timeStepCache != null)
                m_timeStepCache.Remove(scenarioID);
            if (m_cachedNodeIDMaps != null)
                m_cachedNodeIDMaps.Remove(scenarioID);
            if (m_cachedLinkIDMaps != null)
                m_cachedLinkIDMaps.Remove(scenarioID);

            if (m_cachedNodeIndexMaps != null)
                m_cachedNodeIndexMaps.Remove(scenarioID);
            if (m_cachedLinkIndexMaps != null)
                m_cachedLinkIndexMaps.Remove(scenarioID);
                      
            if (m_cachedSpotEnhancedRENDATIAMap != null)
                m_cachedSpotEnhancedRENDATIAMap = null;

            // Free Flushing Cross Area Maps (Used in Flushing Operation Graphs)
            if (m_flushingCrossAreaReaders != null)
            {
                foreach (KeyValuePair<int, FlushingCrossAreaResultsFileReader> pair in m_flushingCrossAreaReaders)
                {
                    pair.Value.Dispose();
                }
                m_flushingCrossAreaReaders = null;
            }
        }

        /// <summary>
        /// The wildcard pattern is split into a folder and a file mask for Directory.GetFiles. Each
        /// matching file is deleted on its own and any failure is ignored, so one locked file does
        /// not stop the rest.
        /// </summary>
        private void DeleteFireFlowAuxiliaryResults(int scenarioID)
        {
            string outputFile = OutputFileName(this.DomainDataSet, scenarioID, -1, 0, true);

            // get all the files matching this wildcard
            string[] filesToDelete = System.IO.Directory.GetFiles(Path.GetDirectoryName(outputFile), Path.GetFileName(outputFile));

            for (int i = 0; i <= filesToDelete.GetUpperBound(0); ++i)
            {
                if (System.IO.File.Exists(filesToDelete[i]))
                {
                    try
                    {
                        System.IO.File.Delete(filesToDelete[i]);
                    }
                    catch (Exception)
                    {
                    }
                }
            }
        }

        /// <summary>
        /// Works like the fire flow cleanup, but with -1 in the flushing event position of the file
        /// name instead.
        /// </summary>
        private void DeleteFlushingAuxiliaryResults(int scenarioID)
        {
            string outputFile = OutputFileName(this.DomainDataSet, scenarioID, 0, -1, true);

            // get all the files matching this wildcard
            string[] filesToDelete = System.IO.Directory.GetFiles(Path.GetDirectoryName(outputFile), Path.GetFileName(outputFile));

            for (int i = 0; i <= filesToDelete.GetUpperBound(0); ++i)
            {
                if (System.IO.File.Exists(filesToDelete[i]))
                {
                    try
                    {
                        System.IO.File.Delete(filesToDelete[i]);
                    }
                    catch (Exception)
                    {
                    }
                }
            }
        }

        /// <summary>
        /// Deletes only the main scenario output, whose name carries no fire flow or flushing IDs,
        /// and ignores any failure.
        /// </summary>
        private void DeleteMainOutput(int scenarioID)
        {
            string outFile = OutputFileName(this.DomainDataSet, scenarioID);

            if (System.IO.File.Exists(outFile))
            {
                try
                {
                    System.IO.File.Delete(outFile);
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Deletes the scenario's flushing output, built without the wildcard, if it exists;
        /// failures are swallowed.
        /// </summary>
        private void DeleteFlushingOutput(int scenarioID)
        {
            string flushingOutFile = FlushingOutputFileName(this.DomainDataSet, scenarioID, false);

            if (System.IO.File.Exists(flushingOutFile))
            {
                try
                {
                    System.IO.File.Delete(flushingOutFile);
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Deletes the scenario's MSX output if present, ignoring failures in the same way as the
        /// other deletes.
        /// </summary>
        private void DeleteMSXOutput(int scenarioID)
        {
            string msxOutFile = MSXOutputFileName(this.DomainDataSet, scenarioID);

            if (System.IO.File.Exists(msxOutFile))
            {
                try
                {
                    System.IO.File.Delete(msxOutFile);
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// The SCADA result file is deleted through the same existence check and swallowed-error
        /// pattern.
        /// </summary>
        private void DeleteSCADAResultFile(int scenarioID)
        {
            string scadaResultFile = SCADAResultFileName(this.DomainDataSet, scenarioID);

            if (System.IO.File.Exists(scadaResultFile))
            {
                try
                {
                    File.Delete(scadaResultFile);
                }
                catch
                { /* handle this gracefully - no need to tell the user, they did request the file delete */ }
            }
        }

        private void DeleteAlertMessageFile(int scenarioID)
        {
            string alertMessagesFile = AlertMessageFileName(this.DomainDataSet, scenarioID);

            if (System.IO.File.Exists(alertMessagesFile))
            {
                try
                {
                    File.Delete(alertMessagesFile);
                }
                catch
                { /* handle this gracefully - no need to tell the user, they did request the file delete */ }
            }
        }

        /// <summary>
        /// Deletes the customer results file, and an error during deletion is ignored.
        /// </summary>
        private void DeleteCustomerResultsFile(int scenarioID)
        {
            string customerResultsFile = CustomerResultsFileName(this.DomainDataSet, scenarioID);

            if (System.IO.File.Exists(customerResultsFile))
            {
                try
                {
                    File.Delete(customerResultsFile);
                }
                catch
                { /* handle this gracefully - no need to tell the user, they did request the file delete */ }
            }
        }

        /// <summary>
        /// Disposes the cross area reader for one study ID and removes it from the dictionary, so a
        /// later lookup returns null.
        /// </summary>
        private void CloseFlushingCrossAreaOutput(int studyID)
        {
            if (this.FlushingCrossAreaOutputReader(studyID) != null)
            {
                this.FlushingCrossAreaOutputReader(studyID).Dispose();
                m_flushingCrossAreaReaders.Remove(studyID);
            }
        }

        /// <summary>
        /// Fire flow wins over flushing event. Scenario 12 with fire flow 7 and flushing event 3
        /// gives "12_7", with only flushing event 3 it gives "12_3", and with neither it gives
        /// "12". Invariant culture keeps the digits independent of the current locale.
        /// </summary>
        private string GetKeyStringFromScenarioID(int scenarioID)
        {
            if (this.ActiveFireFlowID != 0)
                return scenarioID.ToString(CultureInfo.InvariantCulture) + "_" + this.ActiveFireFlowID.ToString(CultureInfo.InvariantCulture);

            if (this.ActiveFlushingEventID != 0)
                return scenarioID.ToString(CultureInfo.InvariantCulture) + "_" + this.ActiveFlushingEventID.ToString(CultureInfo.InvariantCulture);

            return scenarioID.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Main scenario keys have no underscore, because only auxiliary contexts append one.
        /// </summary>
        private bool KeyStringRepresentsMainScenario(string keyString)
        {
            return !keyString.Contains("_");
        }

        /// <summary>
        /// With key "12_7" and current scenario 12, the result is true when either active ID equals
        /// 7. Only the first two tokens are read, and int.Parse throws if either one is not an
        /// integer.
        /// </summary>
        private bool KeyStringRepresentsActiveAuxiliaryContext(string keyString, int currentScenarioID)
        {
            if (!keyString.Contains("_"))
                return false;

            string[] keyStrings = StringLibrary.GetTokens(keyString, new char[] { '_' });

            int keyScenarioID = int.Parse(keyStrings[0]);
            int keyAuxiliaryID = int.Parse(keyStrings[1]);

            if (keyScenarioID == currentScenarioID)
            {
                if (this.ActiveFireFlowID == keyAuxiliaryID || this.ActiveFlushingEventID == keyAuxiliaryID)
                    return true;
            }

            return false;
        }

        /// <summary>
        /// An empty array means no main reader exists under the current key.
        /// </summary>
        private int[] GetTimeStepsForScenarioID(int scenarioID)
        {
            // shortcut for calls that don't care about elementID
            int[] timeSteps;
            PressureResultsReader outputReader = this.OutputReader(scenarioID, 0);
            if (outputReader != null)
                timeSteps = outputReader.TimeSteps;
            else
                timeSteps = new int[0];

            return timeSteps;
        }
        #endregion

        #region Static Methods
        /// <summary>
        /// Every file name here comes from GetFileName with the data set's output base path,
        /// connection type and ID, plus a scenario ID and an extension. The extension is what tells
        /// the helpers apart.
        /// </summary>
        public static string MSXInputFileName(IDomainDataSet domainDataSet, int scenarioID)
        {
            return GetFileName(GetOutputFileBasePath(domainDataSet), GetConnectionType(domainDataSet), domainDataSet.Id, scenarioID, "msx", false);
        }

        private static string ReportFileName(IDomainDataSet domainDataSet, int scenarioID, bool withWildCard)
        {
            return GetFileName(GetOutputFileBasePath(domainDataSet), GetConnectionType(domainDataSet), domainDataSet.Id, scenarioID, "rpc", withWildCard);
        }

        public static string ReportFileName(IDomainDataSet domainDataSet, int scenarioID)
        {
            return GetFileName(GetOutputFileBasePath(domainDataSet), GetConnectionType(domainDataSet), domainDataSet.Id, scenarioID, "rpc", false);
        }

        /// <summary>
        /// This overload adds the fire flow and flushing event IDs, giving each auxiliary context
        /// its own main output name. The wildcard flag lets callers match many such names at once.
        /// </summary>
        private static string OutputFileName(IDomainDataSet domainDataSet, int scenarioID, int fireFlowNodeID, int flushingEventID, bool withWildCard)
        {
            return GetFileName(GetOutputFileBasePath(domainDataSet), GetConnectionType(domainDataSet), domainDataSet.Id, scenarioID, fireFlowNodeID, flushingEventID, "out", withWildCard);
        }

        private static string OutputFileName(IDomainDataSet domainDataSet, int scenarioID, bool withWildCard)
        {
            return GetFileName(GetOutputFileBasePath(domainDataSet), GetConnectionType(domainDataSet), domainDataSet.Id, scenarioID, "out", withWildCard);
        }

        public static string OutputFileName(IDomainDataSet domainDataSet, int scenarioID, int fireFlowNodeID, int flushingEventID)
        {
            return GetFileName(GetOutputFileBasePath(domainDataSet), GetConnectionType(domainDataSet), domainDataSet.Id, scenarioID, fireFlowNodeID, flushingEventID, "out", false);
        }

        public static string OutputFileName(IDomainDataSet domainDataSet, int scenarioID)
        {
            return GetFileName(GetOutputFileBasePath(domainDataSet), GetConnectionType(domainDataSet), domainDataSet.Id, scenarioID, "out", false);
        }

        public static string MSXOutputFileName(IDomainDataSet domainDataSet, int scenarioID)
        {
            return GetFileName(GetOutputFileBasePath(domainDataSet), GetConnectionType(domainDataSet), domainDataSet.Id, scenarioID, "mso", false);
        }

        public static string AlertMessageFileName(IDomainDataSet domainDataSet, int scenarioID)
        {
            return GetFileName(GetOutputFileBasePath(domainDataSet), GetConnectionType(domainDataSet), domainDataSet.Id, scenarioID, "alm", false);
        }

        public static string CustomerResultsFileName(IDomainDataSet domainDataSet, int scenarioID)
        {
            return GetFileName(GetOutputFileBasePath(domainDataSet), GetConnectionType(domainDataSet), domainDataSet.Id, scenarioID, "crs", false);
        }

        public static string SCADAResultFileName(IDomainDataSet domainDataSet, int scenarioID)
        {
            return GetFileName(GetOutputFileBasePath(domainDataSet), GetConnectionType(domainDataSet), domainDataSet.Id, scenarioID, "sca", false);
        }

		public static string SCADAElementResultFileName(IDomainDataSet domainDataSet, int scenarioID)
		{
			return GetFileName(GetOutputFileBasePath(domainDataSet), GetConnectionType(domainDataSet), domainDataSet.Id, scenarioID, "xml", false);
		}

        public static string SCADAValuesFileName(IDomainDataSet domainDataSet, int scenarioID)
        {
            // Passes an extra name part before the extension, so the SCADA values file has a name
            // distinct from the SCADA element file even though both use xml.
            return GetFileName(GetOutputFileBasePath(domainDataSet), GetConnectionType(domainDataSet), domainDataSet.Id, scenarioID, "SCADAValues", "xml", false);
        }

        /// <summary>
        /// Static, so one value is shared by every connection in the process.
        /// </summary>
        public static string PredefinedOutputFileBasePath
        {
            get { return s_predefinedOutputFileBasePath; }
            set { s_predefinedOutputFileBasePath = value; }
        }
        #endregion

		#region Specific WaterGEMS Interface (IFlushingResultDataConnection & ITimeOperationResultDataConnection)
        /// <summary>
        /// Flushing outputs use the out-fl extension, and the scenario ID fills the ID slot.
        /// </summary>
        internal static string FlushingOutputFileName(IDomainDataSet domainDataSet, int scenarioID, bool withWildCard)
        {
            return GetFileName(GetOutputFileBasePath(domainDataSet), GetConnectionType(domainDataSet), domainDataSet.Id, scenarioID, "out-fl", withWildCard);
        }

        /// <summary>
        /// Cross area outputs use sum-fl and put a flushing study ID in the scenario slot.
        /// </summary>
        internal static string FlushingCrossAreaOutputFileName(IDomainDataSet domainDataSet, int flushingStudyID, bool withWildCard)
        {
            return GetFileName(GetOutputFileBasePath(domainDataSet), GetConnectionType(domainDataSet), domainDataSet.Id, flushingStudyID, "sum-fl", withWildCard);
        }
		#endregion

		#region Private Properties and Methods

		/// <summary>
		/// Only XML connections have the database extension stripped; any other connection type
		/// gets the path back unchanged.
		/// </summary>
		private static string GetDatabasePathWithNoExtension( string databasePathAndFileName, Syrofen.Domain.ConnectionType connType )
		{
			// added logic to also work with xml or main db...we show warnings when appropriate.
			// ideally this method would be only called by GetCacheFilesUnderRoot, and that
			// function would make sure well formed connection strings exist...that's a change for another time...
			if ( connType == ConnectionType.XML )
				return ConnectionPropertyHelper.GetFileNameWithNoDatabaseExtension( databasePathAndFileName, ConnectionType.XML );

			else
				return databasePathAndFileName;
		}

        /// <summary>
        /// Cache limits are enforced before new maps are added. Both node maps come from one
        /// NodeIDs read and both link maps from one LinkIDs read, and all four are stored under the
        /// current key.
        /// </summary>
        private void LoadElementMaps(int scenarioID)
        {
            this.EnforceMaximumCacheLimits(scenarioID);
            
            string[] nodeIDs = this.OutputReader(scenarioID, 0).NodeIDs;
            this.LoadNodeIDMap(scenarioID, nodeIDs);
            this.LoadNodeIndexMap(scenarioID, nodeIDs);

            string[] linkIDs = this.OutputReader(scenarioID, 0).LinkIDs;
            this.LoadLinkIDMap(scenarioID, linkIDs);
            this.LoadLinkIndexMap(scenarioID, linkIDs);
        }

        /// <summary>
        /// Node IDs ["101", "205"] give {101: 0, 205: 1}. IDs are parsed with invariant culture, a
        /// non-numeric ID throws, and a repeated ID keeps its last position.
        /// </summary>
        private void LoadNodeIDMap(int scenarioID, string[] nodeIds)
        {
            if (m_cachedNodeIDMaps == null)
                m_cachedNodeIDMaps = new Hashtable();

            // lazy init
            Hashtable scenarioTable = (Hashtable)m_cachedNodeIDMaps[scenarioID];
            if (scenarioTable == null)
            {
                scenarioTable = new Hashtable();
                m_cachedNodeIDMaps[scenarioID] = scenarioTable;
            }

            // build a new dictionary
            IHmIDToObjectDictionary newIDDictionary = DictionaryLibrary.NewHmIDToObjectDictionary(nodeIds.Length);
            for (int i = 0; i < nodeIds.Length; ++i)
            {
                newIDDictionary[int.Parse(nodeIds[i], CultureInfo.InvariantCulture)] = i;
            }

            scenarioTable[GetKeyStringFromScenarioID(scenarioID)] = newIDDictionary;
        }

        /// <summary>
        /// ["101", "205"] give {1: 101, 2: 205}. Indices here are one-based, unlike the zero-based
        /// positions in the ID map.
        /// </summary>
        private void LoadNodeIndexMap(int scenarioID, string[] nodeIds)
        {
            if (m_cachedNodeIndexMaps == null)
                m_cachedNodeIndexMaps = new Hashtable();

            // lazy init
            Hashtable scenarioTable = (Hashtable)m_cachedNodeIndexMaps[scenarioID];
            if (scenarioTable == null)
            {
                scenarioTable = new Hashtable();
                m_cachedNodeIndexMaps[scenarioID] = scenarioTable;
            }

            // build a new dictionary
            IHmIDToObjectDictionary newIndexDictionary = DictionaryLibrary.NewHmIDToObjectDictionary(nodeIds.Length);
            for (int i = 0; i < nodeIds.Length; ++i)
            {
                ((IDictionary)newIndexDictionary)[i + 1] = int.Parse(nodeIds[i], CultureInfo.InvariantCulture);
            }

            scenarioTable[GetKeyStringFromScenarioID(scenarioID)] = newIndexDictionary;
        }

        /// <summary>
        /// Link version of LoadNodeIDMap: each parsed link ID maps to its zero-based position in
        /// the file's link list.
        /// </summary>
        private void LoadLinkIDMap(int scenarioID, string[] linkIds)
        {
            if (m_cachedLinkIDMaps == null)
                m_cachedLinkIDMaps = new Hashtable();

            // lazy init
            Hashtable scenarioTable = (Hashtable)m_cachedLinkIDMaps[scenarioID];
            if (scenarioTable == null)
            {
                scenarioTable = new Hashtable();
                m_cachedLinkIDMaps[scenarioID] = scenarioTable;
            }

            // build a new dictionary
            IHmIDToObjectDictionary newIDDictionary = DictionaryLibrary.NewHmIDToObjectDictionary(linkIds.Length);
            for (int i = 0; i < linkIds.Length; ++i)
            {
                newIDDictionary[int.Parse(linkIds[i], CultureInfo.InvariantCulture)] = i;
            }

            scenarioTable[GetKeyStringFromScenarioID(scenarioID)] = newIDDictionary;
        }

        /// <summary>
        /// Link version of LoadNodeIndexMap: each one-based position maps to the parsed link ID.
        /// </summary>
        private void LoadLinkIndexMap(int scenarioID, string[] linkIds)
        {
            if (m_cachedLinkIndexMaps == null)
                m_cachedLinkIndexMaps = new Hashtable();

            // lazy init
            Hashtable scenarioTable = (Hashtable)m_cachedLinkIndexMaps[scenarioID];
            if (scenarioTable == null)
            {
                scenarioTable = new Hashtable();
                m_cachedLinkIndexMaps[scenarioID] = scenarioTable;
            }

            // build a new dictionary
            IHmIDToObjectDictionary newIndexDictionary = DictionaryLibrary.NewHmIDToObjectDictionary(linkIds.Length);
            for (int i = 0; i < linkIds.Length; ++i)
            {
                ((IDictionary)newIndexDictionary)[i + 1] = int.Parse(linkIds[i], CultureInfo.InvariantCulture);
            }

            scenarioTable[GetKeyStringFromScenarioID(scenarioID)] = newIndexDictionary;
        }

        /// <summary>
        /// A file is valid when it exists, opens, carries the expected magic number and has at
        /// least one reporting period, and any exception counts as invalid. The finally block
        /// closes the temporary reader on every path, including the early false returns.
        /// </summary>
        private bool ValidResultFileExists(string resultFileName)
        {
            // Make sure the file to open exists, if it does
            // return an old reader on that file.
            PressureResultsReader tempOutput = null;

            // Verify that the file exists
            if (!File.Exists(resultFileName))
                return false;

            try
            {
                tempOutput = new PressureResultsReader();
                tempOutput.Open(resultFileName);

                // Always check for items that are stored in the file (i.e. don't reference it from this assembly)

                // Check magic number
                if (tempOutput.MagicNumber != 516114521)
                    return false;

                // Check number of reporting periods
                if (tempOutput.NumberOfReportingPeriods <= 0)
                    return false;
            }
            catch 
            { 
                return false; 
            }
            finally
            { 
                tempOutput.Close(); 
            }

            // It passed the tests!
            return true;
        }

        /// <summary>
        /// MSX variant: Open must report success and the file must have at least one report step.
        /// The temporary reader is closed in finally.
        /// </summary>
        private bool ValidMSXResultFileExists(string resultFileName)
        {
            // Make sure the file to open exists, if it does
            // return an old reader on that file.
            MSXAnalysisResultsFileReader tempOutput = null;

            // Verify that the file exists
            if (!File.Exists(resultFileName))
                return false;

            try
            {
                tempOutput = new MSXAnalysisResultsFileReader(resultFileName);
                if (!tempOutput.Open())
                    return false;

                // Always check for items that are stored in the file (i.e. don't reference it from this assembly)

                // Check number of reporting periods
                if (tempOutput.GetReportSteps() <= 0)
                    return false;
            }
            catch 
            {
                return false;
            }
            finally
            {
                tempOutput.Close(); 
            }

            // It passed the tests!
            return true;
        }

        private bool ValidAlertMessageFileExists(string resultFileName)
        {
            // Make sure the file to open exists, if it does
            // return true.

            return File.Exists(resultFileName);
        }

        /// <summary>
        /// Customer variant: Open and IsValid must both succeed, the magic number must match, and
        /// at least one customer record must exist.
        /// </summary>
        private bool ValidCustomerResultFileExists(string resultFileName)
        {
            // Make sure the file to open exists if it does,
            // return a true value on that file.
            CustomerResultsFileReader output = null;

            // Verify that the file exists
            if (!File.Exists(resultFileName))
                return false;

            try
            {
                output = new CustomerResultsFileReader(resultFileName);
                if (!output.Open())
                    return false;

                // should be irrelevant
                if (!output.IsValid)
                    return false;

                // Always check for items that are stored in the file (i.e. don't reference it from this assembly)
                if (output.MagicNumber != 41893348)
                    return false;

                // Check number of records
                if (output.GetCustomerCount() <= 0)
                    return false;
            }
            catch 
            { 
                return false; 
            }
            finally
            { 
                output.Close(); 
            }

            // It passed the tests!
            return true;
        }


        /// <summary>
        /// Checks for the scenario's entry in m_readers, whatever key strings that entry holds.
        /// </summary>
        private bool IsAnyMainOutputOpen(int scenarioID)
        {
            if (m_readers == null)
                return false;

            return m_readers.Contains(scenarioID);
        }

        /// <summary>
        /// No existence check is made here, so a missing or unreadable file shows up as Open
        /// returning false or throwing, and both give false. The temporary reader is closed only
        /// after a successful Open.
        /// </summary>
        internal bool ValidFlushingResultFileExists(string flushingResultFileName)
        {
            FlushingResultsFileReader flushingResultsFileReader;
            bool returnValue = false;

            try
            {
                flushingResultsFileReader = new FlushingResultsFileReader(flushingResultFileName);
                if (flushingResultsFileReader.Open())
                {
                    returnValue = true;
                    flushingResultsFileReader.Close();
                }
            }
            catch
            {
                returnValue = false;
            }

            return returnValue;
        }

        /// <summary>
        /// Validity is the reader's IsValid result after Open. The reader is disposed in finally
        /// whenever it was created.
        /// </summary>
        internal bool ValidFlushingCrossAreaFileExists(string flushingResultFileName)
        {
            // Make sure the file to open exists if it does,
            // return a true value on that file.
            FlushingCrossAreaResultsFileReader output = null;

            // Verify that the file exists
            if (!File.Exists(flushingResultFileName))
                return false;

            try
            {
                output = new FlushingCrossAreaResultsFileReader(flushingResultFileName);
                output.Open();

                // should be irrelevant
                return output.IsValid();
            }
            catch (Exception)
            {
                return false; 
            }
            finally
            { 
                if (output != null)
                    output.Dispose(); 
            }
        }

        //
        // spot dem
        //

        private IHmIDToDoubleDictionary GenerateSpotEnhancedElevationMap(int scenarioID, int timeStep)
        {
            // this is a "special" element type, it will generate the singleton domain element of this type.  we BETTER only have 1 tin.
            IDomainElementManager spotElementManager = this.DomainDataSet.DomainElementManager((int)DomainElementType.IdahoSpotElevationElementManager);

            // Builds a temporary TIN from node elevations at the time step and samples it at each
            // spot elevation element's point. Returns null when the TIN cannot be created, and
            // elements whose point yields no Z from the TIN get no entry.
            IHmIDToDoubleDictionary elevations = null;

            PointStruct[] points = GetNodeElevationsForTin(scenarioID, timeStep);

            int tinID = SurfaceModelingLibrary.GetNewTinID();
            if (SurfaceModelingLibrary.CreateTin(tinID, points))
            {

                IField pointGeoField = spotElementManager.DomainElementField("HMIGeometry", "HmiDataSetGeometry");
                elevations = DictionaryLibrary.NewHmIDToDoubleDictionary(spotElementManager.Count);

                HmIDCollection IDs = spotElementManager.ElementIDs();

                IDictionary values = pointGeoField.GetValues(); // save this off, we pull it many times below!

                double z = 0.0;
                for (int i = 0; i < IDs.Count; ++i)
                {
                    int pipeID = IDs[i];
                    GeometryPoint pipePoint = (GeometryPoint)values[pipeID];

                    // z is reused across iterations and stored only when GetZFromTin reports
                    // success, so a failed sample leaves no stale value in the map.
                    if (SurfaceModelingLibrary.GetZFromTin(tinID, pipePoint.X, pipePoint.Y, ref z))
                        elevations[pipeID] = z;
                }
            }

            // The TIN is deleted whether or not creation succeeded, so no TIN is left behind once
            // this call returns normally.
            SurfaceModelingLibrary.DeleteTin(tinID);

            return elevations;
        }
		#endregion

        #region Private Members
        /// <summary>
        /// Scenario ID to an inner table that maps key strings to main PressureResultsReader
        /// instances.
        /// </summary>
        private IDictionary m_readers;
        /// <summary>
        /// Alert, customer and MSX readers use the same scenario-then-key nesting as m_readers.
        /// </summary>
        private IDictionary m_alertsReaders;
        private IDictionary m_customerResultsReaders;
        private IDictionary m_msxReaders;
        /// <summary>
        /// Scenario ID straight to a flushing reader, with no key string level.
        /// </summary>
        private IDictionary m_flushingReaders;
        /// <summary>
        /// Scenario ID to key string to an int[] of time steps in seconds.
        /// </summary>
        private IDictionary m_timeStepCache;
        /// <summary>
        /// Scenario ID to key string to a map from element ID to zero-based position; the index
        /// maps below hold one-based position to element ID.
        /// </summary>
        private IDictionary m_cachedNodeIDMaps;
        private IDictionary m_cachedLinkIDMaps;
        private IDictionary m_cachedNodeIndexMaps;
        private IDictionary m_cachedLinkIndexMaps;
        /// <summary>
        /// Time step to elevation map for the one scenario recorded in
        /// m_scenarioIDOfCachedSpotEnhancedRENDATIAMap, set to null by PurgeCaches.
        /// </summary>
        private IDictionary m_cachedSpotEnhancedRENDATIAMap;
        /// <summary>
        /// Keyed by the scenario or flushing study ID passed to FlushingCrossAreaOutputReader, and
        /// created on demand there.
        /// </summary>
        private Dictionary<int, FlushingCrossAreaResultsFileReader> m_flushingCrossAreaReaders;
        private IScadaDataReader m_scadaDataReader;
        private int m_scenarioIDOfCachedSpotEnhancedRENDATIAMap;
        private int m_activeFireFlowID;
        private int m_activeFlushingEventID;
        private int m_activeFlushingStudyID;
        private int m_currentlyCalculatingScenarioID;
        private bool m_supportsAlerts;
        private const int MAX_READERS_OPEN = 32;
        private const int MINIMUM_READERS_TO_CLOSE = 8;

        private static string s_predefinedOutputFileBasePath = null;
        #endregion
    }
}
