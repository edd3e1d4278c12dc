/*
 * Serves SWMM simulation results for each scenario to the rest of the application. It opens and
 * closes the main result reader, the SW2 reader, the gutter reader, the LID reader and the
 * time-step reconcilers, all keyed by scenario ID, and deletes their files when a scenario is
 * deactivated. Element IDs are translated to result-file indices through node, link, catchment and
 * element-code maps. These maps are loaded together from the scenario's map file on the first
 * lookup and dropped on Close, so the next lookup reloads them. Result record requests are routed
 * by type name to broker objects that receive this connection and read through these readers and
 * maps.
 */
using System ;
using System.Linq;
using System.Globalization ;
using System.Collections ;
using System.Collections.Generic;
using System.Runtime.InteropServices ;

using Syrofen.Support.Library ;
using Syrofen.Support.Support ;
using Syrofen.Framework ;
using Syrofen.Support.User ;
using Syrofen.Support.Units;
using Syrofen.Domain ;
using Syrofen.Domain.ModelingObjects ;
using Syrofen.Domain.ModelingObjects.Dynamic ;

using Syrofen.Domain.StormSewer;
using Syrofen.Calculations.StormSewer.OutputReader;
using Syrofen.Calculations.StormSewer.Domain;
using Syrofen.Calculations.StormSewer;
using Syrofen.Calculations.StormSewer.Library;
using Syrofen.Calculations.HHSolver.Domain ;
using Syrofen.Calculations.HandH.OutputReader.Hydraulics.OutletStructures;
using Syrofen.Calculations.HandH ;

using Syrofen.Calculations.SWMM5;
using Syrofen.Calculations.SWMMResultReader;
using Syrofen.Calculations.SWMMResultReader.SW2Results;

using Syrofen.Calculations.SWMM5.Library;
using Syrofen.CivilStorm.Calculations.SWMM5.Domain;
using Syrofen.Calculations.Support;
using Syrofen.Calculations.SWMM5.Domain.Support;
using Syrofen.Calculations.Dynamic.Domain;
using Syrofen.Calculations.SWMM5.Output;
using Syrofen.Calculations.SWMM5.Helper;
using System.IO;
using Syrofen.Calculations.HandH.OutputReader.Hydrology;
using Syrofen.Calculations.HandH.OutputReader;
using Syrofen.Calculations.HandH.Domain;

namespace Syrofen.CivilStorm.Calculations.SWMM5.Domain {
	/// <summary>
	/// Most per-scenario state lives in lazily created dictionaries keyed by scenario ID. Open
	/// fills them, Close empties them for that scenario, and lookups rebuild map entries on demand.
	/// </summary>
	public class SWMMResultDataConnection : CSDResultDataConnectionBase, ILIDResultsDataConnection
	                                       {
      /// <summary>
      /// Backing Hashtable for OutputReaders, holding one SWMMResultReader per scenario ID, created
      /// on first access.
      /// </summary>
      private IDictionary outputReaders ;

      public SWMMResultDataConnection( IDomainDataSet domainDataSet,
                                       INumericalEngine numericalEngine ):
                                       base(domainDataSet, numericalEngine){
                                       }
      /// <summary>
      /// Reports the flow direction of a mapped link at one time step from the sign of its flow
      /// value. Zero flow, an unmapped element, or a reader that is not open all give NoFlow.
      /// </summary>
      public override LandaVioion GetLandaVioion( int elementID, int scenarioID, int timeStep ) {
         LandaVioion landaVioion = LandaVioion.NoFlow ;
         // OutputReader adds an unopened reader entry for the scenario if none exists, so this
         // call alone makes OutputReaders.Contains true for the scenario.
         SWMMResultReader result     = OutputReader( scenarioID ) ;
         if (result.IsOpen()){
            // The mapped check must come first, because LinkIndex fails for an element that has no
            // entry in the link map.
            if ( IsMappedLink( elementID, scenarioID )){
               float velocity, flow, headloss, capacity ;
               float area, depth ;
               float[] vals ;
               int index = LinkIndex(elementID, scenarioID) ;
               // All link values at the time step are read in one call, but only flow is used
               // here.
               result.DynamicResults.LinkResult.GetValues(index, timeStep,
                              out velocity, out flow, out depth, out area, out headloss, out capacity, out vals) ;
               // A flow of exactly 0 matches neither test, so the result stays NoFlow.
               if (flow > 0){
                  landaVioion = LandaVioion.Positive ;
               }
               if (flow < 0){
                  landaVioion = LandaVioion.Negative ;
               }
            } else {
               landaVioion = LandaVioion.NoFlow ;
            }            
         }
         return landaVioion ;
      }//end GetLandaVioion()

      /// <summary>
      /// Returns the report times of the open SWMM result when there is one, and otherwise falls
      /// back to the base times with the first entry dropped.
      /// </summary>
      public override double[] TimeStepsInSeconds( int scenarioID ) {

         // Contains is tested before OutputReader so that this query does not create a reader
         // entry for a scenario that was never opened.
         if ( OutputReaders.Contains(scenarioID) && OutputReader(scenarioID).IsOpen() ) {
            // The array is cloned, so a caller that edits the returned times cannot change the
            // reader's copy.
            return (double[])OutputReader(scenarioID).DynamicResults.TimeStepsInSeconds().Clone();
         }
         // Example: base times [0, 60, 120] become [60, 120] here.
         return base.TimeStepsInSeconds(scenarioID).Skip(1).ToArray();
      }

      /// <summary>
      /// Recomputes the whole array on every call. An index outside 0..Length-1 throws
      /// IndexOutOfRangeException.
      /// </summary>
      public double GetTimeStepInSecondsForIndex(int scenarioID, int timeStepIndex) {
         return TimeStepsInSeconds(scenarioID)[timeStepIndex];
      }
      /// <summary>
      /// Takes the step size from the first two times. Example: times [0, 300, 600] give 300
      /// seconds. This assumes the steps are evenly spaced, because only the first gap is measured.
      /// </summary>
      public double TimeStepSizeInSeconds(int scenarioId) {
         double[] timeSteps = TimeStepsInSeconds(scenarioId);
         if (timeSteps.Length > 1) {
            return timeSteps[1] - timeSteps[0];
         } else {
            //If zero or one time steps, return the [Report/Runoff Time Step] calc option
            IScenario scenario = (IScenario)DomainDataSet.ScenarioManager.Element(scenarioId);
            // Finds the calculation options record that the scenario uses for the current dynamic
            // engine, so the hydrologic increment is read from that record.
            int coId = scenario.CalculationOptionsID(Syrofen.Domain.ModelingObjects.
                                                         Dynamic.DynamicDomainHelper.
                                                         GetCalcOptionEngineName(DomainDataSet));
            IUnitizedField field = (IUnitizedField)DomainDataSet.ScenarioManager.
                                       CalculationOptionsManager(Syrofen.Domain.ModelingObjects.
                                                                  Dynamic.DynamicDomainHelper.
                                                                  GetCalcOptionEngineName(DomainDataSet)).
                                       CalculationOptionsField("SwmmCalcOptionsType_SwmmHydrologicIncrement");
            // The field is switched to milliseconds before reading and then divided by 1000.
            // Example: a stored 60000 ms returns 60 seconds.
            field.WorkingUnitIndex = UnitConversionManager.UnitIndex.Milliseconds;
            return field.GetDoubleValue(coId) / 1000.0;
         }
      }

