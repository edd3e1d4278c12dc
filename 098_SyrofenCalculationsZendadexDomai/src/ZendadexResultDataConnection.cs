/*
 * Connects the gravity/pressure sewer engine's result files to the domain. Per scenario it opens
 * and closes a calculation-options reader, one gravity output reader, a pressure results reader
 * for each pressure subnetwork file found, and LID and hydrology readers; it deletes the result
 * files on deactivation and hands out record data brokers by result-type name. Time runs on
 * several axes: a global ("uber") step list, hydraulic and hydrologic lists, and each subnetwork's
 * own local list. A ScenarioData cache, built lazily per scenario, translates indexes among these
 * axes according to the active time-step mode flags. Notification queries build a
 * SewerNotificationConverter for each pressure subnetwork reader and merge what it returns with
 * gravity-side checks. Open loads the pressure readers that the pressure queries read;
 * GetScenarioData can open the scenario itself when results exist, and Close or ClearScenarioData
 * drop its cache.
 */
namespace Syrofen.Calculations.Zendadex.Domain
{
   #region Using Directives

   using System;
   using System.Collections;
   using System.Collections.Generic;
   using System.Globalization;
   using System.IO;

   using Syrofen.Calculations.Zendadex.OutputReader;
   using Syrofen.Calculations.Pressure.Domain;
   using Syrofen.Calculations.Pressure.ResultsReader;
   using Syrofen.Calculations.StormSewer;
   using Syrofen.Calculations.StormSewer.Domain;
   using Syrofen.Calculations.StormSewer.Library;
   using Syrofen.Calculations.StormSewer.OutputReader;
   using Syrofen.Domain;
   using Syrofen.Domain.ModelingObjects;
   using Syrofen.Support.Library;
   using Syrofen.Support.NumericalMethods;
   using Syrofen.Support.Support;
   using Syrofen.Support.Units;
   using Syrofen.Support.User;

   #endregion