		/// <summary>
		/// Releases everything held for one scenario. The main reader is closed before it is
		/// removed. The maps are removed so the next index lookup reloads them from the map file,
		/// and the caches are purged so stale values are not served after a rerun.
		/// </summary>
		public override void Close(int scenarioID) {
			if( OutputReaders.Contains(scenarioID) ){
				OutputReader( scenarioID ).Close();
				OutputReaders.Remove(scenarioID) ;
         }

         // The gutter reader is closed through its manager whether or not the main reader was
         // open.
         GutterResultsReaderManager.Close(scenarioID);

			if ( CatchmentMapReaders.Contains(scenarioID) ){
				CatchmentMapReaders.Remove(scenarioID) ;
         }
			if ( NodeMapReaders.Contains(scenarioID) ){
				NodeMapReaders.Remove(scenarioID) ;
         }
			if ( LinkMapReaders.Contains(scenarioID) ){
				LinkMapReaders.Remove(scenarioID) ;
         }
         if (ElementCodeMapReaders.Contains(scenarioID)) {
            ElementCodeMapReaders.Remove(scenarioID);
         }
         if ( NodeStatisticsCache.ContainsKey( scenarioID )){
            NodeStatisticsCache.Remove( scenarioID ) ;
         }
         CacheManager.PurgeScenarioData(scenarioID);
         if ( ScenarioIDToGutterDataMaps.ContainsKey( scenarioID )){
            ScenarioIDToGutterDataMaps.Remove( scenarioID ) ;
         }
         SW2ResultsReaders.Close(scenarioID);
         TimeStepReconcilers.Close(scenarioID);
         CloseLID(scenarioID);
         // LID readers can also be stored under the negated scenario ID, so both keys are closed.
         // When scenarioID is already negative, both calls use the same key, and the second call
         // finds nothing to remove.
         CloseLID(-Math.Abs(scenarioID));
         // The base close runs last, after every reader this class owns has been released.
         base.Close(scenarioID);
		}//end Close()

      /// <summary>
      /// Closes and forgets the LID reader stored under this key. A key with no reader is ignored.
      /// </summary>
      public void CloseLID(int scenarioID) {
         if (LIDOutputReaders.ContainsKey(scenarioID)) {
            ILIDOutputReaderIO outputReader = (LIDOutputReaders[scenarioID] as ILIDOutputReaderIO);
            outputReader.Close(scenarioID);
            LIDOutputReaders.Remove(scenarioID);
         }
      }

		/// <summary>
		/// Opens every result source for the scenario. The main reader is opened only when its file
		/// exists and passes SWMMResultReader.IsValid. Otherwise it stays closed, and IsActive
		/// reports false even though the other readers may be open.
		/// </summary>
		public override void Open(int scenarioID) {
         // The names are computed before the try block so that the catch block can delete the same
         // files.
         string filename = ResultFileName(DomainDataSet, scenarioID);
         string lidPath = OutputFileLibrary.GetLIDFilename(DomainDataSet, scenarioID);
         string hydOutPath = ResultFileName2(DomainDataSet, scenarioID);
         try {
				base.Open(scenarioID);
            // An invalid or missing file is skipped rather than treated as an error, so the method
            // still goes on to open the SW2, gutter and LID readers.
            if (File.Exists(filename) && SWMMResultReader.IsValid(filename)) {
					OutputReader( scenarioID ).Open( filename ) ;
            }
            SW2ResultsReaders.Open(scenarioID);
            GutterResultsReaderManager.Open(scenarioID);
            if (File.Exists(lidPath)) {
               // GetLIDOutputReader creates and stores a reader if none exists. Open is called
               // only when the reader reports it is closed, so a second Open call does not reopen
               // it.
               ILIDOutputReaderIO outputReader = GetLIDOutputReader(scenarioID) as ILIDOutputReaderIO;
               if (outputReader.IsOpen == false) {
                  outputReader.Open();
               }
            }
         } catch ( Exception exc ){
            TraceLibrary.WriteLine( HmTraceLevel.Error, this, "Open", exc.ToString() ) ;
            if ( OutputReaders.Contains(scenarioID) ){
               Close(scenarioID);
            }
            CleanFile(filename);
            CleanFile(hydOutPath);
         }
      }//end Open()

      /// <summary>
      /// Closes the scenario, then deletes its result, SW2 and map files, gutter output and LID
      /// files.
      /// </summary>
      public override void Deactivate( int scenarioID ) {
         Close( scenarioID ) ;
         // Close runs first so that no reader still holds a file handle when the delete is
         // attempted.
         CleanFile(ResultFileName(DomainDataSet, scenarioID));
         CleanFile(ResultFileName2(DomainDataSet, scenarioID));
         CleanFile(MapIndexFileName(DomainDataSet, scenarioID));
         GutterResultsReaderManager.CleanUp(scenarioID);
         DeactivateLID(scenarioID);
         DeactivateLID(-Math.Abs(scenarioID));
         // The hydrograph file is deleted only when the numerical engine is not currently running
         // this scenario.
         if (NumericalEngine.IsRunning(scenarioID) == false) {
            CleanFile(CSDResultDataConnectionBase.HydrographFileName(DomainDataSet, scenarioID));
         }
      }//end Deactivate()

      /// <summary>
      /// Deletes a file if it exists. Any exception is swallowed and reported only on the console,
      /// so deactivation goes on for the remaining files.
      /// </summary>
      private void CleanFile(string fileName) {
         try {
            if (File.Exists(fileName)) {
               File.Delete(fileName);
            }
         } catch {
            Console.WriteLine("Unable to delete " + fileName + ".");
         }
      }

      /// <summary>
      /// Closes and removes the LID reader under this key, then deletes the LID file for the same
      /// key. The reader is closed before the delete is attempted.
      /// </summary>
      public void DeactivateLID(int scenarioID) {
         string lidPath = OutputFileLibrary.GetLIDFilename(DomainDataSet, scenarioID);
         if (LIDOutputReaders.ContainsKey(scenarioID)) {
            (LIDOutputReaders[scenarioID] as ILIDOutputReaderIO).Close(scenarioID);
            LIDOutputReaders.Remove(scenarioID);
         }
         if (File.Exists(lidPath)) {
            try {
               File.Delete(lidPath);
            } catch {
               Console.WriteLine("Unable to delete " + lidPath + ".");
            }
         }
      }

      /// <summary>
      /// When the main reader is open, the answer comes only from its header: there must be at
      /// least one link result and one node result. Otherwise the answer is file-based.
      /// </summary>
      public override bool HasResults( int scenarioID ) {
         // && binds tighter than ||, so this reads (result file exists && map file exists) ||
         // base.HasResults.
         bool hasResultPathtoFile = File.Exists( ResultFileName(DomainDataSet,scenarioID) ) &&
                                    File.Exists( MapIndexFileName(DomainDataSet,scenarioID) ) ||
                                    base.HasResults(scenarioID);

         // Calling OutputReader here adds an unopened reader entry when none exists.
         SWMMResultReader result = OutputReader( scenarioID ) ;
         if ( result.IsOpen() ){
            bool notEmpty = false;
            // A missing header counts as empty.
            if ( result.HeaderSection != null ) {
               notEmpty = result.HeaderSection.NumberOfLinkResults > 0 && 
                  result.HeaderSection.NumberOfNodeResults > 0 ;
            } else {
               notEmpty = false;
            }
            return notEmpty ;
         }
         return hasResultPathtoFile;
         
      }//end HasResults

      /// <summary>
      /// Uses the same header test as HasResults, but with no fallback to the base class when the
      /// files are missing.
      /// </summary>
      public override bool HasHydraulicResults( int elementId, int scenarioId ) {
         bool hasResultPathtoFile = File.Exists( ResultFileName(DomainDataSet, scenarioId ) ) &&
                                    File.Exists( MapIndexFileName(DomainDataSet,scenarioId ) );

         SWMMResultReader result = OutputReader( scenarioId ) ;
         if ( result.IsOpen() ){
            bool notEmpty = false;
            if ( result.HeaderSection != null ) {
               notEmpty = result.HeaderSection.NumberOfLinkResults > 0 && 
                           result.HeaderSection.NumberOfNodeResults > 0 ;
            } else {
               notEmpty = false;
            }
            return notEmpty ;
         }
         return hasResultPathtoFile;
      }//end HasHydraulicResults

      

		/// <summary>
		/// True only when a reader entry exists and that reader is open. An entry that was created
		/// lazily and never opened does not count.
		/// </summary>
		public override bool IsActive( int scenarioID ) {
			return OutputReaders.Contains( scenarioID ) && OutputReader( scenarioID ).IsOpen() ;
		}//end IsActive

		/// <summary>
		/// Extends the base IDs with every catchment and every calculation-options support element.
		/// ResultPathAndFileNamesFor uses these IDs to search for result files.
		/// </summary>
		public override HmIDCollection ResultConnectionIDs() {
			HmIDCollection resultConnectionIDs = base.ResultConnectionIDs() ;
         resultConnectionIDs.AddRange( DomainDataSet.DomainElementManager((int)DomainElementType.CatchmentElementManager).ElementIDs() );
         resultConnectionIDs.AddRange( DomainDataSet.SupportElementManager((int)SupportElementType.CalcOpsBase).ElementIDs() );

			return resultConnectionIDs ;
		}//end ResultConnectionsIDs

      static public string InputFileName( IDomainDataSet domainDataSet, int scenarioID ) {
			return OutputFileLibrary.InputFileName( domainDataSet, scenarioID ) ;
		}//end InputFileName()

      static public string ResultFileName( IDomainDataSet domainDataSet, int scenarioID ) {
			return OutputFileLibrary.SwmmResultFileName( domainDataSet, scenarioID ) ;
		}//end ResultFileName()


      static public string ResultFileName2(IDomainDataSet domainDataSet, int scenarioID) {
         return OutputFileLibrary.GetAnsiFileName(domainDataSet, scenarioID, "sw2");
      }//end ResultFileName2()


      static public string ReportFileName( IDomainDataSet domainDataSet, int scenarioID ) {
			return OutputFileLibrary.ReportFileName(domainDataSet, scenarioID) ;
		}//end ReportFileName()
      static public string GutterOutputFileName(IDomainDataSet domainDataSet, int scenarioID) {
			return OutputFileLibrary.GetFileName(domainDataSet, scenarioID, "gout") ;
		}//end GutterOutputFileName()
      static public string MapIndexFileName(IDomainDataSet domainDataSet, int scenarioID ) {
			return OutputFileLibrary.GetFileName( domainDataSet, scenarioID, "map" ) ;
		}//end MapIndexFileName()
      /// <summary>
      /// Extensions searched for by ResultPathAndFileNamesFor. Each extension is tried for every
      /// ID, so adding one here widens the search.
      /// </summary>
      public string[] ResultFileExtensions() {

         return new string [] { "inp",
                                "map",
                                "swm", 
                                "lout",
                                "sw2",
                                "lid",
                                "txt",
                                "gout" } ;
      }

      /// <summary>
      /// When the main reader is open, SWMM-specific notifications for the time step are built by a
      /// new broker. Otherwise the base notifications are returned.
      /// </summary>
      public override IUserNotification[] GetTimeStepUserNotificationsSummary( int scenarioID, int timeStepIndex ) {
         if (IsActive(scenarioID)) {
            SwmmTimeStepSummaryResultDataBroker summaryBroker = new SwmmTimeStepSummaryResultDataBroker(this);
            return summaryBroker.GetSummaryNotifsForTimeStep(scenarioID, timeStepIndex);
         } else {
            return base.GetTimeStepUserNotificationsSummary(scenarioID, timeStepIndex);
         }
      }

      /// <summary>
      /// Same routing as GetTimeStepUserNotificationsSummary, but for the notifications of one
      /// element.
      /// </summary>
      public override IUserNotification[] GetUserNotifications(int scenarioID, int elementID, int timeStepIndex) {
         if (IsActive(scenarioID)) {
            SwmmTimeStepSummaryResultDataBroker summaryBroker = new SwmmTimeStepSummaryResultDataBroker(this);
            return summaryBroker.GetSubNotifications(elementID, scenarioID, timeStepIndex);
         } else {
            return base.GetUserNotifications(scenarioID, elementID, timeStepIndex);
         }
      }