   /// <summary>Result data connection for the gravity/pressure sewer engine.</summary>
   public class ZendadexResultDataConnection
         : GravityPressureResultDataConnectionBase, ILIDResultsDataConnection
   {
      #region Constants

      /// <summary>
      /// Extension of the per-subnetwork pressure file that DoPressureResultsExist looks for with
      /// subnetwork index 0; it has the same value as the report extension two lines below.
      /// </summary>
      public const string PRESSURE_ENGINE_FILE_EXTENSION = "rpc";
      /// <summary>
      /// Extension used in the wildcard pattern built by GetPressureResultFileNamesImpl;
      /// OpenPressureResultReadersForScenario opens a PressureResultsReader for each existing file
      /// that matches that pattern.
      /// </summary>
      public const string PRESSURE_ENGINE_OUTPUT_EXTENSION = "out";
      /// <summary>
      /// Report extension that ResultPathAndFileNamesFor collects for each result connection ID.
      /// </summary>
      public const string PRESSURE_ENGINE_REPORT_EXTENSION = "rpc";

      /// <summary>
      /// Dead band for gravity conduit flow direction in GetLandaVioion. A directed flow of -0.001
      /// is Negative and 0.001 is Positive, while anything within ±0.0005, such as 0.0003 or
      /// -0.0005, counts as NoFlow.
      /// </summary>
      private const double FuzzyFlow = .0005;

      #endregion Constants

      /// <summary>
      /// Class constructor.
      /// </summary>
      /// <param name="domainDataSet">The domain data set.</param>
      /// <param name="numericalEngine">The numerical engine.</param>
      public ZendadexResultDataConnection(IDomainDataSet domainDataSet, INumericalEngine numericalEngine)
            : base(domainDataSet, numericalEngine) {}

      #region Overridden Functions

      /// <summary>
      /// Creates the catchment hydrograph reader on the first request for a scenario and returns
      /// that same cached instance on later requests. The cache dictionary lives in the base class
      /// and is keyed by scenario ID.
      /// </summary>
      public override ICatchmentOutputReader DMWHydrographOutputReader(int scenarioID)
      {
         if (!base.DMWHydrographOutputReaders.ContainsKey(scenarioID))
         {
            base.DMWHydrographOutputReaders.Add(
               scenarioID, new HandH.OutputReader.Hydrology.CatchmentOutputReader(base.DomainDataSet));
         }
         return base.DMWHydrographOutputReaders[scenarioID];
      }

      /// <summary>
      /// Uses the same lazy per-scenario caching as the hydrograph reader, here for composite
      /// outlet structure EQT readers.
      /// </summary>
      public override IEqtOutputReader DMWEQTOutputReader(int scenarioID)
      {
         if (!base.DMWEQTOutputReaders.ContainsKey(scenarioID))
         {
            base.DMWEQTOutputReaders.Add(
               scenarioID, new HandH.OutputReader.Hydraulics.OutletStructures.CompositeStructureEqtOutputReader(base.DomainDataSet));
         }
         return base.DMWEQTOutputReaders[scenarioID];
      }

      /// <summary>
      /// Uses the same lazy per-scenario caching, here for culvert EQT readers.
      /// </summary>
      public override IEqtOutputReader CulvertEQTOutputReader(int scenarioID)
      {
         if (!base.CulvertEQTOutputReaders.ContainsKey(scenarioID))
         {
            base.CulvertEQTOutputReaders.Add(
               scenarioID, new HandH.OutputReader.Hydraulics.OutletStructures.CulvertEqtOutputReader(base.DomainDataSet));
         }
         return base.CulvertEQTOutputReaders[scenarioID];
      }

      /// <summary>
      /// Opens the calculation-options reader and the pressure subnetwork readers unconditionally.
      /// The base gravity results are opened afterwards, and only when the scenario's main result
      /// file is on disk, so a scenario without a gravity file still gets its pressure readers.
      /// </summary>
      public override void Open(int scenarioID)
      {
         base.GVFPressureCalculationOptionsOutputReader(scenarioID).Open();
         // Rebuilds the scenario's array of pressure readers from whatever pressure files
         // currently match the naming pattern.
         OpenPressureResultReadersForScenario(GetDatabasePathAndFileName(base.DomainDataSet),
            base.DomainDataSet, scenarioID);
         string resultFileName = ResultFileName(base.DomainDataSet, scenarioID);
         // The base open runs only when the result file exists; when it is missing, the gravity
         // side is simply left unopened.
         if (File.Exists(resultFileName))
         {
            base.Open(scenarioID);
         }
      }

      /// <summary>
      /// Releases what Open acquired, in this order: pressure readers, the calculation-options
      /// reader, the gravity output reader, the cached ScenarioData, SWMM LID results, the
      /// connection of the engine named GravityDerivedEngine, and finally the base class state.
      /// </summary>
      public override void Close(int scenarioID)
      {
         ClosePressureResultReadersForScenario(scenarioID);

         // The stored options reader is cast to GVFPressureCalculationOptionsOutputReader, so any
         // reader held for this scenario must be of that type or the cast throws.
         if (base.CalcOptionsOutputReaders.Contains(scenarioID))
         {
            ((GVFPressureCalculationOptionsOutputReader)
               base.CalcOptionsOutputReaders[scenarioID]).Close();
         }

         if (base.OutputReaders.Contains(scenarioID))
         {
            base.GetOutputReaderFor(scenarioID).Close();
         }

         // Dropping the cached time-step maps makes GetScenarioData rebuild them from the files
         // the next time they are requested.
         if (m_scenarioData.ContainsKey(scenarioID))
         {
            m_scenarioData.Remove(scenarioID);
         }

         // Close SWMM's LID results when closing the scenario.
         INumericalEngine swmmEngine = base.DomainDataSet.NumericalEngine("SwmmEngine");
         ((CivilStorm.Calculations.SWMM5.Domain.SWMMResultDataConnection)swmmEngine.ResultDataConnection).CloseLID(scenarioID);
         ((CivilStorm.Calculations.SWMM5.Domain.SWMMResultDataConnection)swmmEngine.ResultDataConnection).CloseLID(-Math.Abs(scenarioID));

         // Closes the scenario on the engine registered as GravityDerivedEngine before the base
         // close runs.
         INumericalEngine pondPackEngine = base.DomainDataSet.NumericalEngine("GravityDerivedEngine");
         pondPackEngine.ResultDataConnection.Close(scenarioID);
         base.Close(scenarioID);
      }

      /// <summary>
      /// Closes this scenario's result files and deletes them: the pressure subnetwork files, the
      /// main gravity result file and the calculation-options .cop file. It then deactivates SWMM
      /// LID results and, when ComputeHydrology is set, the PondPack engine's results.
      /// </summary>
      public override void Deactivate(int scenarioID)
      {
         // The file names are collected before the readers are closed, and the readers are closed
         // before any delete, because a reader still holding a file open would block its deletion.
         string[] pressureResultFileNames = GetPressureResultFileNamesForScenario(
               GetDatabasePathAndFileName(base.DomainDataSet), base.DomainDataSet, scenarioID);
         ClosePressureResultReadersForScenario(scenarioID);
         // Any exception while unlocking or deleting pressure files stops that loop and is
         // swallowed, so later pressure files stay on disk; the method then continues with the
         // other files.
         try
         {
            foreach (string pressureResultFileName in pressureResultFileNames)
            {
               if (File.Exists(pressureResultFileName))
               {
                  // File.Delete fails on a read-only file, so the read-only flag is cleared first.
                  ChangeFileToNonReadOnly(pressureResultFileName);
                  File.Delete(pressureResultFileName);
               }
            }
         }
         catch
         {
            // should not throw exception from Deactivate Method. Do not report error.
         }

         string outputFileName = ResultFileName(base.DomainDataSet, scenarioID);
         // The gravity reader is closed and also removed from the base map of output readers
         // before its file is deleted.
         if (base.OutputReaders.Contains(scenarioID))
         {
            // Close the output reader so we can delete the file
            base.GetOutputReaderFor(scenarioID).Close();
            base.OutputReaders.Remove(scenarioID);
         }

         // Unlike the pressure loop above, failures from here on are not caught and propagate to
         // the caller.
         if (File.Exists(outputFileName))
         {
            ChangeFileToNonReadOnly(outputFileName);
            File.Delete(outputFileName);
         }

         // The options reader is closed before its .cop file, named through
         // CSDResultDataConnectionBase.GetFileName, is deleted.
         base.GVFPressureCalculationOptionsOutputReader(scenarioID).Close();
         string outputGVFCalcOptionsFileName = CivilStorm.Calculations.CSDResultDataConnectionBase.GetFileName(base.DomainDataSet, scenarioID, "cop");

         if (File.Exists(outputGVFCalcOptionsFileName))
         {
            ChangeFileToNonReadOnly(outputGVFCalcOptionsFileName);
            File.Delete(outputGVFCalcOptionsFileName);
         }

         // LID results are deactivated both for the scenario ID and for its negated absolute
         // value, the same two IDs that Close uses.
         INumericalEngine engine = base.DomainDataSet.NumericalEngine("SwmmEngine");
         ((CivilStorm.Calculations.SWMM5.Domain.SWMMResultDataConnection)engine.ResultDataConnection).DeactivateLID(scenarioID);
         ((CivilStorm.Calculations.SWMM5.Domain.SWMMResultDataConnection)engine.ResultDataConnection).DeactivateLID(-Math.Abs(scenarioID));

         // deactivate the PondPack engine
         if (((ZendadexNumericEngine)NumericalEngine).ComputeHydrology)
         {
            // Only runs with ComputeHydrology set reach this line, so PondPack results are
            // deactivated only for those runs.
            INumericalEngine pondPackEngine = base.DomainDataSet.NumericalEngine("PondPackNumericalEngine");
            pondPackEngine.ResultDataConnection.Deactivate(scenarioID);
         }
      }

      /// <summary>
      /// A scenario counts as active only when the calculation-options reader is valid and the base
      /// class also reports it active. HasEPSResults and CreateScenarioData call Open when this
      /// returns false.
      /// </summary>
      public override bool IsActive(int scenarioID)
      {
         return base.GVFPressureCalculationOptionsOutputReader(scenarioID).IsValid &&
            base.IsActive(scenarioID);
      }

      /// <summary>
      /// Lists the result files on disk that belong to the data set for the given database path.
      /// Each candidate name is passed to Directory.GetFiles as a pattern within its own directory,
      /// so only files that exist are added and missing candidates add nothing.
      /// </summary>
      public override string[] ResultPathAndFileNamesFor(string databasePathAndFileName)
      {
         HmIDCollection IDs = ResultConnectionIDs();
         List<string> filePaths = new List<string>();
         // For each result connection ID this collects the main result file, the
         // calculation-options .cop file and the .rpc report file.
         foreach (int ID in IDs)
         {
            string fileName = GetFileName(databasePathAndFileName, base.DomainDataSet.Id, 
               GetConnectionType(), ID, ResultFileExtension, true);
            string[] paths = Directory.GetFiles(Path.GetDirectoryName(fileName), Path.GetFileName(fileName));
            filePaths.AddRange(paths);

            fileName = GetFileName(databasePathAndFileName, base.DomainDataSet.Id,
               GetConnectionType(), ID, "cop", true);
            paths = Directory.GetFiles(Path.GetDirectoryName(fileName), Path.GetFileName(fileName));
            filePaths.AddRange(paths);

            fileName = GetFileName(databasePathAndFileName, base.DomainDataSet.Id,
               GetConnectionType(), ID, PRESSURE_ENGINE_REPORT_EXTENSION, true);
            paths = Directory.GetFiles(Path.GetDirectoryName(fileName), Path.GetFileName(fileName));
            filePaths.AddRange(paths);
         }

         // Add the Pressure Engine output files.
         var pipeIds = DomainDataSet.DomainElementManager((int)DomainElementType.ConduitElementManager).ElementIDs();

         // Pressure engine outputs are named per pipe and per result connection ID: one .prt file
         // and two .vol files, one under the pipe ID and one under its negation. These calls put
         // the connection ID where the calls above put the data set ID, and the pipe ID in the ID
         // position.
         for (int pipeIndex = 0; pipeIndex < pipeIds.Count; pipeIndex++)
         {
            int pipeId = pipeIds[pipeIndex];
            for (int scenarioIndex = 0; scenarioIndex < IDs.Count; scenarioIndex++)
            {
               int scenarioID = IDs[scenarioIndex];

               string fileName = GetFileName(databasePathAndFileName, 
                  scenarioID, GetConnectionType(), pipeId, "prt", true);

               string[] paths = Directory.GetFiles(Path.GetDirectoryName(fileName), Path.GetFileName(fileName));
               filePaths.AddRange(paths);

               fileName = GetFileName(databasePathAndFileName, scenarioID, GetConnectionType(), pipeId, "vol", true);

               paths = Directory.GetFiles(Path.GetDirectoryName(fileName), Path.GetFileName(fileName));
               filePaths.AddRange(paths);

               fileName = GetFileName(databasePathAndFileName, scenarioID, GetConnectionType(), -pipeId, "vol", true);

               paths = Directory.GetFiles(Path.GetDirectoryName(fileName), Path.GetFileName(fileName));
               filePaths.AddRange(paths);
            }
         }

         // Each ID collection is disposed through DisposeLibrary once it is no longer needed; the
         // variable IDs is then reused below for a new collection.
         DisposeLibrary.SafeDispose(ref pipeIds);
         DisposeLibrary.SafeDispose(ref IDs);

         // LID files are keyed by each scenario in the scenario manager paired with each global
         // calculation option ID, and their names are built from the absolute database path.
         HmIDCollection scenarioIDs = DomainDataSet.ScenarioManager.ElementIDs();
         IDs = DomainDataSet.DomainElementManager(
            (int)DomainElementType.GlobalCalculationOption).
            ElementIDs();

         // Only the lid extension is collected in this pass.
         string[] extensions = new string[]{"lid"};
         string absoluteDatabasePath = Path.GetFullPath(databasePathAndFileName);

         for (int scenarioIndex = 0; scenarioIndex < scenarioIDs.Count; scenarioIndex++)
         {
            for (int scenarioOptionIndex = 0; scenarioOptionIndex < IDs.Count;
                 scenarioOptionIndex++)
            {
               int scenarioOptionID = IDs[scenarioOptionIndex];

               for (int extensionIndex = 0; extensionIndex < extensions.Length;
                    extensionIndex++)
               {
                  string fileName = GetFileName(absoluteDatabasePath,
                     scenarioIDs[scenarioIndex], GetConnectionType(),
                     scenarioOptionID, extensions[extensionIndex], true);
                  string[] paths = Directory.GetFiles(
                     Path.GetDirectoryName(fileName), Path.GetFileName(fileName));
                  filePaths.AddRange(paths);
               }
            }
         }

         DisposeLibrary.SafeDispose(ref IDs);
         DisposeLibrary.SafeDispose(ref scenarioIDs);
         return filePaths.ToArray();
      }

      /// <summary>
      /// Results belong to this connection only when the base class finds results and the
      /// scenario's active engine is named GVFPressureEngine; results from any other engine report
      /// false.
      /// </summary>
      public override bool HasResults(int scenarioID)
      {
         if (base.HasResults(scenarioID))
         {
            return (GetActiveNumericalEngineName(scenarioID) == "GVFPressureEngine");
         }
         return false;
      }

      /// <summary>
      /// Returns the full global time-step list whatever the active time-step mode flags are.
      /// </summary>
      public override double[] UberTimeStepsInSeconds(int scenarioID)
      {
         return GetAllTimeSteps(scenarioID);
      }

      /// <summary>
      /// Chooses the list that matches the active time-step mode. Hydrologic or hydrograph mode
      /// takes precedence over reporting-hydraulic mode, and with neither flag set the global list
      /// is returned. TransformActiveIndexToUberIndex uses the same precedence, so an index into
      /// the returned array is the active index that method expects.
      /// </summary>
      public override double[] TimeStepsInSeconds(int scenarioID)
      {
         if (UseHydrologicTimeSteps || UseHydrographTimeSteps)
         {
            return GetHydrologicTimeSteps(scenarioID);
         }
         else if (UseReportingHydraulicTimeSteps)
         {
            return GetHydraulicTimeSteps(scenarioID);
         }
         else
         {
            return GetAllTimeSteps(scenarioID);
         }
      }

      /// <summary>
      /// Mode-independent accessor for the hydraulic list, used by GetSubUserNotifications whatever
      /// the mode flags are.
      /// </summary>
      public double[] HydraulicTimeStepsInSeconds(int scenarioID)
      {
         return GetHydraulicTimeSteps(scenarioID);
      }

      /// <summary>
      /// Mode-independent accessor for the hydrologic list.
      /// </summary>
      public double[] HydrologicTimeStepsInSeconds(int scenarioID)
      {
         return GetHydrologicTimeSteps(scenarioID);
      }

      /// <summary>
      /// Returns the status notifications of one pressure subnetwork at one of its local time
      /// steps. The result is an empty array when the subnetwork has no reader or the time lookup
      /// gives -1.
      /// </summary>
      public override IUserNotification[] GetStatusUserNotifications(int scenarioID, int pressureSubnetworkIndex, int localTimeStepIndex)
      {
         PressureResultsReader outputReader = GetPressureResultReaderGivenIndex(scenarioID, pressureSubnetworkIndex);
         if (outputReader != null)
         {
            // Records the subnetwork in the inherited ActiveSubnetworkID property before the
            // converter runs.
            ActiveSubnetworkID = pressureSubnetworkIndex;

            // The value tested against -1 is the subnetwork's time at the local index, taken from
            // its cached time list and cast to int.
            int uberTimeStepIndex =
               (int)GetPressureSubnetTimeStepAt(scenarioID, pressureSubnetworkIndex, localTimeStepIndex);
            if (uberTimeStepIndex != -1)
            {
               // Both maps go from a 1-based position in the reader's ID list to an element ID, as
               // built by BuildIndexToIDMap, and the converter receives them in that form.
               IDictionary nodeIdToIndexMap = BuildIndexToIDMap(outputReader.NodeIDs);
               IDictionary linkIdToIndexMap = BuildIndexToIDMap(outputReader.LinkIDs);
               SewerNotificationConverter converter = new SewerNotificationConverter(this, base.DomainDataSet, outputReader,
                  nodeIdToIndexMap, linkIdToIndexMap);
               ArrayList notifications = converter.GetStatusNotificationsForTimeStep(localTimeStepIndex, uberTimeStepIndex, scenarioID);
               return (IUserNotification[])notifications.ToArray(typeof(IUserNotification));
            }

            return new IUserNotification[0];
         }

         return new IUserNotification[0];
      }

      /// <summary>
      /// Converts the subnetwork-local index to a global index and delegates to the two-argument
      /// overload. The result therefore covers all pressure subnetworks plus the gravity
      /// notifications, not only the subnetwork passed in.
      /// </summary>
      public override IUserNotification[] GetTimeStepUserNotificationsSummary(int scenarioID, int localTimeStepIndex, int pressureSubnetworkID)
      {
         PressureResultsReader outputReader = GetPressureResultReaderGivenIndex(scenarioID, pressureSubnetworkID);
         if (outputReader != null)
         {
            ActiveSubnetworkID = pressureSubnetworkID;

            int uberTimeStepIndex =
               TransformSubnetLocalIndexToUberIndex(scenarioID, pressureSubnetworkID, localTimeStepIndex);

            return GetTimeStepUserNotificationsSummary(scenarioID, uberTimeStepIndex);
         }

         return new IUserNotification[0];
      }


      /// <summary>
      /// Gathers the notifications at one global time step from each pressure subnetwork reader,
      /// then adds the gravity notifications through ZendadexNotificationDataBroker.
      /// </summary>
      public override IUserNotification[] GetTimeStepUserNotificationsSummary(int scenarioID, int uberTimeStepIndex)
      {
         int numberOfPressureSubnetworks = GetNumberOfPressureSubnetworks(scenarioID);
         List<IUserNotification> userNotifications = new List<IUserNotification>();
         for (int pressureSubnet = 0; pressureSubnet < numberOfPressureSubnetworks; pressureSubnet++)
         {
            PressureResultsReader outputReader = GetPressureResultReaderGivenIndex(scenarioID, pressureSubnet);
            if (outputReader != null)
            {
               // The returned value is -1 when the global step has no counterpart in this
               // subnetwork; otherwise it is the global step's time in seconds, which is passed to
               // the converter as the second index.
               int localTimeStepIndex = GetTranslatedPressureTimeStepInSeconds(scenarioID, pressureSubnet, uberTimeStepIndex);
               if (localTimeStepIndex != -1)
               {
                  IDictionary nodeIdToIndexMap = BuildIndexToIDMap(outputReader.NodeIDs);
                  IDictionary linkIdToIndexMap = BuildIndexToIDMap(outputReader.LinkIDs);
                  SewerNotificationConverter converter = new SewerNotificationConverter(this, base.DomainDataSet, outputReader,
                     nodeIdToIndexMap, linkIdToIndexMap);
                  ArrayList notifications = converter.GetNotificationsForTimeStep(uberTimeStepIndex, localTimeStepIndex, scenarioID);
                  // Any error-level notification marks the scenario summary result as
                  // SummaryErrorsGenerated through the scenario record broker.
                  if (CheckIfThereIsErrorNotification(notifications))
                  {
                     GravityScenarioRecordDataBroker scenarioRecordDataBroker =
                            (GravityScenarioRecordDataBroker)ResultRecordDataBroker("HmiScenarioResultRecord");
                     scenarioRecordDataBroker.SetScenarioSummaryResult(scenarioID, EngineSummaryStatus.SummaryErrorsGenerated);
                  }
                  userNotifications.AddRange(
                     (IUserNotification[])notifications.ToArray(typeof(IUserNotification)));
               }
               else
               {
                  // When any subnetwork that has a reader lacks this step, the whole call returns
                  // an empty array. Notifications already gathered from earlier subnetworks are
                  // discarded and the gravity ones are never read.
                  return new IUserNotification[0];
               }
            }
         }

         IGravityOutputReaderWrapper gravityOutputReaderWrapper =
            (IGravityOutputReaderWrapper)GetOutputReaderFor(scenarioID);
         GravityOutputReaderBase outputReaderTemp = gravityOutputReaderWrapper.GetOutputReaderFor(scenarioID);
         // Gravity notifications are added only when the wrapped gravity reader exists and is
         // open.
         if (outputReaderTemp != null && outputReaderTemp.IsOpen())
         {
            ZendadexNotificationDataBroker notificationDatabroker = new ZendadexNotificationDataBroker(this);
            userNotifications.AddRange(notificationDatabroker
               .GetTimeStepSummaryUserNotifications(scenarioID, uberTimeStepIndex));
         }

         return userNotifications.ToArray();
      }

      /// <summary>
      /// Scans the list in order and stops at the first notification whose level is Error; an empty
      /// list gives false.
      /// </summary>
      private bool CheckIfThereIsErrorNotification(ArrayList notifList)
      {
         for (int i = 0; i < notifList.Count; i++)
         {
            IUserNotification userNotif = (IUserNotification) notifList[i];
            if (userNotif.Level == NotificationLevel.Error)
            {
               return true;
            }
         }

         return false;
      }
      /// <summary>
      /// Merges the run-level notifications of each pressure subnetwork reader, in subnetwork
      /// order. A scenario with no pressure readers gives an empty array, and gravity-side
      /// notifications are not included.
      /// </summary>
      public override IUserNotification[] GetRunUserNotificationsSummary(int scenarioID)
      {
         int numberOfPressureSubnetworks = GetNumberOfPressureSubnetworks(scenarioID);
         if (numberOfPressureSubnetworks <= 0) return new IUserNotification[0];

         List<IUserNotification> summaryNotifications = new List<IUserNotification>();
         for (int subnetwork = 0; subnetwork < numberOfPressureSubnetworks; subnetwork++)
         {
            PressureResultsReader outputReader = GetPressureResultReaderGivenIndex(scenarioID, subnetwork);
            if (outputReader != null)
            {
               IDictionary nodeIdToIndexMap = BuildIndexToIDMap(outputReader.NodeIDs);
               IDictionary linkIdToIndexMap = BuildIndexToIDMap(outputReader.LinkIDs);
               SewerNotificationConverter converter = new SewerNotificationConverter(this, base.DomainDataSet, outputReader,
                  nodeIdToIndexMap, linkIdToIndexMap);
               summaryNotifications.AddRange(
                  (IUserNotification[])converter.GetRunNotifications(scenarioID).ToArray(typeof(IUserNotification)));
            }
         }

         return summaryNotifications.ToArray();
      }

      /// <summary>
      /// Collects the sub-notifications for one message key across each subnetwork reader and each
      /// hydraulic time step.
      /// </summary>
      public IUserNotification[] GetSubUserNotifications(int scenarioID, int messageKey)
      {
         int numberOfPressureSubnetworks = GetNumberOfPressureSubnetworks(scenarioID);
         if (numberOfPressureSubnetworks <= 0) return new IUserNotification[0];

         List<IUserNotification> summaryNotifications = new List<IUserNotification>();
         for (int subnetwork = 0; subnetwork < numberOfPressureSubnetworks; subnetwork++)
         {
            PressureResultsReader outputReader = GetPressureResultReaderGivenIndex(scenarioID, subnetwork);
            if (outputReader != null)
            {
               IDictionary nodeIdToIndexMap = BuildIndexToIDMap(outputReader.NodeIDs);
               IDictionary linkIdToIndexMap = BuildIndexToIDMap(outputReader.LinkIDs);
                     
               SewerNotificationConverter converter = new SewerNotificationConverter(this, base.DomainDataSet, outputReader, nodeIdToIndexMap, linkIdToIndexMap);
               // The loop index i is passed to the converter as the step index. The hydraulic time
               // at i, rounded to an int by Convert.ToInt32 (3600.0 becomes 3600), is passed as
               // the second argument.
               for(int i = 0; i < HydraulicTimeStepsInSeconds(scenarioID).Length; i++)
               { 
                  int uberIndex = Convert.ToInt32(HydraulicTimeStepsInSeconds(scenarioID)[i]);
                  ArrayList userNotificationList = converter.GetSubNotificationsForMessageKey(i, uberIndex, scenarioID, messageKey);
    
                  for (int j = 0; j < userNotificationList.Count; j++)
                  {
                     // The as cast adds null for any entry that is not an IUserNotification.
                     summaryNotifications.Add(userNotificationList[j] as IUserNotification);
                  }
               }
            }
         }
         
         return summaryNotifications.ToArray();
      }
      

      /// <summary>
      /// Single-subnetwork form of the run summary; a negative index or a subnetwork without a
      /// reader gives an empty array.
      /// </summary>
      public IUserNotification[] GetRunUserNotificationsSummary(int scenarioID, int pressureSubnetworkID)
      {
         if (pressureSubnetworkID < 0) return new IUserNotification[0];

         PressureResultsReader outputReader = GetPressureResultReaderGivenIndex(scenarioID, pressureSubnetworkID);
         if (outputReader != null)
         {
            IDictionary nodeIdToIndexMap = BuildIndexToIDMap(outputReader.NodeIDs);
            IDictionary linkIdToIndexMap = BuildIndexToIDMap(outputReader.LinkIDs);
            SewerNotificationConverter converter = new SewerNotificationConverter(this, base.DomainDataSet, outputReader,
               nodeIdToIndexMap, linkIdToIndexMap);
            ArrayList summaryNotifications = converter.GetRunNotifications(scenarioID);
            return (IUserNotification[])summaryNotifications.ToArray(typeof(IUserNotification));
         }

         return new IUserNotification[0];
      }

      /// <summary>
      /// Appends a Warning for each manhole that is overflowing, once per hydraulic step for EPS
      /// results or once for a single-step result. Nothing is added when the gravity reader is
      /// missing or closed.
      /// </summary>
      public override void GetRunManholeOverflowUserNotificationSummary(int scenarioID,
         System.Collections.IList userNotificationList)
      {
         IGravityOutputReaderWrapper gravityOutputReaderWrapper =
            (IGravityOutputReaderWrapper)GetOutputReaderFor(scenarioID);
         GravityOutputReaderBase outputReader =
            gravityOutputReaderWrapper.GetOutputReaderFor(scenarioID);
         if (outputReader != null && outputReader.IsOpen())
         {
            Dictionary<int, int> nodeIdIsFloodedEverMap = null;
            int numOfHydraulicSteps = 0;
            // Only the EPS reader reports a hydraulic step count; any other reader leaves the
            // count at 0 and takes the single-step branch.
            if (outputReader is SewerGravityEPSOutputReader)
            {
               numOfHydraulicSteps = ((SewerGravityEPSOutputHeaderReader) outputReader.Header).NumberOfHydraulicTimeSteps;
            }
            IDictionary nodeIds = outputReader.Header.GravityNodeIdToIndexMap;

            // In the single-step case no ever-flooded map is built, so every manhole is read at
            // step 0 and reported with global index 0.
            if (numOfHydraulicSteps == 0)
            {
               ValidateManholeOverflowForOneTimeStep(0, 0, numOfHydraulicSteps,
                  nodeIds, outputReader, scenarioID, userNotificationList, nodeIdIsFloodedEverMap);
            }
            else
            {
               // The ever-flooded flag of each node is read at the last hydraulic step, so that
               // per-step reads later happen only for nodes whose flag is 1. With 24 steps, for
               // example, the flag is read at step 23.
               nodeIdIsFloodedEverMap = new Dictionary<int, int>(nodeIds.Count);
               foreach (DictionaryEntry nodeEntry in nodeIds)
               {
                  int nodeID = (int)nodeEntry.Key;
                  int isFloodedEver = ((SewerGravityEPSOutputReader)outputReader).GetInt32Result((numOfHydraulicSteps - 1),
                     ElementResultType.GravityNode, nodeID, "BasicOverflowingResults_EverOverflowing");
                  nodeIdIsFloodedEverMap[nodeID] = isFloodedEver;
               }

               for (int timeIndex = 0; timeIndex < numOfHydraulicSteps; ++timeIndex)
               {
                  // Each notification carries the global index of its hydraulic step, while the
                  // reader itself is queried with the hydraulic index.
                  int time = TransformHydraulicIndexToUberIndex(scenarioID, timeIndex);
                  ValidateManholeOverflowForOneTimeStep(time, timeIndex, numOfHydraulicSteps,
                     nodeIds, outputReader, scenarioID, userNotificationList, nodeIdIsFloodedEverMap);
               }
            }
         }
      }

      /// <summary>
      /// With an open gravity reader, the element's notifications at the given step come from
      /// ZendadexNotificationDataBroker; otherwise the base implementation answers.
      /// </summary>
      public override IUserNotification[] GetUserNotifications(int scenarioID, int elementID, int timeStepIndex)
      {
         IGravityOutputReaderWrapper gravityOutputReaderWrapper =
            (IGravityOutputReaderWrapper) GetOutputReaderFor(scenarioID);

         GravityOutputReaderBase outputReader =
            gravityOutputReaderWrapper.GetOutputReaderFor(scenarioID);
         if (outputReader != null && outputReader.IsOpen())
         {
            ZendadexNotificationDataBroker notificationDatabroker = new ZendadexNotificationDataBroker(this);
            return notificationDatabroker.GetSubNotifications(elementID, scenarioID, timeStepIndex);
         }
         else // assume it's a run
         {
            return base.GetUserNotifications(scenarioID, elementID, timeStepIndex);
         }
      }

      /// <summary>
      /// Conduit counterpart of the manhole overflow summary, reporting weirs whose control is
      /// submerged. In the single-step branch the ever-submerged map stays null, so
      /// ValidateConduitControlSubmergedForOneTimeStep treats every weir as never submerged and
      /// adds nothing.
      /// </summary>
      public override void GetRunConduitControlSubmergedUserNotificationSummary(int scenarioID,
         System.Collections.IList userNotificationList)
      {
         IGravityOutputReaderWrapper gravityOutputReaderWrapper =
            (IGravityOutputReaderWrapper)GetOutputReaderFor(scenarioID);
         GravityOutputReaderBase outputReader =
            gravityOutputReaderWrapper.GetOutputReaderFor(scenarioID);
         if (outputReader != null && outputReader.IsOpen())
         {
            Dictionary<int, int> conduitIdIsWeirSubmergedEverMap = null;
            int numOfHydraulicSteps = 0;
            if (outputReader is SewerGravityEPSOutputReader)
            {
               numOfHydraulicSteps = ((SewerGravityEPSOutputHeaderReader) outputReader.Header).NumberOfHydraulicTimeSteps;
            }
            IDictionary conduitIds = outputReader.Header.ConduitIdToIndexMap;

            if (numOfHydraulicSteps == 0)
            {
               ValidateConduitControlSubmergedForOneTimeStep(0, 0, numOfHydraulicSteps,
                  conduitIds, outputReader, scenarioID, userNotificationList, conduitIdIsWeirSubmergedEverMap);
            }
            else
            {
               conduitIdIsWeirSubmergedEverMap = new Dictionary<int, int>(conduitIds.Count);
               foreach (DictionaryEntry conduitEntry in conduitIds)
               {
                  int conduitID = (int)conduitEntry.Key;
                  // The ever-submerged flag of each conduit is read at the last hydraulic step and
                  // kept in the map for the per-step pass below.
                  int isWeirSubmergedEver = ((SewerGravityEPSOutputReader)outputReader).GetInt32Result((numOfHydraulicSteps - 1),
                     ElementResultType.Conduit, conduitID, "ControlStructureResults_IsControlEverSubmerged");
                  conduitIdIsWeirSubmergedEverMap[conduitID] = isWeirSubmergedEver;
               }

               for (int timeIndex = 0; timeIndex < numOfHydraulicSteps; ++timeIndex)
               {
                  int time = TransformHydraulicIndexToUberIndex(scenarioID, timeIndex);
                  ValidateConduitControlSubmergedForOneTimeStep(time, timeIndex, numOfHydraulicSteps,
                     conduitIds, outputReader, scenarioID, userNotificationList, conduitIdIsWeirSubmergedEverMap);
               }
            }
         }
      }

      /// <summary>
      /// Passes straight through to the global-to-subnet-local translation held in ScenarioData.
      /// </summary>
      public override int GetTranslatedPressureTimeStepIndex(int scenarioID, int pressureSubnetworkIndex, int uberTimeStepIndex)
      {
         return TransformUberIndexToSubnetLocalIndex(scenarioID, pressureSubnetworkIndex, uberTimeStepIndex);
      }

      /// <summary>
      /// Returns -1 when the global step has no local counterpart in the subnetwork. Otherwise it
      /// returns the global step's own time in seconds, truncated to an int (1800.0 becomes 1800);
      /// the local index itself is used only for the -1 test.
      /// </summary>
      public override int GetTranslatedPressureTimeStepInSeconds(int scenarioID, int pressureSubnetworkIndex, int uberTimeStepIndex)
      {
         int localTimeStepIndex =
            TransformUberIndexToSubnetLocalIndex(scenarioID, pressureSubnetworkIndex, uberTimeStepIndex);
         if (localTimeStepIndex == -1) return -1;

         return (int)GetUberTimeStepAt(scenarioID, uberTimeStepIndex);
      }

      public override int GetTranslatedTimeStepIndex(int scenarioID, int elementID, int timeStepIndex)
      {
         return GetTranslatedTimeStepIndex(scenarioID, elementID, timeStepIndex, false);
      }

      /// <summary>
      /// Translates an index in the active time-step list into the index space the element's
      /// results use. In reporting-hydraulic mode, for example, active index 3 becomes a global
      /// index, which then becomes a subnet-local index for a pressure element or goes back to a
      /// hydraulic index for a gravity element.
      /// </summary>
      public override int GetTranslatedTimeStepIndex(int scenarioID, int elementID, int timeStepIndex, bool isGravityResultField)
      {
         int uberTimeStepIndex = TransformActiveIndexToUberIndex(scenarioID, timeStepIndex);

         int pressureSubnetIndex;
         // Gravity result fields skip the subnetwork lookup entirely, even for elements that
         // belong to a pressure subnetwork.
         if (isGravityResultField) pressureSubnetIndex = -1; //Not pressure gravi element
         else pressureSubnetIndex = GetPressureResultFileIndexGivenElementID(scenarioID, elementID);

         // Elements outside any pressure subnetwork use hydrologic indexes in hydrograph mode and
         // hydraulic indexes otherwise.
         if (pressureSubnetIndex == -1)
         {
            if (UseHydrographTimeSteps)
            {
               return TransformUberIndexToHydrologicIndex(scenarioID, uberTimeStepIndex);
            }

            return TransformUberIndexToHydraulicIndex(scenarioID, uberTimeStepIndex);
         }

         return TransformUberIndexToSubnetLocalIndex(scenarioID, pressureSubnetIndex, uberTimeStepIndex);
      }

      /// <summary>
      /// Goes from active index to global index to hydraulic index, whichever mode is active.
      /// </summary>
      public int GetTranslatedHydraulicTimeStepIndex(int scenarioID, int timeStepIndex)
      {
         int uberTimeStepIndex = TransformActiveIndexToUberIndex(scenarioID, timeStepIndex);
         return TransformUberIndexToHydraulicIndex(scenarioID, uberTimeStepIndex);
      }

      public int GetHydraulicTimeStepIndexFromUberTimeStepIndex(int scenarioID, int uberTimeStepIndex)
      {
         return TransformUberIndexToHydraulicIndex(scenarioID, uberTimeStepIndex);
      }

      public int GetHydrologicTimeStepIndexFromUberTimeStepIndex(int scenarioID, int uberTimeStepIndex)
      {
         return TransformUberIndexToHydrologicIndex(scenarioID, uberTimeStepIndex);
      }

      /// <summary>
      /// Looks up the element's subnetwork and maps the global index into that subnetwork's local
      /// list; an element in no subnetwork passes -1 on as its subnetwork index.
      /// </summary>
      public int GetLocalPressureTimeStepIndexFromUberTimeStepIndex(int scenarioID, int pressureElementID, int uberTimeStepIndex)
      {
         int pressureSubnetIndex = GetPressureResultFileIndexGivenElementID(scenarioID, pressureElementID);
         return TransformUberIndexToSubnetLocalIndex(scenarioID, pressureSubnetIndex, uberTimeStepIndex);
      }

      /// <summary>
      /// In hydrologic or hydrograph mode the active list already is the hydrologic list, so the
      /// index is returned unchanged; in the other modes it is converted through the global index.
      /// </summary>
      public int GetTranslatedHydrologicTimeStepIndex(int scenarioID, int timeStepIndex)
      {
         if (UseHydrologicTimeSteps || UseHydrographTimeSteps)   
         {
            return timeStepIndex;
         }

         int uberTimeStepIndex = TransformActiveIndexToUberIndex(scenarioID, timeStepIndex);
         return TransformUberIndexToHydrologicIndex(scenarioID, uberTimeStepIndex);
      }

      public int GetReverseTranslatedTimeStepIndexForSubnetwork(int scenarioID, int subnetworkID, int localTimeStepIndex)
      {
         return TransformSubnetLocalIndexToUberIndex(scenarioID, subnetworkID, localTimeStepIndex);
      }

      /// <summary>
      /// Inverse of the active-mode translation: hydrologic and hydraulic indexes convert directly
      /// to global ones, and in full mode the element's own local list in ScenarioData is used.
      /// </summary>
      public override int GetReverseTranslatedTimeStepIndex(int scenarioID, int elementID, int localTimeStepIndex)
      {
         if (UseHydrologicTimeSteps || UseHydrographTimeSteps)
         {
            return TransformHydrologicIndexToUberIndex(scenarioID, localTimeStepIndex);
         }
         if (UseReportingHydraulicTimeSteps)
         {
            return TransformHydraulicIndexToUberIndex(scenarioID, localTimeStepIndex);
         }

         return TransformElementLocalIndexToUberIndex(scenarioID, elementID, localTimeStepIndex);
      }

      public HmIDCollection GetIncomingGravityPipes(int nodeID, int scenarioID)
      {
         IGravityOutputReaderWrapper gravityOutputReaderWrapper =
            (IGravityOutputReaderWrapper)GetOutputReaderFor(scenarioID);
         GravityOutputReaderBase outputReader =
            gravityOutputReaderWrapper.GetOutputReaderFor(scenarioID);
         // Returns an empty collection when the scenario's gravity reader is not open.
         if (outputReader.IsOpen() == false)
         {
            return new HmIDCollection();
         }

         // The as cast gives null when the data set does not implement IDomainDataSetSearch.
         IDomainDataSetSearch dataSetSearcher = DomainDataSet as IDomainDataSetSearch;

         HmIDCollection incomingLinkIDs = dataSetSearcher.GetIncomingLinkIDsToNode(nodeID);
         for (int i = 0; i < incomingLinkIDs.Count; ++i)
         {
            int linkID = incomingLinkIDs[i];
            if (outputReader.IsConduitValid(linkID) == false)
            {
               incomingLinkIDs.Remove(linkID);
            }
         }

         return incomingLinkIDs;
      }

      /// <summary>
      /// Gives the flow direction of a link at a time step. Pressure pipes use the pipe discharge
      /// from IdahoPipeResults when the pipe's subnetwork has a reader; weirs, orifices and
      /// conduits use their directed flow when the link is active. Each other case, including
      /// inactive links and element types not listed, gives NoFlow.
      /// </summary>
      public override LandaVioion GetLandaVioion(int elementID, int scenarioID, int timeStep)
      {
         int domainObjectType = DomainDataSet.DomainElementTypeID(elementID);
         bool isActive = false;
         switch ((DomainElementType)domainObjectType)
         {
            case DomainElementType.PressurePipeElementManager:
               isActive = (bool)DomainDataSet
                                .DomainElementManager((int)DomainElementType.PressurePipeElementManager)
                                .DomainElementField("HMIActiveTopologyIsActive", "HMIActiveTopology")
                                .GetValue(elementID);

               PressureResultsReader pressureResultReader = null;
               // A reader is picked only when the scenario has pressure readers and the pipe's
               // subnetwork index lies inside the reader array.
               if (PressureOutputReaders.Contains(scenarioID))
               {
                  int pressureSubnetIndex = GetPressureResultFileIndexGivenElementID(scenarioID, elementID);
                  if (pressureSubnetIndex >= 0)
                  {
                     PressureResultsReader[] outputReaders = (PressureResultsReader[])PressureOutputReaders[scenarioID];
                     if (pressureSubnetIndex < outputReaders.Length) pressureResultReader = outputReaders[pressureSubnetIndex];
                  }
               }

               if (pressureResultReader != null)
               {
                  // Assume the element is pressurized at this time step and return the flow direction.
                  double elementFlow = (double)
                     ResultRecordDataBroker("IdahoPipeResults").GetValue(elementID, scenarioID,
                     "IdahoPipeResults_PipeDischarge", timeStep);
                  // The pressure branch uses the inherited ZeroFlowTolerance as its dead band
                  // rather than FuzzyFlow.
                  return GetPressureLandaVioionImpl(elementFlow);
               }
               break;
            case DomainElementType.Weir:
            case DomainElementType.Orifice:
            case DomainElementType.ConduitElementManager:
               // Weirs and orifices read their active flag and their start node through the
               // conduit element manager's fields, the same as conduits do.
               isActive = (bool)DomainDataSet
                                 .DomainElementManager((int)DomainElementType.ConduitElementManager)
                                 .DomainElementField("HMIActiveTopologyIsActive", "HMIActiveTopology")
                                 .GetValue(elementID);

               if (isActive)
               {
                  int connectedStartNodeID =
                     (int)DomainDataSet
                             .DomainElementManager((int)DomainElementType.ConduitElementManager)
                             .DomainElementField("HMITopologyStartNodeID", "HMIDataSetTopology")
                             .GetValue(elementID);

                  // The flow is requested with respect to the link's start node ID, and its sign,
                  // outside the FuzzyFlow dead band, then picks the direction.
                  double flow = (double)
                     ((GravityConduitRecordDataBroker)
                     ResultRecordDataBroker("GVFConduitResults"))
                     .GetDirectedFlow(elementID, connectedStartNodeID, scenarioID, timeStep);

                  if (flow < -FuzzyFlow)
                  {
                     return LandaVioion.Negative;
                  }
                  else if (flow > FuzzyFlow)
                  {
                     return LandaVioion.Positive;
                  }
                  else
                  {
                     return LandaVioion.NoFlow;
                  }
               }

               return LandaVioion.NoFlow;
         }

         return LandaVioion.NoFlow;
      }

      /// <summary>
      /// Builds one subnetwork's file name as path_dataSetId_scenarioId_subnetIndex.extension. For
      /// example, a database path of model, data set 3, scenario 5, subnetwork 0 and extension rpc
      /// give model_3_5_0.rpc.
      /// </summary>
      public static string GetPressureSubNetworkFileName(
         IDomainDataSet domainDataSet, int scenarioID, int subNetworkIndex, string extension)
      {
         return GetPressureResultFileNameImpl(GetDatabasePathAndFileName(domainDataSet),
            domainDataSet, domainDataSet.Id, scenarioID, subNetworkIndex, extension);
      }

      /// <summary>
      /// The subnetwork index comes from the cached ScenarioData element lists, so a negative
      /// scenario ID throws in GetScenarioData.
      /// </summary>
      public override int GetPressureResultFileIndexGivenElementID(int scenarioID, int elementID)
      {
         return GetSubnetIdOfElement(scenarioID, elementID);
      }

      /// <summary>
      /// Each pressure node's position (from 0) in the results file of its pressure sub-network,
      /// over all the scenario's sub-networks; empty while the scenario has no pressure results.
      /// </summary>
      public override IHmIDToObjectDictionary CachedNodeIDMap(int scenarioID)
      {
         return IDToPositionMap(scenarioID, true);
      }

      /// <summary>
      /// Each pressure link's position (from 0) in the results file of its pressure sub-network.
      /// </summary>
      public override IHmIDToObjectDictionary CachedLinkIDMap(int scenarioID)
      {
         return IDToPositionMap(scenarioID, false);
      }

      /// <summary>
      /// Maps each ID string, parsed with the invariant culture, to its 0-based position in its own
      /// reader's list. An ID that appears in more than one reader keeps its position from the last
      /// of those readers. Readers with nodes ["10","11"] and ["20"], for example, give {10:0,
      /// 11:1, 20:0}.
      /// </summary>
      private IHmIDToObjectDictionary IDToPositionMap(int scenarioID, bool nodes)
      {
         // 1024 is only the initial capacity of the dictionary.
         IHmIDToObjectDictionary map = DictionaryLibrary.NewHmIDToObjectDictionary(1024);
         if (PressureOutputReaders.Contains(scenarioID))
         {
            foreach (PressureResultsReader reader in (PressureResultsReader[])PressureOutputReaders[scenarioID])
            {
               string[] ids = nodes ? reader.NodeIDs : reader.LinkIDs;
               for (int i = 0; i < ids.Length; i++)
               {
                  map[int.Parse(ids[i], CultureInfo.InvariantCulture)] = i;
               }
            }
         }
         return map;
      }

      /// <summary>
      /// Copies the element IDs that ScenarioData holds for the subnetwork into a new
      /// HmIDCollection; a subnetwork with no elements gives an empty collection.
      /// </summary>
      public HmIDCollection GetElementIDsForPressureSubnetwork(int scenarioID, int pressureSubnetworkID)
      {
         HmIDCollection elementIDCollection = new HmIDCollection();
         int[] elementIDs = GetElementIdsOfSubnet(scenarioID, pressureSubnetworkID);
         foreach (int elementID in elementIDs)
         {
            elementIDCollection.Add(elementID);
         }
         return elementIDCollection;
      }

      /// <summary>
      /// A non-positive element ID falls back to the first subnetwork's reader when that subnetwork
      /// has elements. Otherwise the element's own subnetwork is used, and an element in no
      /// subnetwork gives null.
      /// </summary>
      public override PressureResultsReader OutputReader(int scenarioID, int elementID)
      {
         if (elementID <= 0 && (GetElementIdsOfSubnet(scenarioID, 0).Length != 0))
         {
            return GetPressureResultReaderGivenIndex(scenarioID, 0);
         }

         int pressureSubnetIndex = GetPressureResultFileIndexGivenElementID(scenarioID, elementID);
         if (pressureSubnetIndex == -1)
         {
            return null;
         }

         return GetPressureResultReaderGivenIndex(scenarioID, pressureSubnetIndex);
      }

      /// <summary>
      /// Groups the requested element IDs by pressure subnetwork index: the returned table maps
      /// each index to a HmIDCollection of element IDs, not to readers. Elements whose lookup gives
      /// -1 are grouped under -1. A scenario without pressure readers, or a null or empty list,
      /// gives an empty table.
      /// </summary>
      public IDictionary OutputReader(int scenarioID, HmIDCollection elementIDs)
      {
         if (!PressureOutputReaders.Contains(scenarioID))
         {
            return new Hashtable(0);
         }
         IDictionary outputReaders =
            new Hashtable(((PressureResultsReader[])PressureOutputReaders[scenarioID]).Length);

         if (elementIDs != null && elementIDs.Count > 0)
         {
            for (int i = 0; i < elementIDs.Count; i++)
            {
               int elementID = elementIDs[i];
               PressureResultsReader outputReader = OutputReader(scenarioID, elementID);
               int pressureSubnetworkIndex = GetPressureResultFileIndexGivenElementID(scenarioID, elementID);
               if (!outputReaders.Contains(pressureSubnetworkIndex))
               {
                  HmIDCollection IDs = new HmIDCollection(elementIDs.Count);
                  IDs.Add(elementID);
                  outputReaders.Add(pressureSubnetworkIndex, IDs);
               }
               else
               {
                  ((HmIDCollection)outputReaders[pressureSubnetworkIndex]).Add(elementID);
               }
            }

            return outputReaders;
         }
         else
         {
            return new Hashtable(0);
         }
      }

      /// <summary>
      /// Non-EPS scenarios get one zero time step, since new double[1] holds 0.0. Index -1 stands
      /// for gravity results: hydrologic steps in hydrograph mode, otherwise a copy of the EPS
      /// reader's hydraulic steps. Any other index returns the subnetwork reader's integer times as
      /// doubles, or an empty array when that reader is missing.
      /// </summary>
      public override double[] GetTimeStepsForSubnetworkID(int scenarioID, int subnetworkIndex)
      {
         // HasEPSResults can open the scenario as a side effect.
         if (!HasEPSResults(scenarioID))
            return new double[1];

         if (subnetworkIndex == -1)
         {
            if (UseHydrographTimeSteps)
            {
               return GetHydrologicTimeSteps(scenarioID);
            }

            // the order they are returned is unused in sewer -- since timestepindex is global.
            return (double[])((SewerGravityEPSOutputReader)((ZendadexOutputReaderWrapper)OutputReaders[scenarioID]).GetOutputReaderFor(scenarioID)).GetHydraulicTimeSteps().Clone();
         }

         PressureResultsReader reader = GetPressureResultReaderGivenIndex(scenarioID, subnetworkIndex);
         if (reader == null)
         {
            return new double[0];
         }

         // Reader times [0, 300, 600], for example, become [0.0, 300.0, 600.0].
         int[] resultTimes = reader.TimeSteps;
         double[] timeSteps = new double[resultTimes.Length];
         Array.Copy(resultTimes, timeSteps, resultTimes.Length);
         return timeSteps;
      }

      /// <summary>
      /// Picks the subnetwork whose time steps apply to an element. Conduits and gravity structures
      /// always use the gravity list, and so do catchments in hydrograph mode, even when they
      /// appear in a pressure subnetwork.
      /// </summary>
      public override double[] TimeStepsInSeconds(int scenarioID, int elementID)
      {
         if (!HasEPSResults(scenarioID))
            return new double[1];

         int subnetworkIndex = GetPressureResultFileIndexGivenElementID(scenarioID, elementID);

         int domainObjectTypeOfElement = DomainDataSet.DomainElementTypeID(elementID);
         if (domainObjectTypeOfElement == (int)DomainElementType.ConduitElementManager ||
            domainObjectTypeOfElement == (int)DomainElementType.GravityStructureElementManager)
         {
            subnetworkIndex = -1;
         }

         if (UseHydrographTimeSteps && 
            domainObjectTypeOfElement == (int) DomainElementType.CatchmentElementManager)
         {
            subnetworkIndex = -1;
         }

         return GetTimeStepsForSubnetworkID(scenarioID, subnetworkIndex);
      }

      /// <summary>
      /// Gives 0 when no pressure readers are registered at all or none for this scenario;
      /// otherwise it gives the length of the scenario's reader array.
      /// </summary>
      public int GetNumberOfPressureSubnetworks(int scenarioID)
      {
         if (PressureOutputReaders == null || PressureOutputReaders.Count == 0)
            return 0;
         if (!PressureOutputReaders.Contains(scenarioID))
            return 0;

         return ((PressureResultsReader[])PressureOutputReaders[scenarioID]).Length;
      }

      /// <summary>
      /// Creates the LID reader for a scenario on first use, with the file name from
      /// OutputFileLibrary.GetLIDFilename, and caches it in LIDOutputReaders.
      /// </summary>
      public override ILIDOutputReader GetLIDOutputReader(int scenarioID)
      {
         if (!LIDOutputReaders.ContainsKey(scenarioID))
         {
            LIDOutputReaders.Add(scenarioID, new SWMM5.Output.LIDResultsFileReader(StormSewer.Library.OutputFileLibrary.GetLIDFilename(DomainDataSet, scenarioID), DomainDataSet));
         }

         return LIDOutputReaders[scenarioID];
      }

      #region LID Results

      /// <summary>
      /// Backing store for LIDOutputReaders, created on first access.
      /// </summary>
      private IDictionary<int, ILIDOutputReader> m_outputReader;

      public IDictionary<int, ILIDOutputReader> LIDOutputReaders
      {
         get
         {
            if (m_outputReader == null)
               m_outputReader = new Dictionary<int, ILIDOutputReader>();

            return m_outputReader;
         }
      }
      #endregion

      /// <summary>
      /// Each scenario's gravity output reader is a ZendadexOutputReaderWrapper, and HasEPSResults
      /// and CreateScenarioData cast to that type.
      /// </summary>
      protected override IGravityOutputReader NewOutputReader(int scenarioID)
      {
         return new ZendadexOutputReaderWrapper(scenarioID, base.DomainDataSet);
      }

      /// <summary>
      /// Maps a result record type name to a new broker bound to this connection; names not listed
      /// fall through to the base class. IdahoControlsResults and IdahoPumpDefinitionData get
      /// NullRecordDataBroker instances, and PressureNodeResults and PressureJunctionResults share
      /// one broker type.
      /// </summary>
      protected override IResultRecordDataBroker NewResultRecordDataBroker(string resultRecordTypeName)
      {
         switch (resultRecordTypeName)
         {
            case "HmiScenarioResultRecord":
               return new GVFPressureCalculationOptionsResultDataBroker(this);
            case "HMIStandardResultRecord":
               return new ZendadexStandardResultRecordDataBroker(this);
            case "GVFAashtoHeadlossResults":
               return new SewerAashtoHeadlossNodeRecordDataBroker(this);
            case "GVFGravityNodeResults":
               return new SewerGravityNodeRecordDataBroker(this);
            case "ElementResults":
               return new SewerElementNetworkResultsDataBroker(this);
            case "SystemFlowResults":
               return new SewerGravityNodeSystemFlowResultsDataBroker(this);
            case "GVFDivertedFlowResults":
               return new SewerGravityNodeDivertedFlowsRecordDataBroker(this);
            case "WetWellResults":
               return new SewerPressureWetWellResultsDataBroker(this);
            case "PressureSystemNodeResults":
               return new SewerPressureSystemNodeResultsDataBroker(this);
            case "FlowSummaryResults":
               return new SewerGravityNodeFlowSummaryResultsDataBroker(this);

            case "GVFPressureNodeResults":
               return new SewerGravityNodePressureResultsDataBroker(this);
            case "GVFConduitInfiltrationResults":
               return new SewerGravityConduitInfiltrationResultsDataBroker(this);
            case "SanitaryFlowResults":
               return new SewerGravityConduitSanitaryResultsDataBroker(this);
            case "NodeInflowResults":
               return new SewerNodeInflowResultsDataBroker(this);
            case "IdahoPipeResults":
               return new SewerPressureLinkResultsDataBroker(this);
            case "IdahoControlsResults":
               return new Pressure.Domain.NullRecordDataBroker(this, "IdahoControlsResults");
            case "IdahoClosableElementResults":
               return new SewerPressureClosableElementResultsDataBroker(this);
            case "IdahoPumpDefinitionData":
               return new Pressure.Domain.NullRecordDataBroker(this, "IdahoPumpDefinitionData");
            case "IdahoPumpResults":
               return new SewerWaterPumpResultsDataBroker(this);
            case "IdahoBatteryResults":
               return new SewerPumpBatteryResultsDataBroker(this);
            case "IdahoStorageResults":
               return new SewerWaterStorageNodeRecordDataBroker(this);

            case "GVFTractiveStressResults":
               return new SewerTractiveStressResultsRecordDataBroker(this);
            case "PressureNodeStatisticResults":
               return new SewerPressureNodeStatsResultsDataBroker(this);

            case "GVFDivertedFlowResultsOut":
               return new SewerGravityNodeDivertedFlowsOutRecordDataBroker(this);
            case "IdahoDirectedNodeResults":
               return new SewerWaterDirectedNodeResultsDataBroker(this);

            case "DepthRatioResults":
               return new SewerGravityLinkStatisticsResultsDataBroker(this);
            case "PressureSystemLoadableNodeResults":
               return new SewerPressureSystemLoadNodeResultsDataBroker(this);

            case "ReversibleLinkResults":
               return new SewerReversibleLinkResultsDataBroker(this);

            case "ControlStructureResults":
               return new SewerControlStructureResultsDataBroker(this);
            case "BoundingHydraulicGradeResults":
               return new SewerBoundingHydraulicGradeResultsRecordDataBroker(this);
            case "BasicHydraulicGradeResults":
               return new SewerBasicHydraulicGradeResultsRecordDataBroker(this);

            case "BoundingDepthResults":
               return new SewerBoundingDepthResultsRecordDataBroker(this);
            case "StandardStatistics":
               return new SewerStandardStatisticsRecordDataBroker(this);

            case "BoundingSpecificEnergyResults":
               return new SewerBoundingSpecificEnergyResultsRecordDataBroker(this);
            case "BasicVolumeResults":
               return new SewerBasicVolumeResultsRecordDataBroker(this);

            case "BasicFlowResults":
               return new SewerBasicFlowResultsRecordDataBroker(this);
            case "FlowStatisticsResults":
               return new SewerFlowStatisticsResultsRecordDataBroker(this);

            case "Hec22ThirdEditionNodeResults":
               return new SewerHec22ThirdEditionNodeResultsRecordDataBroker(this);
            case "Hec22ThirdEditionLinkResults":
               return new SewerHec22ThirdEditionLinkResultsRecordDataBroker(this);
            case "BoundingEnergyGradeLineResults":
               return new SewerBoundingEnergyGradeLineResultsRecordDataBroker(this);

            case "BasicHeadlossResults":
               return new SewerBasicHeadlossResultsRecordDataBroker(this);
            case "PumpResults":
               return new SewerPumpResultsRecordDataBroker(this);

            case "BoundingVelocityResults":
               return new SewerBoundingVelocityResultsRecordDataBroker(this);
            case "BasicVelocityResults":
               return new SewerBasicVelocityResultsRecordDataBroker(this);
            case "VelocityStatistics":
               return new SewerVelocityStatisticsRecordDataBroker(this);

            case "FlowInResults":
               return new SewerFlowInResultsRecordDataBroker(this);
            case "FlowOutResults":
               return new SewerFlowOutResultsRecordDataBroker(this);

            case "BasicEnergyGradeLineResults":
               return new SewerBasicEnergyGradeLineResultsRecordDataBroker(this);
            case "BasicPipeFlowTimeResults":
               return new SewerBasicPipeFlowTimeResultsRecordDataBroker(this);

            case "MiddleVelocityResults":
               return new SewerMiddleVelocityResultsRecordDataBroker(this);
            case "MiddleDepthResults":
               return new SewerMiddleDepthResultsRecordDataBroker(this);
            case "MiddleHydraulicGradeResults":
               return new SewerMiddleHydraulicGradeResultsRecordDataBroker(this);
            case "MiddleEnergyGradeResults":
               return new SewerMiddleEnergyGradeResultsRecordDataBroker(this);
            case "MiddleFroudeNumberResults":
               return new SewerMiddleFroudeNumberResultsRecordDataBroker(this);

            case "BasicDepthResults":
               return new SewerBasicDepthsResultsRecordDataBroker(this);

               // HandH
            case "StandardCatchmentResults":
               return new HandH.Domain.StandardCatchmentRecordDataBroker(this);

            case "PondInfiltrationResults":
               return new PondInfiltrationResultsDataBroker(this, "PondInfiltrationResults");

            case "CulvertResults":
               return new SewerCulvertResultsRecordDataBroker(this);

            case "LIDResults":
               return new SewerLIDResultsRecordDataBroker(this);

            case "SurfaceInflowNodeResult":
               return new SewerSurfaceInflowNodeResultRecordDataBroker(this);

            case "LateralInflowResults":
               return new SewerLateralInflowResultDataBroker(this);

            case "StandardLinkDepthResults":
               return new SewerStandardLinkResultsRecordDataBroker(this);

            case "BasicSurchargedResults":
               return new SewerBasicSurchargedResultsRecordDataBroker(this);

            case "GVFConduitResults":
               return new SewerGravityConduitRecordDataBroker(this);

            case "GVFGravityStructureDownstreamResults":
               return new SewerGravityStructureDownstreamRecordDataBroker(this);
            case "BasicOverflowingResults":
               return new SewerGravitySurfaceStructureRecordDataBroker(this);

            case "LinkStatisticsResults":
               return new SewerLinkStatsResultsDataBroker(this);

            case "GravityStructureResults":
               return new SewerGravityStructureRecordDataBroker(this);

               // GVP
            case "GVFPressureConduitResults":
               return new SewerGravityConduitPumpedFlowResultsDataBroker(this);

            case "GVFCombinedResults":
               return new SewerCombinedResultsRecordDataBroker(this);

            case "GVFOutfallResults":
               return new SewerGravityOutfallRecordDataBroker(this);

            case "NodeStatisticsResults":
               return new SewerNodeStatsResultsDataBroker(this);

            case "PressureNodeResults":
            case "PressureJunctionResults":
               return new SewerPressureJunctionResultsDataBroker(this);

            default:
               return base.NewResultRecordDataBroker(resultRecordTypeName);
         }
      }

      protected override IResultRecordDataBroker NewStandardResultRecordDataBroker()
      {
         return new ZendadexStandardResultRecordDataBroker(this);
      }

      #endregion Overridden Functions

      #region Private Members

      /// <summary>
      /// True only for an EPS run. It needs results from this engine, opens the scenario when it is
      /// not active, and then compares the wrapper's calculation type with 1. Because of the Open
      /// call, this query can open readers as a side effect.
      /// </summary>
      private bool HasEPSResults(int scenarioID)
      {
         if (!HasResults(scenarioID)) return false;
         if (!IsActive(scenarioID)) Open(scenarioID);
         ZendadexOutputReaderWrapper outputReaderWrapper =
            base.OutputReaders[scenarioID] as ZendadexOutputReaderWrapper;

         return (outputReaderWrapper.GetCalculationType(scenarioID) == 1);
      }

      /// <summary>
      /// Checks only for the first subnetwork's .rpc file, subnetwork index 0.
      /// </summary>
      private bool DoPressureResultsExist(int scenarioID)
      {
         return ValidResultFileExists(ZendadexResultDataConnection.GetPressureSubNetworkFileName(
            base.DomainDataSet, scenarioID, 0, ZendadexResultDataConnection.PRESSURE_ENGINE_FILE_EXTENSION));
      }

      private bool ValidResultFileExists(string resultFileName)
      {
         return (File.Exists(resultFileName));
      }

      /// <summary>
      /// Maps 1-based positions to element IDs parsed with the invariant culture; IDs ["17","42"]
      /// give {1:17, 2:42}. Keys are positions, so repeated ID strings do not collide, but a
      /// non-numeric ID throws from int.Parse.
      /// </summary>
      private IDictionary BuildIndexToIDMap(string[] ids)
      {
         IHmIDToObjectDictionary dictionary = DictionaryLibrary.NewHmIDToObjectDictionary(ids.Length);
         for (int nodeIndex = 0; nodeIndex < ids.Length; ++nodeIndex)
         {
            dictionary.Add(nodeIndex + 1, int.Parse(ids[nodeIndex], CultureInfo.InvariantCulture));
         }

         return dictionary;
      }

      /// <summary>
      /// Adds a Warning for each manhole flooded at the given hydraulic step. Non-manhole nodes are
      /// skipped. With an ever-flooded map, nodes whose flag is not 1 are skipped without reading
      /// the step; with a null map, every manhole is read.
      /// </summary>
      private void ValidateManholeOverflowForOneTimeStep(int globalTimeStepIndex,
         int hydraulicTimeStepIndex, int numOfHydraulicSteps, IDictionary nodeIds,
         GravityOutputReaderBase outputReader, int scenarioId, System.Collections.IList userNotificationList, IDictionary nodeIdIsFloodedEverMap)
      {
         foreach (int nodeId in nodeIds.Keys)
         {
            if (DomainDataSet.DomainElementTypeID(nodeId) != (int)DomainElementType.ManholeElementManager)
            {
               continue;
            }

            // we only check the case when this node is not flooded ever throughout the whole
            //   simulation to cut down on the computation time
            // if there's no flooded info, we just loop through everything to report user notification
            if (nodeIdIsFloodedEverMap != null && 1 != (int)nodeIdIsFloodedEverMap[nodeId])
            {
               continue;
            }
            else
            {
               int isFlooded =  outputReader.GetInt32Result(hydraulicTimeStepIndex,
                  ElementResultType.GravityNode, nodeId,
                  "BasicOverflowingResults_IsOverflowing");

               // add overflow notification messages
               if (isFlooded == (int)NetworkElementResult.Flooding_True)
               {
                  // Bolted manhole covers get a different message key from ordinary ones; the flag
                  // is read from the Physical_IsBolted field of the physical alternative.
                  string messageKey = MessageKeys.MANHOLE_FLOODED_BE_CAREFUL_MESSAGE.ToString();
                  IField field = DomainDataSet.FieldManager.DomainElementField(
                     "Physical_IsBolted", (int)AlternativeType.PhysicalAlternative,
                     (int)DomainElementType.ManholeElementManager);
                  if ((bool)field.GetValue(nodeId))
                  {
                     messageKey = MessageKeys.MANHOLE_IS_BOLTED_COVER_IS_BUCKLED.ToString();
                  }

                  // The notification stores the global time step index so that it lines up with
                  // the global time list, while the result above was read at the hydraulic index.
                  IUserNotification newNotification = new CalculationUserNotification(0,
                     NotificationLevel.Warning, messageKey,
                     "HydraulicResults",
                     nodeId, string.Empty, scenarioId, new object[] { }, new Unit[] { }, new string[] { },
                     globalTimeStepIndex);
                  userNotificationList.Add(newNotification);
               }
            }
         }
      }

      /// <summary>
      /// Adds a Warning for each weir whose control is submerged at the given hydraulic step. Only
      /// conduits typed as weirs whose ever-submerged flag is 1 are read.
      /// </summary>
      private void ValidateConduitControlSubmergedForOneTimeStep(int globalTimeStepIndex,
         int hydraulicTimeStepIndex, int numOfHydraulicSteps, IDictionary conduitIds,
         GravityOutputReaderBase outputReader, int scenarioId, System.Collections.IList userNotificationList, IDictionary conduitIdIsWeirSubmergedEverMap)
      {
         foreach (DictionaryEntry conduitEntry in conduitIds)
         {
            int conduitID = (int)conduitEntry.Key;
            if (DomainDataSet.DomainElementTypeID(conduitID) != (int)DomainElementType.Weir)
            {
               continue;
            }

            // Defaults to 0 when there is no map, so without EPS results no weir is checked.
            int isWeirSubmergedEver = 0;
            if (conduitIdIsWeirSubmergedEverMap != null)
            {
               isWeirSubmergedEver = (int)conduitIdIsWeirSubmergedEverMap[conduitID];
            }
            // we only check the case when this conduit is ever weir submerged throughout the whole
            //   simulation to cut down on the computation time
            if (isWeirSubmergedEver == 1)
            {
               int isSubmerged =
                  outputReader.GetInt32Result(hydraulicTimeStepIndex,
                  ElementResultType.Conduit, conduitID,
                  "ControlStructureResults_IsControlSubmerged");

               // add control submerged notification messages
               if (isSubmerged == (int)NetworkElementResult.ControlSubmerged_True)
               {
                  string messageKey = MessageKeys.WEIR_CONTROL_SUBMERGED_BE_CAREFUL_MESSAGE.ToString();
                  IUserNotification newNotification = new CalculationUserNotification(0,
                     NotificationLevel.Warning, messageKey,
                     "HydraulicResults",
                     conduitID, string.Empty, scenarioId, new object[] { }, new Unit[] { }, new string[] { },
                     globalTimeStepIndex);
                  userNotificationList.Add(newNotification);
               }
            }
         }
      }

      /// <summary>
      /// Converts an index in the active time-step list to seconds, truncated to an int, using the
      /// same mode precedence as TimeStepsInSeconds.
      /// </summary>
      private int GetTimeInSeconds(int scenarioID, int activeTimeIndex)
      {
         return GetTimeInSeconds(scenarioID, activeTimeIndex,
            UseHydrologicTimeSteps || UseHydrographTimeSteps, UseReportingHydraulicTimeSteps);
      }

      private int GetTimeInSeconds(int scenarioID, int activeTimeIndex, bool useHydrologicOrHydrograph, bool useReportingHydraulic)
      {
         if (useHydrologicOrHydrograph)
         {
            return (int)GetHydrologicTimeStepAt(scenarioID, activeTimeIndex);
         }
         else if (useReportingHydraulic)
         {
            return (int)GetHydraulicTimeStepAt(scenarioID, activeTimeIndex);
         }
         else
         {
            return (int)GetUberTimeStepAt(scenarioID, activeTimeIndex);
         }
      }

      /// <summary>
      /// Replaces the scenario's pressure reader array with a new one sized to the number of
      /// matching files. It opens one PressureResultsReader per existing file, filling the slots in
      /// the order Directory.GetFiles returned the names. CreateScenarioData and IDToPositionMap
      /// walk the array in this same order.
      /// </summary>
      private void OpenPressureResultReadersForScenario(string dataBasePathAndFileName,
         IDomainDataSet domainDataSet, int scenarioID)
      {
         int resultFileIndex = 0;
         //Open the pressure result readers
         string[] pressureResultFileNames = GetPressureResultFileNamesForScenario(
               dataBasePathAndFileName, domainDataSet, scenarioID);

         if (PressureOutputReaders.Contains(scenarioID) == false)
         {
            PressureOutputReaders.Add(scenarioID, null);
         }
         PressureOutputReaders[scenarioID] = new PressureResultsReader[pressureResultFileNames.Length];

         foreach (string pressureResultFileName in pressureResultFileNames)
         {
            if (File.Exists(pressureResultFileName))
            {
               PressureResultsReader outputReader = new PressureResultsReader();
               outputReader.Open(pressureResultFileName);
               ((PressureResultsReader[])PressureOutputReaders[scenarioID])[resultFileIndex++] = outputReader;
            }
         }
      }

      /// <summary>
      /// Closes each non-null reader of the scenario and removes the scenario's entry, so
      /// GetNumberOfPressureSubnetworks returns 0 until Open runs again.
      /// </summary>
      private void ClosePressureResultReadersForScenario(int scenarioID)
      {
         if (PressureOutputReaders.Contains(scenarioID))
         {
            PressureResultsReader[] pressureOutputReaders =
               (PressureResultsReader[])PressureOutputReaders[scenarioID];
            foreach (PressureResultsReader output in pressureOutputReaders)
            {
               if (output != null)
               {
                  output.Close();
               }
            }

            // Remove the list of output readers from the scenario
            PressureOutputReaders.Remove(scenarioID);
         }
      }

      /// <summary>
      /// Lists the existing files that match the scenario's wildcard pattern, searching the
      /// directory of the database file.
      /// </summary>
      private static string[] GetPressureResultFileNamesForScenario(
         string dataBasePathAndFileName, IDomainDataSet domainDataSet, int scenarioID)
      {
         string fileNamePattern = GetPressureResultFileNamesImpl(
            dataBasePathAndFileName, domainDataSet, domainDataSet.Id, scenarioID);
         string[] pressureResultFileNames = Directory.GetFiles(
            Path.GetDirectoryName(dataBasePathAndFileName),
            Path.GetFileName(fileNamePattern));
         return pressureResultFileNames;
      }

      /// <summary>
      /// Builds path_dataSetId_scenarioId_*.out with invariant-culture numbers. Data set 3 and
      /// scenario 5 after the path model, for example, give model_3_5_*.out, which matches the file
      /// of each subnetwork. For Jet4pt0 connections the database extension is removed from the
      /// path first.
      /// </summary>
      private static string GetPressureResultFileNamesImpl(string databasePathAndFileName,
         IDomainDataSet domainDataSet, int domainDataSetID, int scenarioID)
      {
         ConnectionType connectionType = (ConnectionType)
            ((IDataSourceConnection)domainDataSet.DomainDataSetManager.DataSource
            ).GetConnectionProperty(ConnectionProperty.ConnectionType);
         if (connectionType == ConnectionType.Jet4pt0)
         {
            databasePathAndFileName = ConnectionPropertyHelper.GetFileNameWithNoDatabaseExtension(databasePathAndFileName, connectionType);
         }
         string[] args = new string[]{
            databasePathAndFileName,
            domainDataSetID.ToString(CultureInfo.InvariantCulture),
            scenarioID.ToString(CultureInfo.InvariantCulture),
            PRESSURE_ENGINE_OUTPUT_EXTENSION};
         return string.Format(CultureInfo.InvariantCulture, "{0}_{1}_{2}_*.{3}", args);
      }

      /// <summary>
      /// Handles Jet4pt0 the same way as the pattern builder, but gives the concrete file name for
      /// one subnetwork index and extension.
      /// </summary>
      private static string GetPressureResultFileNameImpl(string databasePathAndFileName,
         IDomainDataSet domainDataSet, int domainDataSetID,
         int scenarioID, int subNetworkIndex, string extension)
      {
         ConnectionType connectionType = (ConnectionType)
            ((IDataSourceConnection)domainDataSet.DomainDataSetManager.DataSource
            ).GetConnectionProperty(ConnectionProperty.ConnectionType);
         if (connectionType == ConnectionType.Jet4pt0)
         {
            databasePathAndFileName = ConnectionPropertyHelper.GetFileNameWithNoDatabaseExtension(databasePathAndFileName, connectionType);
         }
         string[] args = new string[]{
            databasePathAndFileName,
            domainDataSetID.ToString(CultureInfo.InvariantCulture),
            scenarioID.ToString(CultureInfo.InvariantCulture),
            subNetworkIndex.ToString(CultureInfo.InvariantCulture),
            extension};
         return string.Format(CultureInfo.InvariantCulture, "{0}_{1}_{2}_{3}.{4}", args);
      }

      /// <summary>
      /// Uses the same three-way split as the conduit branch of GetLandaVioion, but with the
      /// inherited ZeroFlowTolerance: flows more than the tolerance below zero are Negative, flows
      /// more than it above zero are Positive, and all others are NoFlow.
      /// </summary>
      private LandaVioion GetPressureLandaVioionImpl(double pressurePipeFlow)
      {
         if (pressurePipeFlow + ZeroFlowTolerance < 0)
         {
            return LandaVioion.Negative;
         }
         else if (pressurePipeFlow - ZeroFlowTolerance > 0)
         {
            return LandaVioion.Positive;
         }

         return LandaVioion.NoFlow;
      }

      /// <summary>
      /// Clears only the read-only bit. FileAttributes.ReadOnly has the value 1, so subtracting 1
      /// while that bit is set removes it and keeps every other attribute.
      /// </summary>
      private void ChangeFileToNonReadOnly(string filePath)
      {
         FileAttributes attributes = File.GetAttributes(filePath);
         if ((attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
         {
            attributes = attributes - 1;
            File.SetAttributes(filePath, attributes);
         }
      }

      /// <summary>
      /// The database path and file name come from the FileName property of the data source
      /// connection.
      /// </summary>
      private static string GetDatabasePathAndFileName(IDomainDataSet domainDataSet)
      {
         return (string)((IDataSourceConnection)domainDataSet.DomainDataSetManager.DataSource
           ).GetConnectionProperty(ConnectionProperty.FileName);
      }

      /// <summary>
      /// Converts an index in the active list to a global index with the mode precedence:
      /// hydrograph or hydrologic first, then reporting hydraulic. With neither flag set the active
      /// list is the global list, so the index is returned unchanged.
      /// </summary>
      private int TransformActiveIndexToUberIndex(int scenarioId, int activeIndex)
      {
         if (UseHydrographTimeSteps || UseHydrologicTimeSteps)
         {
            return TransformHydrologicIndexToUberIndex(scenarioId, activeIndex);
         }
         else if (UseReportingHydraulicTimeSteps)
         {
            return TransformHydraulicIndexToUberIndex(scenarioId, activeIndex);
         }
         else
         {
            return activeIndex;
         }
      }

      /// <summary>
      /// Inverse of TransformActiveIndexToUberIndex, with the same precedence.
      /// </summary>
      private int TransformUberIndexToActiveIndex(int scenarioID, int uberIndex)
      {
         if (UseHydrographTimeSteps || UseHydrologicTimeSteps)
         {
            return TransformUberIndexToHydrologicIndex(scenarioID, uberIndex);
         }
         else if (UseReportingHydraulicTimeSteps)
         {
            return TransformUberIndexToHydraulicIndex(scenarioID, uberIndex);
         }
         else
         {
            return uberIndex;
         }
      }

      #endregion Private Members

      #region ScenarioData Management

      // Map containing scenario IDs to data for that scenario.
      private readonly IDictionary<int, ScenarioData> m_scenarioData =
         new Dictionary<int, ScenarioData>();

      /// <summary>
      /// Clears all data from all of the TimeStep maps.
      /// </summary>
      public void ClearTimeStepMaps()
      {
         // Drops all cached ScenarioData, so each scenario is rebuilt on its next GetScenarioData
         // call.
         m_scenarioData.Clear();
      }

      /// <summary>
      /// Clears data for specified scenario from all of the TimeStep maps.
      /// </summary>
      /// <param name="scenarioId">Scenario to clear.</param>
      public void ClearScenarioData(int scenarioId)
      {
         if (m_scenarioData.ContainsKey(scenarioId))
         {
            m_scenarioData.Remove(scenarioId);
         }
      }

      /// <summary>
      /// Gets the element IDs of the specified subnetwork ID.
      /// </summary>
      /// <param name="scenarioId">Scenario ID.</param>
      /// <param name="subnetId">Subnetwork ID.</param>
      /// <returns>Array value not be null, may empty.</returns>
      public int[] GetElementIdsOfSubnet(int scenarioId, int subnetId)
      {
         return GetScenarioData(scenarioId).GetElementIdsOfSubnet(subnetId);
      }

      /// <summary>
      /// Gets the subnetwork ID of the specified element ID.
      /// </summary>
      /// <param name="scenarioId">Scenario ID.</param>
      /// <param name="elementId">Element ID.</param>
      /// <returns>Subnetwork ID, -1 if scenario or element does not exist.</returns>
      public int GetSubnetIdOfElement(int scenarioId, int elementId)
      {
         return GetScenarioData(scenarioId).GetSubnetIdOfElement(elementId);
      }

      /// <summary>
      /// Gets all time steps.
      /// </summary>
      /// <param name="scenarioId">Scenario ID.</param>
      public double[] GetAllTimeSteps(int scenarioId)
      {
         return GetScenarioData(scenarioId).GetAllTimeSteps();
      }

      /// <summary>
      /// Gets hydraulic time steps, different from subnet time steps.
      /// </summary>
      /// <param name="scenarioId">Scenario ID.</param>
      public double[] GetHydraulicTimeSteps(int scenarioId)
      {
         return GetScenarioData(scenarioId).GetHydraulicTimeSteps();
      }

      /// <summary>
      /// Gets hydrologic time steps.
      /// </summary>
      /// <param name="scenarioId">Scenario ID.</param>
      public double[] GetHydrologicTimeSteps(int scenarioId)
      {
         return GetScenarioData(scenarioId).GetHydrologicTimeSteps();
      }

      /// <summary>
      /// Gets pressure subnetwork time steps.
      /// </summary>
      /// <param name="scenarioId">Scenario ID.</param>
      /// <param name="subnetId">Subnetwork ID.</param>
      public double[] GetPressureSubnetTimeSteps(int scenarioId, int subnetId)
      {
         return GetScenarioData(scenarioId).GetPressureSubnetTimeSteps(subnetId);
      }

      /// <summary>
      /// Gets the result time steps of the specified element.
      /// 
      /// Elements outside any pressure subnetwork, and elements of type <see cref="DomainElementType.ConduitElementManager"/>
      /// or <see cref="DomainElementType.GravityStructureElementManager"/>, get hydrologic time steps if the
      /// hydrograph flag is set and hydraulic time steps otherwise. Catchments get hydrologic
      /// time steps if the hydrograph flag is set. All other elements get their own time steps.
      /// </summary>
      /// <param name="scenarioId">Scenario ID.</param>
      /// <param name="elementId">Element ID.</param>
      public double[] GetElementTimeSteps(int scenarioId, int elementId)
      {
         // Elements that belong to no pressure subnetwork use the gravity-side lists.
         if (GetScenarioData(scenarioId).GetSubnetIdOfElement(elementId) < 0)
         {
            if (this.UseHydrographTimeSteps)
            {
               return GetHydrologicTimeSteps(scenarioId);
            }
            else
            {
               return GetHydraulicTimeSteps(scenarioId);
            }
         }

         int elementType = DomainDataSet.DomainElementTypeID(elementId);
         switch (elementType)
         {
            case (int)DomainElementType.ConduitElementManager:
            case (int)DomainElementType.GravityStructureElementManager:
               if (UseHydrographTimeSteps)
               {
                  return GetHydrologicTimeSteps(scenarioId);
               }
               else
               {
                  return GetHydraulicTimeSteps(scenarioId);
               }
            default:
               if (UseHydrographTimeSteps &&
                  elementType == (int)DomainElementType.CatchmentElementManager)
               {
                  return GetHydrologicTimeSteps(scenarioId);
               }
               else
               {
                  // Pressure-subnetwork elements of other types use the element-specific list held
                  // in ScenarioData.
                  return GetScenarioData(scenarioId).GetElementTimeSteps(elementId);
               }
         }
      }

      /// <summary>
      /// Gets the time step at the specified global index.
      /// </summary>
      /// <param name="scenarioId">Scenario ID.</param>
      /// <param name="uberIndex">Global result index.</param>
      public double GetUberTimeStepAt(int scenarioId, int uberIndex)
      {
         return GetScenarioData(scenarioId).GetUberTimeStepAt(uberIndex);
      }

      /// <summary>
      /// Gets the time step at the specified hydraulic local index.
      /// </summary>
      /// <param name="scenarioId">Scenario ID.</param>
      /// <param name="hydraulicIndex">Hydraulic local result index.</param>
      public double GetHydraulicTimeStepAt(int scenarioId, int hydraulicIndex)
      {
         return GetScenarioData(scenarioId).GetHydraulicTimeStepAt(hydraulicIndex);
      }


      /// <summary>
      /// Gets the time step at the specified hydrologic local index.
      /// </summary>
      /// <param name="scenarioId">Scenario ID.</param>
      /// <param name="hydrologicIndex">Hydrologic local result index.</param>
      public double GetHydrologicTimeStepAt(int scenarioId, int hydrologicIndex)
      {
         return GetScenarioData(scenarioId).GetHydrologicTimeStepAt(hydrologicIndex);
      }

      /// <summary>
      /// Gets the time step at the specified pressure subnetwork local index.
      /// </summary>
      /// <param name="scenarioId">Scenario ID.</param>
      /// <param name="subnetId">Subnetwork ID.</param>
      /// <param name="subnetLocalIndex">Subnetwork local result index.</param>
      public double GetPressureSubnetTimeStepAt(int scenarioId, int subnetId, int subnetLocalIndex)
      {
         return GetScenarioData(scenarioId).GetSubnetTimeStepAt(subnetId, subnetLocalIndex);
      }

      /// <summary>
      /// Converts the element local index to time step, depends on the specified element ID in the database.
      /// </summary>
      /// <param name="scenarioId">Scenario ID.</param>
      /// <param name="elementId">Element ID.</param>
      /// <param name="elementLocalIndex">Element local result index.</param>
      public double GetElementTimeStepAt(int scenarioId, int elementId, int elementLocalIndex)
      {
         // Branches the same way as GetElementTimeSteps, so an element-local index here indexes
         // the list that method returns for the same element and mode.
         if (GetScenarioData(scenarioId).GetSubnetIdOfElement(elementId) < 0)
         {
            if (this.UseHydrographTimeSteps)
            {
               return GetHydrologicTimeStepAt(scenarioId, elementLocalIndex);
            }
            else
            {
               return GetHydraulicTimeStepAt(scenarioId, elementLocalIndex);
            }
         }

         int elementType = DomainDataSet.DomainElementTypeID(elementId);
         switch (elementType)
         {
            case (int)DomainElementType.ConduitElementManager:
            case (int)DomainElementType.GravityStructureElementManager:
               if (UseHydrographTimeSteps)
               {
                  return GetHydrologicTimeStepAt(scenarioId, elementLocalIndex);
               }
               else
               {
                  return GetHydraulicTimeStepAt(scenarioId, elementLocalIndex);
               }
            default:
               if (UseHydrographTimeSteps &&
                  elementType == (int)DomainElementType.CatchmentElementManager)
               {
                  return GetHydrologicTimeStepAt(scenarioId, elementLocalIndex);
               }
               else
               {
                  return GetScenarioData(scenarioId).GetElementTimeStepAt(elementId, elementLocalIndex);
               }
         }
      }

      /// <summary>
      /// Converts the hydraulic local index to global index.
      /// </summary>
      /// <param name="scenarioId">Scenario ID.</param>
      /// <param name="hydraulicIndex">Hydraulic local result index.</param>
      /// <returns>The global time step index.</returns>
      public int TransformHydraulicIndexToUberIndex(int scenarioId, int hydraulicIndex)
      {
         return GetScenarioData(scenarioId).TransformHydraulicIndexToUberIndex(hydraulicIndex);
      }

      /// <summary>
      /// Converts the hydrologic local index to global index.
      /// </summary>
      /// <param name="scenarioId">Scenario ID.</param>
      /// <param name="hydrologicIndex">Hydrologic local result index.</param>
      /// <returns>The global time step index.</returns>
      public int TransformHydrologicIndexToUberIndex(int scenarioId, int hydrologicIndex)
      {
         return GetScenarioData(scenarioId).TransformHydrologicIndexToUberIndex(hydrologicIndex);
      }

      /// <summary>
      /// Converts the pressure subnetwork local index to global index.
      /// </summary>
      /// <param name="scenarioId">Scenario ID.</param>
      /// <param name="subnetId">Subnetwork ID.</param>
      /// <param name="localIndex">Subnetwork local result index.</param>
      /// <returns>The global time step index.</returns>
      public int TransformSubnetLocalIndexToUberIndex(int scenarioId, int subnetId, int localIndex)
      {
         return GetScenarioData(scenarioId).TransformSubnetLocalIndexToUberIndex(subnetId, localIndex);
      }

      /// <summary>
      /// Converts the element local index to global index.
      /// </summary>
      /// <param name="scenarioId">Scenario ID.</param>
      /// <param name="elementId">Element ID.</param>
      /// <param name="localIndex">Element local result index.</param>
      /// <returns>The global time step index.</returns>
      public int TransformElementLocalIndexToUberIndex(int scenarioId, int elementId, int localIndex)
      {
         return GetScenarioData(scenarioId).TransformElementLocalIndexToUberIndex(elementId, localIndex);
      }

      /// <summary>
      /// Converts the global index to hydraulic local index.
      /// </summary>
      /// <param name="scenarioId">Scenario ID.</param>
      /// <param name="uberIndex">Global result index.</param>
      /// <returns>The local time step index.</returns>
      public int TransformUberIndexToHydraulicIndex(int scenarioId, int uberIndex)
      {
         return GetScenarioData(scenarioId).TransformUberIndexToHydraulicIndex(uberIndex);
      }

      /// <summary>
      /// Converts the global index to hydrologic local index.
      /// </summary>
      /// <param name="scenarioId">Scenario ID.</param>
      /// <param name="uberIndex">Global result index.</param>
      /// <returns>The local time step index.</returns>
      public int TransformUberIndexToHydrologicIndex(int scenarioId, int uberIndex)
      {
         return GetScenarioData(scenarioId).TransformUberIndexToHydrologicIndex(uberIndex);
      }

      /// <summary>
      /// Converts the global index to pressure subnetwork local index.
      /// </summary>
      /// <param name="scenarioId">Scenario ID.</param>
      /// <param name="subnetId">Subnetwork ID.</param>
      /// <param name="uberIndex">Global result index.</param>
      /// <returns>The local time step index.</returns>
      public int TransformUberIndexToSubnetLocalIndex(int scenarioId, int subnetId, int uberIndex)
      {
         return GetScenarioData(scenarioId).TransformUberIndexToSubnetLocalIndex(subnetId, uberIndex);
      }

      /// <summary>
      /// Converts the global index to element local index.
      /// </summary>
      /// <param name="scenarioId">Scenario ID.</param>
      /// <param name="elementId">Element ID.</param>
      /// <param name="uberIndex">Global result index.</param>
      /// <returns>The element local time step index.</returns>
      public int TransformUberIndexToElementLocalIndex(int scenarioId, int elementId, int uberIndex)
      {
         return GetScenarioData(scenarioId).TransformUberIndexToElementLocalIndex(elementId, uberIndex);
      }

      /// <summary>
      /// Get the scenario data from the map or read from outputreaders.
      /// </summary>
      /// <param name="scenarioId">The scenario id.</param>
      /// <returns>The scenario data.</returns>
      public ScenarioData GetScenarioData(int scenarioId)
      {
         // Negative scenario IDs are rejected with ArgumentException before any lookup.
         if (scenarioId < 0)
         {
            throw new ArgumentException(
               string.Format("Cannot get data for scenario with negative id: {0}", scenarioId));
         }

         // Builds the data on first use. A cached entry that reports IsEmpty is rebuilt on each
         // call, so data cached before results existed is replaced once they appear.
         if (!m_scenarioData.ContainsKey(scenarioId))
         {
            m_scenarioData[scenarioId] = CreateScenarioData(scenarioId);
         }
         else if (m_scenarioData[scenarioId].IsEmpty)
         {
            m_scenarioData[scenarioId] = CreateScenarioData(scenarioId);
         }

         return m_scenarioData[scenarioId];
      }
      #endregion ScenarioData Management

      #region Helper functions for ScenarioData

      /// <summary>
      /// Builds the time-step and element maps from the open readers. It returns
      /// ScenarioData.EmptyData when this engine has no results for the scenario or there is no
      /// gravity output reader.
      /// </summary>
      private ScenarioData CreateScenarioData(int scenarioId)
      {
         if (this.HasResults(scenarioId))
         {
            // Have to get outputReader opened on each scenario.
            if (this.GetOutputReaderFor(scenarioId) != null)
            {
               List<List<double>> pressureSubnetTimeSteps = new List<List<double>>();
               List<List<int>> pressureSubnetElementIds = new List<List<int>>();
               // Opens the scenario when its pressure readers are missing or it is inactive, so
               // that the reader arrays read below are current.
               if (!this.PressureOutputReaders.Contains(scenarioId) || !this.IsActive(scenarioId))
               {
                  this.Open(scenarioId);
               }

               if (this.PressureOutputReaders.Contains(scenarioId))
               {
                  PressureResultsReader[] outputReaders =
                     (PressureResultsReader[])this.PressureOutputReaders[scenarioId];
                  foreach (PressureResultsReader outputReader in outputReaders)
                  {
                     // Subnetwork lists are built in reader array order, so a list's position is
                     // its subnetwork index; each list holds that reader's integer times as
                     // doubles.
                     int[] pressureTimes = outputReader.TimeSteps;
                     List<double> timeSteps = new List<double>(pressureTimes.Length);
                     foreach (int pressureTime in pressureTimes)
                     {
                        timeSteps.Add(pressureTime);
                     }

                     pressureSubnetTimeSteps.Add(timeSteps);

                     string[] nodeIds = outputReader.NodeIDs;
                     string[] linkIds = outputReader.LinkIDs;

                     // Each subnetwork's element list holds its node IDs followed by its link IDs,
                     // parsed by int.Parse with the current culture.
                     List<int> elementIds = new List<int>(nodeIds.Length + linkIds.Length);
                     foreach (string nodeId in nodeIds)
                     {
                        elementIds.Add(int.Parse(nodeId));
                     }

                     foreach (string linkId in linkIds)
                     {
                        elementIds.Add(int.Parse(linkId));
                     }

                     pressureSubnetElementIds.Add(elementIds);
                  }
               }

               List<double> hydraulicTimeSteps = new List<double>();
               List<double> hydrologicTimeSteps = new List<double>();
               // EPS runs take their hydraulic and hydrologic times from the wrapped EPS reader.
               // An empty list from the reader is replaced by a single 0.0, so each list has at
               // least one step.
               if (HasEPSResults(scenarioId))
               {
                  double[] timeStepsFromOutputs =
                     ((SewerGravityEPSOutputReader)((ZendadexOutputReaderWrapper)OutputReaders[scenarioId]).
                     GetOutputReaderFor(scenarioId)).
                     GetHydraulicTimeSteps();
                  if (timeStepsFromOutputs.Length > 0)
                  {
                     hydraulicTimeSteps = new List<double>(timeStepsFromOutputs);
                  }
                  else
                  {
                     hydraulicTimeSteps.Add(0.0);
                  }

                  timeStepsFromOutputs =
                     ((SewerGravityEPSOutputReader)((ZendadexOutputReaderWrapper)OutputReaders[scenarioId]).
                     GetOutputReaderFor(scenarioId)).
                     GetHydrologicTimeSteps();
                  if (timeStepsFromOutputs.Length > 0)
                  {
                     hydrologicTimeSteps = new List<double>(timeStepsFromOutputs);
                  }
                  else
                  {
                     hydrologicTimeSteps.Add(0.0);
                  }
               }
               else
               {
                  // Not EPS run, 0 is the only expected time step.
                  hydraulicTimeSteps.Add(0.0);
                  hydrologicTimeSteps.Add(0.0);
               }

               return new ScenarioData(hydraulicTimeSteps, hydrologicTimeSteps,
                  pressureSubnetTimeSteps, pressureSubnetElementIds);
            }
         }

         return ScenarioData.EmptyData;
      }

      #endregion Helper functions for ScenarioData
   }
}