      /// <summary>
      /// Collects every existing result file that belongs to the database. A null path returns an
      /// empty array.
      /// </summary>
      public override string[] ResultPathAndFileNamesFor(string databasePathAndFileName) {
         if (databasePathAndFileName == null) {
            return new string[0];
         }

         var resultsConnectionIDs = this.ResultConnectionIDs();
         var extensions = this.ResultFileExtensions();

         // Both collections are sized for one match per ID and extension pair. The dictionary
         // stops a file found by several patterns from being listed twice.
         var resultList = new List<string>(resultsConnectionIDs.Count * extensions.Length);
         var resultDictionary = DictionaryLibrary.NewDictionary<string, bool>(resultsConnectionIDs.Count * extensions.Length);

         // The loop condition is the constant true, but the body always ends in return, so the
         // body runs exactly once with the full path of the database.
         for (var name = Path.GetFullPath(databasePathAndFileName); true;) {
            for (var i = 0; i < resultsConnectionIDs.Count; ++i) {
               int id = resultsConnectionIDs[i];
               for (var j = 0; j < extensions.Length; ++j) {
                  // With the wildcard, the ID argument fills the {2} slot, which the pattern does
                  // not use. Example: prefix C:\m\model, data set 5 and extension swm give
                  // C:\m\model_5_*.swm for every ID.
                  var fileNameSearchString = this.GetFileName(name, DomainDataSet.Id, this.GetConnectionType(), id, extensions[j], withWildCard: true);

                  // Directory.GetFiles matches the file-name part of the pattern inside the
                  // directory part. It throws if that directory does not exist.
                  string[] filesWithResultPrefix = Directory.GetFiles(Path.GetDirectoryName(fileNameSearchString), Path.GetFileName(fileNameSearchString));

                  foreach (var fileName in filesWithResultPrefix) {
                     // File.Exists is checked again after the directory listing, so only files
                     // still present are listed.
                     if (!resultDictionary.ContainsKey(fileName) && File.Exists(fileName)) {
                        resultList.Add(fileName);
                        resultDictionary.Add(fileName, true);
                     }
                  }
               }
            }
            // The first ID collection is disposed before the variable is reused for the catchment
            // IDs.
            DisposeLibrary.SafeDispose(ref resultsConnectionIDs);
            var scenarioIds = DomainDataSet.ScenarioManager.ElementIDs();
            resultsConnectionIDs = DomainDataSet.DomainElementManager((int)DomainElementType.CatchmentElementManager).ElementIDs();
            for (var i = 0; i < scenarioIds.Count; ++i) {
               int scenarioId = scenarioIds [i];
               for (var j = 0; j < resultsConnectionIDs.Count; ++j) {
                  int id = resultsConnectionIDs [j];
                  for (var k = 0; k < extensions.Length; ++k) {
                     // The second pass puts each scenario ID in the data set slot. This finds
                     // files named by scenario rather than by data set.
                     var fileNameSearchString = this.GetFileName(name, scenarioId, this.GetConnectionType(), id, extensions [k], withWildCard: true);

                     var filesWithResultPrefix = Directory.GetFiles(Path.GetDirectoryName(fileNameSearchString), Path.GetFileName(fileNameSearchString));
                     foreach (var fileName in filesWithResultPrefix) {
                        if (!resultDictionary.ContainsKey(fileName) && File.Exists(fileName)) {
                           resultList.Add(fileName);
                           resultDictionary.Add(fileName, true);
                        }
                     }
                  }
               }
            }
            // Both collections are disposed before returning. The list keeps the order in which
            // files were found.
            DisposeLibrary.SafeDispose(ref resultsConnectionIDs);
            DisposeLibrary.SafeDispose(ref scenarioIds);
            return resultList.ToArray();
         }
      }
      #region Output Readers
      /// <summary>
      /// Creates a hydrology catchment reader for the scenario on first request and returns the
      /// same instance afterward. GetLIDOutputReader wraps this reader.
      /// </summary>
      public override ICatchmentOutputReader DMWHydrographOutputReader(int scenarioID) {
         if(!DMWHydrographOutputReaders.ContainsKey(scenarioID))
         {
             DMWHydrographOutputReaders.Add(scenarioID, new Syrofen.Calculations.HandH.OutputReader.Hydrology.CatchmentOutputReader(DomainDataSet));
          }
          return DMWHydrographOutputReaders[scenarioID];
      }//end DMWHydrographOutputReader
      /// <summary>
      /// Lazily creates one composite-structure EQT reader per scenario.
      /// </summary>
      public override IEqtOutputReader DMWEQTOutputReader(int scenarioID) {
         if (!DMWEQTOutputReaders.ContainsKey(scenarioID)) {
            DMWEQTOutputReaders.Add(scenarioID, new CompositeStructureEqtOutputReader(DomainDataSet));
         }
         return DMWEQTOutputReaders[scenarioID];
      }//end DMWEQTOutputReader
      /// <summary>
      /// Lazily creates one culvert EQT reader per scenario.
      /// </summary>
      public override IEqtOutputReader CulvertEQTOutputReader(int scenarioID) {
         if (!CulvertEQTOutputReaders.ContainsKey(scenarioID)) {
            CulvertEQTOutputReaders.Add(scenarioID,  new CulvertEqtOutputReader(DomainDataSet));
         }
         return CulvertEQTOutputReaders[scenarioID];
      }//end CulvertEQTOutputReader
      #endregion
      /// <summary>
      /// Reads the connection type from the data source behind the domain data set. The type
      /// decides how GetFileName builds the file prefix.
      /// </summary>
      public ConnectionType GetConnectionType(){
         return (ConnectionType)((IDataSourceConnection)this.DomainDataSet.DomainDataSetManager.DataSource).GetConnectionProperty(ConnectionProperty.ConnectionType);
      }
      /// <summary>
      /// Builds a result file name of the form prefix_id_scenario.extension, or a search pattern
      /// with * in the scenario slot.
      /// </summary>
      private string GetFileName( string databasePathAndFileName, 
                                  int domainDataSetId,
                                  ConnectionType connType,
                                  int scenarioId, 
                                  string extension,
                                  bool withWildCard) {

         // For Jet4pt0 connections, the prefix is passed through
         // GetFileNameWithNoDatabaseExtension. Other connection types use the database path
         // unchanged as the prefix.
         string pathendPrefix = connType == ConnectionType.Jet4pt0 ? 
                                    ConnectionPropertyHelper.GetFileNameWithNoDatabaseExtension(databasePathAndFileName, connType):
                                    databasePathAndFileName;
         string[] stringArgs = new string[]{ 
                                 pathendPrefix, 
                                 domainDataSetId.ToString(CultureInfo.InvariantCulture),  
                                 scenarioId.ToString(CultureInfo.InvariantCulture),  
                                 extension }; 

         // Example without the wildcard: prefix C:\m\model, ID 5, scenario 7 and extension map
         // give C:\m\model_5_7.map.
         return withWildCard ?
            string.Format(@"{0}_{1}_*.{3}", stringArgs) :
            string.Format(@"{0}_{1}_{2}.{3}", stringArgs) ;
      }      

      /// <summary>
      /// Returns false when no statistics exist for the scenario, without creating a map.
      /// </summary>
      public bool HasNodeStatisticsCached( int scenarioId, int elementId, SWMMCachedDataTypes dataType) {
         if ( !NodeStatisticsCache.ContainsKey( scenarioId )) {
          return false ;
         }
         return NodeStatisticsCache[ scenarioId ].HasCachedData(elementId, dataType);
      }
      /// <summary>
      /// Throws KeyNotFoundException when nothing was cached for the scenario, so callers test
      /// HasNodeStatisticsCached first.
      /// </summary>
      public NodeStatisticsMap GetCachedNodeStatistics( int scenarioId) {
         return NodeStatisticsCache[ scenarioId ];
      }
      /// <summary>
      /// Creates the scenario's statistics map on the first write. Close discards it along with the
      /// other cached data.
      /// </summary>
      public void CacheEverFloodedNodeStatistics(int scenarioId, int elementId, bool isFloodedEver) {
         if (!NodeStatisticsCache.ContainsKey(scenarioId)) {
            NodeStatisticsCache[scenarioId] = new NodeStatisticsMap();
         }
         NodeStatisticsCache[scenarioId].SetCachedFloodedData(elementId, isFloodedEver);
      }

		/// <summary>
		/// A Hashtable returns null for a missing key, so the first call for a scenario creates and
		/// stores a closed reader. Later calls return that same instance until Close removes it.
		/// </summary>
		internal SWMMResultReader OutputReader( int scenarioID ){
			if( OutputReaders[scenarioID] == null ){
				OutputReaders[scenarioID] = new SWMMResultReader() ;
			}
			return (SWMMResultReader)OutputReaders[ scenarioID ] ;
		}//end OutputReader()

      /// <summary>
      /// Returns whatever the SW2 file manager holds for the scenario.
      /// </summary>
      internal SW2ResultReader SWOutputReader(int scenarioID) {
         return SW2ResultsReaders[scenarioID];
      }//end SWOutputReader()

      /// <summary>
      /// Returns whatever the gutter file manager holds for the scenario.
      /// </summary>
      internal GutterDetailsOutputReader GutterOutputReader(int scenarioID) {
         return GutterResultsReaderManager[scenarioID];
      }//end GutterOutputReader()

      /// <summary>
      /// The reconciler is produced by the builder supplied in TimeStepReconcilers when the manager
      /// needs one.
      /// </summary>
      internal SwmmTimeStepReconciler HydrologyTimeStepReconciler(int scenarioID) {
         return TimeStepReconcilers[scenarioID];
      }//end HydrologyTimeStepReconciler()

      /// <summary>
      /// A null entry means no maps are loaded for the scenario, so all four maps are loaded from
      /// the map file before the lookup.
      /// </summary>
      internal int LinkIndex( int elementId, int scenarioID ){
         if ( LinkMapReaders[scenarioID] == null ){
				LoadMapFile( scenarioID );
         }
			// Unboxing a missing entry (null) throws, so callers test IsMappedLink first, as
			// GetLandaVioion does.
			return (int)(LinkMapReaders[scenarioID] as IDictionary)[elementId];
      }
      
      /// <summary>
      /// Returns the result-file indices of every key in the link map, negated keys included.
      /// </summary>
      internal IEnumerable<int> LinkIndices( int scenarioID ){
         if ( LinkMapReaders[scenarioID] == null ){
            LoadMapFile( scenarioID );
         }
         return (LinkMapReaders[scenarioID] as IDictionary).Values.Cast<int>();
      }//end LinkIndices()

      /// <summary>
      /// Keeps only positive element IDs whose domain element type matches, so entries under
      /// negated IDs are left out. Returns their link indices in the order the dictionary
      /// enumerates them.
      /// </summary>
      internal IEnumerable<int> LinkIndicesOfElementType(int scenarioID, DomainElementType domType) {
         if (LinkMapReaders[scenarioID] == null) {
            LoadMapFile(scenarioID);
         }
         var linkMaps = LinkMapReaders[scenarioID] as IDictionary;
         List<int> suppIDs = new List<int>(linkMaps.Count);
         int currEleId;
         foreach (DictionaryEntry dValue in linkMaps) {
            currEleId = (int)dValue.Key;
            if (currEleId > 0) {
               if (DomainDataSet.DomainElementTypeID(currEleId) == (int)domType) {
                   suppIDs.Add((int)dValue.Value);
               }
            }
         }
         return suppIDs;
      }//end LinkIndicesOfElementType()

		/// <summary>
		/// Loads the maps on first use, like LinkIndex. An element with no node-map entry fails
		/// when its value is unboxed, so callers check IsMappedNode first.
		/// </summary>
		internal int NodeIndex( int elementId, int scenarioID ){
         if ( NodeMapReaders[scenarioID] == null ){
				LoadMapFile( scenarioID );
         }
			return (int)(NodeMapReaders[scenarioID] as IDictionary)[elementId];
      }

      /// <summary>
      /// Returns the node result indices of every mapped node, loading the maps first if needed.
      /// </summary>
      internal IEnumerable<int> NodeIndices( int scenarioID ) {
         if ( NodeMapReaders[scenarioID] == null ){
            LoadMapFile( scenarioID );
         }
         return (NodeMapReaders[scenarioID] as IDictionary).Values.Cast<int>();
      }//end NodeIndices()

      /// <summary>
      /// Loads the maps if needed, then reports whether the node map has an entry for the element.
      /// </summary>
      internal bool IsMappedNode( int elementId, int scenarioID ){
         if ( NodeMapReaders[scenarioID] == null ){
				LoadMapFile( scenarioID );
         }
			return (NodeMapReaders[scenarioID] as IDictionary).Contains( elementId ) ;
      }//end IsMappedNode()
      /// <summary>
      /// Loads the maps if needed, then reports whether the link map has an entry for the element.
      /// </summary>
      internal bool IsMappedLink( int elementId, int scenarioID ){
         if ( LinkMapReaders[scenarioID] == null ){
				LoadMapFile( scenarioID );
         }
			return (LinkMapReaders[scenarioID] as IDictionary).Contains( elementId );
      }//end IsMappedLink()
      /// <summary>
      /// A link counts as segmented when the link map also has an entry under its negated ID.
      /// </summary>
      internal bool IsSegmentedLink( int elementId, int scenarioID ) {
         return IsMappedLink(-elementId, scenarioID);
      }
      /// <summary>
      /// The start segment index is stored under -elementID and the stop index under +elementID.
      /// Both entries must exist, so call this only for links that IsSegmentedLink accepts.
      /// </summary>
      internal void GetBoundingSegmentIndexesForSegmentedLinks(int elementID, int scenarioID, out int startSegmentIndex, out int stopSegmentIndex) {
         startSegmentIndex = this.LinkIndex(-elementID, scenarioID);
         stopSegmentIndex = this.LinkIndex(elementID, scenarioID);
      }

      /// <summary>
      /// Loads the maps if needed, then reports whether the catchment map has an entry for the
      /// element.
      /// </summary>
      internal bool IsMappedCatchment( int elementId, int scenarioID ){
         if ( CatchmentMapReaders[scenarioID] == null ){
            LoadMapFile( scenarioID );
         }
         return ( CatchmentMapReaders[scenarioID] as IDictionary ).Contains( elementId );
      }
      /// <summary>
      /// The catchment must be mapped, or unboxing the missing entry fails.
      /// </summary>
      internal int CatchmentIndex( int elementId, int scenarioID ){
         if ( CatchmentMapReaders[scenarioID] == null ){
            LoadMapFile( scenarioID );
         }
         return (int)(CatchmentMapReaders[scenarioID] as IDictionary)[elementId];
      }
      /// <summary>
      /// Returns the IDs recorded against the element by UpdateGutterData. The gutter data is
      /// loaded from the map file when it is absent or null. An unknown element gets a new empty
      /// list rather than null.
      /// </summary>
      internal List<int> GuttersThatEmptyInFullCaptureInlets( int elementID, int scenarioID) {
         if ( !ScenarioIDToGutterDataMaps.ContainsKey( scenarioID) || ScenarioIDToGutterDataMaps[ scenarioID ]  == null ) {
	         LoadMapFile( scenarioID );
         }
         var gutterIDs = ScenarioIDToGutterDataMaps[ scenarioID ];
         if (gutterIDs.ContainsKey( elementID )) {
            return gutterIDs[ elementID ];
         }
         return new List<int>(0);
      }
      /// <summary>
      /// Answers from the element-code map, which is loaded on first use.
      /// </summary>
      internal bool HasElementCode(int elementId, int scenarioID) {
         return GetElementCodeDictionary(scenarioID).Contains(elementId);
      }
      /// <summary>
      /// Unboxes the stored code, so the element must pass HasElementCode first.
      /// </summary>
      internal int ElementCode(int elementId, int scenarioID) {
         return (int)GetElementCodeDictionary(scenarioID)[elementId];
      }

      /// <summary>
      /// Each call builds a new encoder over the element-code dictionary the connection currently
      /// holds for the scenario.
      /// </summary>
      internal SwmmMetaDataEncoder GetMetaDataEncoder(int scenarioID){
         return new SwmmMetaDataEncoder(GetElementCodeDictionary(scenarioID));
      }
      /// <summary>
      /// Loads the maps when the scenario has no element-code entry, then returns that dictionary.
      /// </summary>
      private IDictionary GetElementCodeDictionary(int scenarioID) {
         if (ElementCodeMapReaders[scenarioID] == null) {
            LoadMapFile(scenarioID);
         }
         return ElementCodeMapReaders[scenarioID] as IDictionary;
      }

      /// <summary>
      /// Created on first access. Close purges the scenario's entries from it.
      /// </summary>
      internal ResultAttributeCacheManager CacheManager {
         get {
            if (_ResultCacheManager == null) {
               _ResultCacheManager = new ResultAttributeCacheManager();
            }
            return _ResultCacheManager;
         }
      }
      /// <summary>
      /// Builds one composite per scenario from a reader for the LID file and the scenario's
      /// hydrograph reader. The composite is created even when the LID file does not exist, but
      /// Open opens it only when the file is present.
      /// </summary>
      public override Syrofen.Calculations.StormSewer.ILIDOutputReader GetLIDOutputReader(int scenarioID) {
         if (!LIDOutputReaders.ContainsKey(scenarioID)) {
            LIDOutputReaders.Add(scenarioID,  new CompositeLIDOutputReader(
                                               new LIDResultsFileReader(OutputFileLibrary.GetLIDFilename(DomainDataSet, scenarioID), 
                                                                        DomainDataSet), 
                                                DMWHydrographOutputReader(scenarioID)));
         }
         return LIDOutputReaders[scenarioID];
      }

      /// <summary>
      /// Lazily created map from scenario key to LID reader. Keys may be negated scenario IDs,
      /// which is why Close and Deactivate handle both signs.
      /// </summary>
      private IDictionary<int, ILIDOutputReader> LIDOutputReaders {
         get {
            if (m_outputReader == null) {
               m_outputReader = new Dictionary<int, ILIDOutputReader>();
            }
            return m_outputReader;
         }
      }
      #region ResultRecordDataBrokers
      /// <summary>
      /// Maps a result record type name to the broker that serves it. Some brokers also receive the
      /// shared BoundedResultHelper. Names not listed here fall through to the base class.
      /// </summary>
      protected override IResultRecordDataBroker NewResultRecordDataBroker(string resultRecordTypeName) {
         switch (resultRecordTypeName) {
            case "BasicHydraulicGradeResults":
               return new SWMMBasicHydraulicGradeResultsRecordDataBroker(this);
            case "BoundingHydraulicGradeResults":
               return new SWMMBoundingHydraulicGradeResultsRecordDataBroker(this, BoundedResultHelper);
            case "BoundingDepthResults":
               return new SWMMBoundingDepthResultsRecordDataBroker(this);
            case "EqtwResults":
               return new EqtwRecordDataBroker(this);
            case "StorageNodeResults":
               return new StorageNodeRecordDataBroker(this);
            case "CatchbasinNodeResults":
               return new CatchBasinRecordDataBroker(this);
            case "StandardLinkDepthResults":
               return new StandardLinkDepthRecordDataBroker(this);
            case "SectionalLinkResults":
               return new SectionalLinkRecordDataBroker(this, BoundedResultHelper);
            case "StandardConduitResults":
               return new StandardConduitRecordDataBroker(this);
            case "InflowNodeResults":
               return new StandardInflowNodeRecordDataBroker(this);
            case "SurfaceInflowNodeResult":
               return new SurfaceInflowNodeRecordDataBroker(this);
            case "StandardCatchmentResults":
               return new SwmmStandardCatchmentRecordDataBroker(this);
            case "LostFlowResults":
               return new LostFlowRecordDataBroker(this);
            case "PumpResults":
               return new PumpRecordDataBroker(this);
            case "WaterQualityResults":
               return new WaterQualityDataBroker(this);
            case "PressureJunctionResults":
               return new StandardPressureNodeResultsDataBroker(this);
            case "BaseLinkResults":
               return new BaseLinkResultDataBroker(this);
            case "StandardStatistics":
               return new StandardSwmmStatisticsResultsRecordDataBroker(this);
            case "SwmmCatchmentResults":
               return new SwmmCatchmentResultsRecordDataBroker(this);
            case "StandardCatchbasinStatistics":
               return new StandardCatchBasinStatisticsResultRecordDataBroker(this);
            case "OverflowStatistics":
               return new OverflowStatisticsRecordDataBroker(this);
            case "BasicOverflowingResults":
               return new BasicOverflowingResultsRecordDataBroker(this, BoundedResultHelper);
            case "GVFTractiveStressResults":
               return new TractiveStressResultsRecordDataBroker(this);
            case "BasicSurchargedResults":
               return new BasicSurchargeResultsRecordDataBroker(this);
            case "BasicH2SNodeResults":
               return new BasicH2SNodeResultsRecordDataBroker(this, BoundedResultHelper);
            case "BasicH2SLinkResults":
               return new BasicH2SLinkResultsRecordDataBroker(this, BoundedResultHelper);
            case "PondInfiltrationResults":
               return new BasicPondLossResultsRecordDataBroker(this, BoundedResultHelper);
            case "HmiScenarioResultRecord":
               return new ScenarioResultRecordDataBroker(this);
            case "FroudeNumberResults":
               return new SWMMFroudeNumberRecordDataBroker(this);
            case "GutterFlowResults":
               return new SWMMBasicFlowResultsRecordDataBroker(this, "GutterFlowResults");
            case "GutterSectionalLinkResults":
               return new GutterSectionResultsDataBroker(this);
            case "BasicFlowResults":
               return new SWMMBasicFlowResultsRecordDataBroker(this, "BasicFlowResults");
            case "FlowInResults":
               return new SWMMFlowInResultsRecordDataBroker(this);
            case "FlowOutResults":
               return new SWMMFlowOutResultsRecordDataBroker(this);
            case "FlowSummaryResults":
               return new SWMMFlowSummaryResultsRecordDataBroker(this);
            case "BasicVelocityResults":
               return new SWMMBasicVelocityResultsRecordDataBroker(this);
            case "BoundingVelocityResults":
               return new SWMMBoundingVelocityResultsRecordDataBroker(this, BoundedResultHelper);
            case "LIDResults":
               return new LIDResultsRecordDataBroker(this);
            case "BasicDepthResults":
               return new BasicDepthResultsRecordDataBroker(this) ;
            case "CatchBasinGutterResults":
               return new CatchBasinGutterResultsRecordDataBroker(this);
            case "BoundingTopWidthResults":
               return new SwmmBoundingSpreadResults(this);
            case "NodeInflowResults":
               return new LocalInflowNodeResults(this);
            case "VelocityStatistics":
               return new VelocityStatisticsResultRecordDataBroker(this);
            case "FlowStatisticsResults":
               return new FlowStatisticsResultsRecordDataBroker(this);
            case "BasicVolumeResults":
               return new BasicVolumeResultsDataBroker(this);
            case "BasicHeadlossResults":
               return new SwmmBasicHeadlossResultsRecordDataBroker(this);
            case "LinkStorageResults":
               return new LinkStorageResults(this);
            case "LateralInflowResults":
               return new SWMMLateralInflowResultsRecordDataBroker(this);
            case "BoundingEnergyGradeLineResults":
               return new SWMMBoundingEnergyGradeLineResultsDataBroker(this);
            case "AverageDepthResults":
               return new AverageDepthResultsDataBroker(this);
            case "LocalInflowResults":
               return new LocalInflowResultsDataBroker(this);
            case "DepthStatisticResults":
               return new DepthStatisticsResultsDataBroker(this);
            case "StandardNodeStatistics":
               return new CalculatedTotalInflowStatisticsResultsDataBroker(this); 
            case "DepthRatioResults":
            // These four record types share one generic link statistics broker, which is told
            // which record type was asked for.
            case "RatioResults":
            case "CulvertFlowClassificationResults":
            case "FlowClassificationResults":
               return new SwmmLinkStatisticsGenericResultsDataBroker(this, resultRecordTypeName); 
            case "Hec22ThirdEditionLinkResults":
               return new SWMMHEC22ThirdEditionLinkResultsRecordDataBroker(this, BoundedResultHelper); 
            case "Hec22ThirdEditionNodeResults":
               return new SWMMHEC22ThirdEditionNodeResultsRecordDataBroker(this);
            case "CatStatResults":
               return new SwmmCatchmentStatisticRecordDataBroker(this);
            case "PumpStatResults":
               return new PumpStatResultsDataBroker(this);
            case "StorageUnitStats":
               return new StorageUnitStatsResultsDataBroker(this);
            case "StandardStorageNodeStatistics":
               return new StandardStorageStatisticsRecordDataBroker(this);
            //In this custom function, the "GVFConduitResults" is used to return the
            //bend angle values
            case "GVFConduitResults":
               return new SwmmBendAngleResultsDataBroker( this, resultRecordTypeName);
            case "IdahoPumpResults":
               return new IdahoPumpResultsRecordDataBroker(this);
         }//end switch
         return base.NewResultRecordDataBroker(resultRecordTypeName);
         
      }
      #endregion

      /// <summary>
      /// Adds nothing to the base disposal. The readers held in the dictionaries are released
      /// through Close, not through this override.
      /// </summary>
      protected override void Dispose( bool disposing ) {
         base.Dispose(disposing);
      }

      /// <summary>
      /// Reads node, link, catchment and element-code maps from the map file in one pass, stores
      /// each under the scenario, and rebuilds the gutter lookup. Any single map lookup therefore
      /// refreshes all of them.
      /// </summary>
      private void LoadMapFile( int scenarioId ){
         IDictionary NodeMaps, LinkMaps, CatchmentMaps, ElementCodes ;
         SWMMLibrary.LoadMapFile(SWMMResultDataConnection.MapIndexFileName(DomainDataSet, scenarioId), out NodeMaps, out LinkMaps, out CatchmentMaps, out ElementCodes) ;
         UpdateMapsDictionary(this.NodeMapReaders, scenarioId, NodeMaps);
         UpdateMapsDictionary(this.LinkMapReaders, scenarioId, LinkMaps);
         UpdateMapsDictionary(this.CatchmentMapReaders, scenarioId, CatchmentMaps);
         UpdateMapsDictionary(this.ElementCodeMapReaders, scenarioId, ElementCodes);
         UpdateGutterData(ElementCodes, scenarioId);
      }//end LoadMapFile()

      /// <summary>
      /// For each element code with a negative key, records the negated key under the value.
      /// Example: the entry -42 → 17 records 42 under 17, which
      /// GuttersThatEmptyInFullCaptureInlets(17, …) then returns.
      /// </summary>
      private void UpdateGutterData(IDictionary elementCodes, int scenarioID) {
         ListDictionary<int, int> gutterPruneLookup = new ListDictionary<int, int>();
         IDictionaryEnumerator enumerator = elementCodes.GetEnumerator();
         while (enumerator.MoveNext()) {
            if ((int)enumerator.Key < 0) {
               gutterPruneLookup.Add((int)enumerator.Value, -(int)enumerator.Key);
            }

         }

         // Replaces any earlier lookup for the scenario, so a reloaded map file does not mix in
         // stale gutter data.
         if (this.ScenarioIDToGutterDataMaps.ContainsKey(scenarioID)) {
            _ScenarioToGutterDataMaps[scenarioID] = gutterPruneLookup;
         } else {
            _ScenarioToGutterDataMaps.Add(scenarioID, gutterPruneLookup);
         }
      }

      /// <summary>
      /// Inserts the map or overwrites the existing one, so reloading a scenario replaces its maps.
      /// </summary>
      private void UpdateMapsDictionary(IDictionary mapDict, int scenario, IDictionary map) {
         if (mapDict.Contains(scenario)) {
            mapDict[scenario] = map;
         } else {
            mapDict.Add(scenario, map);
         }
      }

      /// <summary>
      /// One helper is shared by every broker that needs bounded results. It is created on the
      /// first broker request.
      /// </summary>
      private BoundedResultsHelper BoundedResultHelper {
         get {
            if (_BoundedResultHelper == null) {
               _BoundedResultHelper = new BoundedResultsHelper(this);
            }
            return _BoundedResultHelper;
         }
      }

      /// <summary>
      /// Lazily created Hashtable. Its null-on-missing-key indexer is what lets OutputReader create
      /// readers on demand.
      /// </summary>
      private IDictionary OutputReaders {
         get {
            if ( outputReaders == null ){
               outputReaders = new Hashtable();
            }
            return outputReaders ;
         }
      }//end OutputReaders()

		/// <summary>
		/// Scenario ID to link map. A missing entry reads as null, which triggers LoadMapFile.
		/// </summary>
		private IDictionary LinkMapReaders {
			get {
				if ( linkMapReaders == null ){
					linkMapReaders = new Hashtable();
            }
				return linkMapReaders ;
			}
		}//end LinkMapReaders()

		/// <summary>
		/// Scenario ID to node map, filled by LoadMapFile.
		/// </summary>
		private IDictionary NodeMapReaders {
			get {
				if ( nodeMapReaders == null ){
					nodeMapReaders = new Hashtable();
            }
				return nodeMapReaders ;
			}
		}//end NodeMapReaders()

		/// <summary>
		/// Scenario ID to catchment map, filled by LoadMapFile.
		/// </summary>
		private IDictionary CatchmentMapReaders {
			get {
				if ( catchmentMapReaders == null ){
					catchmentMapReaders = new Hashtable();
            }
				return catchmentMapReaders ;
			}
      }//end CatchmentMapReaders()

      /// <summary>
      /// Scenario ID to element-code map. Its negative keys feed the gutter lookup.
      /// </summary>
      private IDictionary ElementCodeMapReaders {
         get {
            if (elementCodeMapReaders == null) {
               elementCodeMapReaders = new Hashtable();
            }
            return elementCodeMapReaders;
         }
      }//end ElementCodeMapReaders()

      private IDictionary linkMapReaders ;
      private IDictionary nodeMapReaders ;
      private IDictionary catchmentMapReaders ;
      private IDictionary elementCodeMapReaders ;

      /// <summary>
      /// Scenario ID to the gutter lookup built by UpdateGutterData. UpdateGutterData writes to the
      /// backing field, so this property must have been read at least once before that write, as
      /// the ContainsKey call in UpdateGutterData ensures.
      /// </summary>
      private IDictionary<int, ListDictionary<int, int>> ScenarioIDToGutterDataMaps {
         get {
            if (_ScenarioToGutterDataMaps == null) {
               _ScenarioToGutterDataMaps = new Dictionary<int, ListDictionary<int, int>>();
            }
            return _ScenarioToGutterDataMaps;
         }
      }
      private IDictionary<int, ListDictionary<int, int>> _ScenarioToGutterDataMaps;



      /// <summary>
      /// Per-scenario flooded-node statistics. Entries are created by
      /// CacheEverFloodedNodeStatistics and removed by Close.
      /// </summary>
      private IDictionary<int, NodeStatisticsMap> NodeStatisticsCache {
         get {
            if ( nodeStatisticsCache == null) {
               nodeStatisticsCache = new Dictionary<int, NodeStatisticsMap >() ;
            }
            return nodeStatisticsCache; 
         }
      }
      private IDictionary<int, NodeStatisticsMap> nodeStatisticsCache;

      private IDictionary<int, ILIDOutputReader> m_outputReader;

      /// <summary>
      /// The manager opens a scenario's SW2 file only when SW2ResultReader.IsValid accepts it. An
      /// invalid file leaves the reader unopened without raising an error.
      /// </summary>
      private StormSewerOutputFileManager<SW2ResultReader> SW2ResultsReaders {
         get {
            if (_SW2OutputReaders == null) {
               _SW2OutputReaders = new StormSewerOutputFileManager<SW2ResultReader>(
                  fileCloser: reader => reader.Close(),
                  scenarioToLabelFunction: scenID => ResultFileName2(this.DomainDataSet, scenID),
                  openAction: (reader, fileName) => { 
                     if (SW2ResultReader.IsValid(fileName)) {
                        reader.Open(fileName);
                     }
                  }
                  );
            }
            return _SW2OutputReaders;
         }
      }
      private StormSewerOutputFileManager<SW2ResultReader> _SW2OutputReaders;

      /// <summary>
      /// The builder is created once and captured by the lambda, so every reconciler for every
      /// scenario comes from the same builder.
      /// </summary>
      private StormSewerOutputCachedDataManager<SwmmTimeStepReconciler> TimeStepReconcilers {
         get {
            if (_TimeReconcilers == null) {
               SwmmTimeStepReconcilerBuilder timeStepBuilder = new SwmmTimeStepReconcilerBuilder(DomainDataSet);
               _TimeReconcilers = new StormSewerOutputCachedDataManager<SwmmTimeStepReconciler>(
                  scenID => timeStepBuilder.Create(scenID));
            }
            return _TimeReconcilers;
         }
      }
      private StormSewerOutputCachedDataManager<SwmmTimeStepReconciler> _TimeReconcilers;
      /// <summary>
      /// Unlike the SW2 manager, this manager opens the gutter file without any validity check.
      /// </summary>
      private StormSewerOutputFileManager<GutterDetailsOutputReader> GutterResultsReaderManager {
         get {
            if (_GutterResultsReaderManager == null) {
               _GutterResultsReaderManager = new StormSewerOutputFileManager<GutterDetailsOutputReader>(
                  fileCloser: reader => reader.Close(),
                  scenarioToLabelFunction: scenID => GutterOutputFileName(this.DomainDataSet, scenID),
                  openAction: (reader, fileName) => reader.Open(fileName)
                  );
            }
            return _GutterResultsReaderManager;
         }
      }
      private StormSewerOutputFileManager<GutterDetailsOutputReader> _GutterResultsReaderManager;
      private ResultAttributeCacheManager _ResultCacheManager;
      private BoundedResultsHelper _BoundedResultHelper;
	}//end class SWMMResultDataConnection
}//end namespace Syrofen
