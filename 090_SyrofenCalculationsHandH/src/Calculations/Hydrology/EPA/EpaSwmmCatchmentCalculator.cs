/*
 * Runs catchment runoff through the SWMM engine and turns the engine's binary results into a
 * DataSet of hydrograph and rainfall tables. Calculate hands off to BatchCalculateImpl, which
 * names the scenario's intermediate files, builds and writes an input file, passes it to the
 * dynamic engine, and then reads results back through one of two retrieval paths chosen by the
 * lidOnly flag. Both retrieval paths store an open result reader in a shared field, and
 * CloseReader closes and clears it, so callers must close it in finally blocks after retrieval.
 * Before their inflow is read, the outflow nodes of LID underdrains are redirected to the
 * structure that actually receives the flow.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.StormSewer;
using Syrofen.Calculations.HandH.Loading;
using Syrofen.Calculations.HandH.Support;
using Syrofen.Support.Support;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Domain.Rainfall;
using Syrofen.Calculations.Support;
using Syrofen.CivilStorm.Calculations.SWMM5.Domain;
using Syrofen.Support.Library;
using Syrofen.Support.NumericalMethods;
using Syrofen.Support.Units;
using Syrofen.Support.User;
using Syrofen.Calculations.StormSewer.Library;
using Syrofen.SwmmRunoffCalculator;
using Syrofen.Calculations.StormSewer.Domain;
using Syrofen.SwmmInputBuilder;
using Point = Syrofen.Support.NumericalMethods.Point;
using Unit = Syrofen.Support.Units.Unit;
using Syrofen.Domain.StormSewer.Domain;
using Syrofen.Calculations.HandH.Calculations.Hydrology.EPA;
using System.Data;
using Syrofen.Calculations.SWMM5;
using Syrofen.Calculations.SWMMResultReader;

namespace Syrofen.Calculations.HandH.Calculations.Hydrology.EPA
{
    // The storm-sewer enumerations (139), not 137's root-namespace copies of the same names.
    using LossMethodTypeEnum = Syrofen.Domain.StormSewer.LossMethodTypeEnum;
    using StormEventDepthTypeEnum = Syrofen.Domain.StormSewer.StormEventDepthTypeEnum;
    // 111's reader class; inside Syrofen.Calculations the bare name is its namespace.
    using SWMMResultReader = Syrofen.Calculations.SWMMResultReader.SWMMResultReader;
  /// <summary>
  /// Holds the data set, data reader and feedback sink for one calculation, plus the result reader
  /// that is open only while hydrographs are being retrieved.
  /// </summary>
  public class EpaSwmmCatchmentCalculator
  {
    /// <summary>
    /// Only stores its collaborators. Feedback may be null; every progress call made by this class
    /// checks for null first, and where feedback is handed on, it can be passed as null.
    /// </summary>
    public EpaSwmmCatchmentCalculator(IDomainDataSet domainDataSet, IStormSewerHHDomainDataReader dataReader, IEngineFeedback engineFeedback)
    {
      m_domainDataSet = domainDataSet;
      m_dataReader = dataReader;
      this.EngineFeedback = engineFeedback;
    }

    /// <summary>
    /// The finally block clears the shared reader even when BatchCalculateImpl throws. CloseReader
    /// does nothing on a reader that is already cleared, so closing it again here after the
    /// implementation's own close causes no harm.
    /// </summary>
    public DataSet Calculate(HmIDCollection ids, LossMethodTypeEnum lossMethod, IDictionary<int, int> HYGNumMap, IDictionary<int, int> LIDHYGnumMap, IList<IRainfallCurve> rainfall, bool lidOnly, GetHydrographDelegate hydrographDelegate)
    {
      try
      {
        return BatchCalculateImpl(ids, lossMethod, HYGNumMap, LIDHYGnumMap, rainfall, lidOnly, hydrographDelegate);
      }
      finally
      {
        CloseReader();
      }
    }

    private DataSet BatchCalculateImpl(HmIDCollection ids, LossMethodTypeEnum lossMethod, IDictionary<int, int> HYGNumMap, IDictionary<int, int> LIDHYGnumMap, IList<IRainfallCurve> rainfall, bool lidOnly, GetHydrographDelegate hydrographDelegate)
    {
      // This empty DataSet is returned as it is when no input file is built. Otherwise the LID
      // result reader may replace it with its own DataSet.
      DataSet swmmDataSet = new DataSet("SWMMResults");
      // Only the non-LID retrieval path fills this list. Its capacity is the number of catchments.
      IList<ITimeSeries> hydrographs = new List<ITimeSeries>(ids.Count);

      // The cast throws if the engine registered under this name does not implement
      // ICSDNumericalEngine.
      ICSDNumericalEngine stormEngine = (ICSDNumericalEngine)DomainDataSet.NumericalEngine("CivilStormDynamicEngine");
      string filename = string.Empty;
      string mapname = string.Empty;
      string resultname = string.Empty;
      string reportname = string.Empty;

      //Calc only one, or no LIDs 
      if (ids.Count > 1 || !lidOnly)
      {
        // Each name gets the loss method as an extra extension, for example a base name followed
        // by ".Horton", so runs with different loss methods write to separate files.
        filename = OutputFileLibrary.InputFileName(DomainDataSet, DomainDataSet.ScenarioManager.ActiveScenarioID) + "." + lossMethod.ToString();
        mapname = OutputFileLibrary.MapIndexFileName(DomainDataSet, DomainDataSet.ScenarioManager.ActiveScenarioID) + "." + lossMethod.ToString();
        resultname = OutputFileLibrary.SwmmResultFileName(DomainDataSet, DomainDataSet.ScenarioManager.ActiveScenarioID) + "." + lossMethod.ToString();
        reportname = OutputFileLibrary.ReportFileName(DomainDataSet, DomainDataSet.ScenarioManager.ActiveScenarioID) + "." + lossMethod.ToString();
      }
      else//Calc only LIDs
      {
        // A LID-only run for a single catchment puts the catchment ID before the loss method, for
        // example ".42.Horton". This branch is reached only when there is at most one ID, and it
        // reads ids[0], so it needs at least one ID.
        filename = OutputFileLibrary.InputFileName(DomainDataSet, DomainDataSet.ScenarioManager.ActiveScenarioID) + "." + ids[0].ToString() + "." + lossMethod.ToString();
        mapname = OutputFileLibrary.MapIndexFileName(DomainDataSet, DomainDataSet.ScenarioManager.ActiveScenarioID) + "." + ids[0].ToString() + "." + lossMethod.ToString();
        resultname = OutputFileLibrary.SwmmResultFileName(DomainDataSet, DomainDataSet.ScenarioManager.ActiveScenarioID) + "." + ids[0].ToString() + "." + lossMethod.ToString();
        reportname = OutputFileLibrary.ReportFileName(DomainDataSet, DomainDataSet.ScenarioManager.ActiveScenarioID) + "." + ids[0].ToString() + "." + lossMethod.ToString();
      }

      // Leftovers from an earlier run with the same names are removed before the new input file is
      // written. This also sweeps LID intermediate files out of the same directory.
      DeleteIntermediateFiles(new string[] {filename, mapname, resultname, reportname});

      // Passed as the starting cancel state of progress arguments and into the retrieval methods,
      // which return its final value.
      bool cancel = false;
      // Null means the builder produced no input content, and the early return below then leaves
      // the result empty.
      var inputFile = CreateSwmmInputFile(ids, lossMethod, filename, hydrographDelegate, lidOnly, HYGNumMap);

      if(inputFile == null)
        return swmmDataSet;

      // Progress events slow the run down, so they are raised only when more than one catchment is
      // calculated.
      if(this.EngineFeedback != null && ids.Count > 1)
      {
        EngineFeedback.OnCalculationProgress(new CalculationStepProgressEventArgs(75, TextManager.Current["EpaSwmmCatchmentCalculator_BuildingINPFile"], cancel));
      }

      string[] filenames = null;
      try
      {
        // The returned names are used by position later on: index 0 is the binary result file and
        // index 1 is the map file that links element IDs to result indices.
        filenames = stormEngine.CalculateEPARunoff(inputFile, DomainDataSet.ScenarioManager.ActiveScenarioID,
          filename, reportname, mapname, resultname, this.EngineFeedback, ids.Count > 1);

        ILIDOutputManager lidOutputManager = null;
        // The builder may also implement ILIDOutputManager. In that case the LID output files it
        // registered are read into the result.
        if (inputFile is ILIDOutputManager)
        {
          lidOutputManager = (ILIDOutputManager)inputFile;
          // The data reader receives the LID output paths only when at least one LID wrote an
          // output file.
          if (lidOutputManager.LIDsWithOutputFiles.Count > 0)
          {
            if (this.EngineFeedback != null && ids.Count > 1)
            {
              EngineFeedback.OnCalculationProgress(new CalculationStepProgressEventArgs(90, TextManager.Current["EpaSwmmCatchmentCalculator_ProcessingLIDs"], cancel));
            }

            //Supply DataReader with LID Output File Paths
            DataReader.SetLIDOutputManager(lidOutputManager);
          }

          //Read the LID output files, and translate them to the DataSet.
          var lidResultReaderWriter = new LIDResultReaderWriter(this.DomainDataSet);
          // The DataSet from the LID reader replaces the empty one, so the hydrograph tables added
          // below end up in the same DataSet as the LID results.
          swmmDataSet = lidResultReaderWriter.ProcessLIDOutputFIles(lidOutputManager.LIDsWithOutputFiles, ids.Count > 1 ? EngineFeedback : null);
        }

        if(!lidOnly)
        {
          // The full path reads each catchment's node inflow, its rainfall curve and the
          // underdrain inflows of its LIDs.
          cancel = RetrieveSWMMCatchmentHydrographs(ids, HYGNumMap, LIDHYGnumMap, rainfall, swmmDataSet, hydrographs, cancel, filenames);
        }
        else
        {
          // The LID-only path reads subcatchment runoff and the underdrain inflows for the first
          // catchment's LIDs.
          cancel = RetrieveTreatedCatchmentHydrographs(ids, HYGNumMap, LIDHYGnumMap, rainfall, swmmDataSet, hydrographs, cancel, filenames, lidOutputManager);
        }
      }
      catch (EngineFatalErrorException)
      {
        // Fatal engine errors go to the caller unchanged, and the finally block still runs
        // cleanup.
        throw;
      }
      finally
      {
        // The reader is closed before the engine's files are deleted, so the result file is no
        // longer held open during deletion.
        CloseReader();

        if(filenames != null)
        {
          // If a marker file exists in this folder under the user's temp directory, the engine's
          // files are kept for inspection instead of being deleted.
          string tempDir = Path.Combine(Path.GetTempPath(), @"Bentley\HandH");
          string keepIntermediateFileName = Path.Combine(tempDir, "KeepIntermediateINPFiles.txt");
          if (!File.Exists(keepIntermediateFileName))
          {
            DeleteIntermediateFiles(filenames);
          }
        }
      }

      return swmmDataSet;
    }

    /// <summary>
    /// Every delete failure is ignored, so cleanup never aborts a calculation. The first entry must
    /// be a full path, because its directory is the one searched for LID intermediate files.
    /// </summary>
    private static void DeleteIntermediateFiles(string[] filenames)
    {
      for (int i = 0; i < filenames.Length; i++)
      {
        if(File.Exists(filenames[i]))
        {
          try
          {
            File.Delete(filenames[i]);
          }
          catch
          {
          }
        }
      }

      //Delete all intermediate LID output files as well.
      var dir = Path.GetDirectoryName(filenames[0]);
      // Lists every file in that directory whose name ends in 2, not just files from this run.
      var intermediatesFiles = Directory.GetFiles(dir, "*.*2");
      for (int i = 0; i < intermediatesFiles.Length; i++)
      {
        var ext = Path.GetExtension(intermediatesFiles[i]);
        // Only extensions longer than four characters, dot included, are removed. For example,
        // ".abcd2" (six characters) is deleted, while ".x2" (three characters) is kept.
        if (ext.Length > 4 && File.Exists(intermediatesFiles[i]))
        {
          try
          {
            File.Delete(intermediatesFiles[i]);
          }
          catch { }
        }
      }
    }

    /// <summary>
    /// Reads subcatchment runoff for each ID in the result file, then adds the underdrain inflow
    /// hydrographs of the LIDs attached to the first catchment. It returns the cancel flag, which
    /// is reset to false for each catchment.
    /// </summary>
    private bool RetrieveTreatedCatchmentHydrographs(HmIDCollection ids, IDictionary<int, int> HYGNumMap, IDictionary<int, int> LIDHYGnumMap,
      IList<IRainfallCurve> rainfall, DataSet dataSet, IList<ITimeSeries> hydrographs, bool cancel, string[] filenames, ILIDOutputManager lidOutputManager)
    {
      //Read the map file
      IDictionary mapSubcatchmentID; //input
      IDictionary mapCatchmentMapIndex; //output
      IDictionary mapNodeID;
      IDictionary mapNodeMapIndex;

      // The map file fills four lookup tables from element IDs to result indices. Index 1 of the
      // engine's file list is the map file.
      SWMMLibrary.LoadMapFile(filenames[1], out mapSubcatchmentID, out mapCatchmentMapIndex, out mapNodeID, out mapNodeMapIndex);

      IField labelField;
      IDictionary lblValues;
      double[] simulationTimes;

      // A missing result file means the engine failed, so this raises a fatal error with a generic
      // notification for the active scenario.
      if (!File.Exists(filenames[0]))
      {
        IUserNotification notification = new CalculationUserNotification(CalculationStep.ExecutingCalculation,
          NotificationLevel.Error, "GenericSwmmCalculationFailed", "GenericEngineSource", DomainDataSet.ScenarioManager.ActiveScenarioID, string.Empty, DomainDataSet.ScenarioManager.ActiveScenarioID);
        throw new EngineFatalErrorException(new IUserNotification[] { notification });
      }

      // Stored in the shared field so that ReadHydrograph and ReadNodeInflow can reach it. The
      // caller's finally block closes it through CloseReader.
      SWMMReader = new SWMMResultReader();
      SWMMReader.Open(filenames[0]);

      labelField = DomainDataSet.FieldManager.ModelingElementField("Label", ModelingElementType.DomainElement, (int)DomainElementType.CatchmentElementManager);
      lblValues = labelField.GetValues(ids);

      // When the engine reports no time steps, nothing is read and the incoming cancel value is
      // returned.
      simulationTimes = SWMMReader.DynamicResults.TimeStepsInSeconds();
      if (simulationTimes.Length != 0)
      {
        double startTimeInSeconds = simulationTimes[0];
        double incrementInSeconds = SWMMReader.DynamicResults.TimeStepInSeconds;
        double endTime = simulationTimes[simulationTimes.Length - 1];

        if (EngineFeedback != null)
          EngineFeedback.OnCalculationStepStarted();

        // For performance.
        HmCodeTimer uiTimer = new HmCodeTimer();
        // Started here and disposed in the finally block below.
        uiTimer.Start();

        try
        {
          for (int i = 0; i < ids.Count; i++)
          {
            // Note:  This HYGNumMap must have an entry for every ID in the ids collection.  Otherwise, you will crash here.
            int mapIndex = (int)mapNodeID[ids[i]];
            cancel = false; //Reset cancel and use it only here.

            // args.Cancel starts as false. A feedback handler can set it during
            // OnCalculationProgress, and the flag is checked after the hydrograph is read.
            CalculationStepProgressEventArgs args = new CalculationStepProgressEventArgs(MathLibrary.ComputePercentage(i, ids.Count), TextManager.Current["ReadingSWMMHydrograph"], cancel);

            if (EngineFeedback != null && ids.Count > 1)
            {
              //Firing EngineFeedback while the Calculation is running is a huge performance drag.  Only do it if we're calcing
              //a ton of files.
              EngineFeedback.OnCalculationProgress(args);
            }

            // With catchmentOnly set, the series is subcatchment runoff with times left in seconds
            // and no padding points. A missing HYGNumMap entry throws KeyNotFoundException.
            ITimeSeries aSeries = ReadHydrograph(ids[i], HYGNumMap[ids[i]], mapIndex, filenames[0], true);
            dataSet.Tables.Add(HydrographToDataTable(aSeries, ids[i], HYGNumMap[ids[i]]));

            // The current catchment's table is already in the DataSet when the cancel exception is
            // thrown.
            if(args.Cancel == true)
              throw new EngineCancelException(TextManager.Current["UserCancelled"]);
          }

          //Attach LID Catchment Outflow Node Inflow Hydrographs.
          IStormSewerDataLoaderCache cache = DataReader.DataLoaderCache as IStormSewerDataLoaderCache;
          // Reads each LID's parent catchment through a reference field, so the values come back
          // as element IDs.
          IField underdrainOutFlowElementField = new ReferenceField(DomainDataSet.FieldManager.DomainElementField("LID_ParentCatchment", "LID") as IEditField);
          // Without the storm-sewer cache or a LID output manager, the underdrain hydrographs are
          // skipped.
          if(cache != null && lidOutputManager != null)
          {
            // A LID-only run covers one catchment, so only the LIDs of the first ID are looked up.
            var lidids = GetAttachedLIDs(ids[0]);

            // Maps each LID ID to its parent catchment ID. The cast to int below throws if a LID
            // has no entry.
            IHmIDToObjectDictionary outflowNodes = underdrainOutFlowElementField.GetValues(lidids) as IHmIDToObjectDictionary;

            for (int i = 0; i < lidids.Count; i++)
            {
              var lidid = lidids[i];
              // Compared with the underdrain outflow below: an underdrain that drains back into
              // its own catchment, or has no outflow (0), gets no separate hydrograph.
              var catchmentID = (int)outflowNodes[lidid];

              //Get LIDID from Data Reader cache
              var underdrainOutflowID = cache.LIDUnderdrainOutflowElementID(lidid);

              //Check to see if this LID Catchment has an outflow point
              if(underdrainOutflowID != 0 && underdrainOutflowID != catchmentID)
              {
                //Need to check to see if internal outflow is a pond, manhole or jump.  THese types can also have hydrographs.
                underdrainOutflowID = GetOutflowNodeID(underdrainOutflowID);

                // The outflow element must appear in the subcatchment map. If it does not, no
                // table is added for that LID.
                if(mapSubcatchmentID.Contains(underdrainOutflowID))
                {
                  int mapNodeIndex = (int)mapSubcatchmentID[underdrainOutflowID];
                  int HCnum;
                  // A LID with no entry leaves HCnum at 0, and that value is stored as the table's
                  // HYGnum.
                  LIDHYGnumMap.TryGetValue(lidid, out HCnum);

                  var nodeSeries = ReadNodeInflow(underdrainOutflowID, HCnum, mapNodeIndex, filenames[0]);
                  // Times stay in seconds here. The full path adds its node hydrographs in hours
                  // under a different table prefix.
                  dataSet.Tables.Add(HydrographToDataTable(nodeSeries, lidid, HCnum));
                }
              }
            }
          }
        }
        finally
        {
          // Reporting the step as finished and disposing the timer both happen even when
          // cancellation or a read error ends the loop.
          if (EngineFeedback != null)
            EngineFeedback.OnCalculationStepFinished();

          uiTimer.Dispose();
          uiTimer = null;
        }
      }
      return cancel;
    }

    /// <summary>
    /// Selects the LIDs that are active in the current topology and whose parent is the given
    /// catchment. An empty collection means none are attached.
    /// </summary>
    private HmIDCollection GetAttachedLIDs(int catchmentID)
    {
      IDomainElementManager lidManager = DomainDataSet.DomainElementManager((int)DomainElementType.LIDElementManager);

      IField activeField = lidManager.DomainElementField("HMIActiveTopologyIsActive", "HMIActiveTopology");
      IField parentCatchmentField = lidManager.DomainElementField("LID_ParentCatchment");

      FilterContextCollection filterModel = new FilterContextCollection();
      filterModel.Add(activeField, ComparisonOperator.EqualTo, true);
      filterModel.Add(parentCatchmentField, ComparisonOperator.EqualTo, catchmentID);
      HmIDCollection lidids = null;

      using(IHmIDDelayedCollection resultIDs = lidManager.SelectElementIDs(new SortContextCollection(), filterModel))
      {
        // The IDs are copied because the delayed collection is disposed when the using block ends.
        lidids = new HmIDCollection((HmIDCollection)resultIDs);
      }
      return lidids;
    }

    /// <summary>
    /// For each catchment, reads node inflow and the rainfall curve from the result file, then the
    /// underdrain inflows of its attached LIDs. The result tables go into dataSet, and the
    /// hydrographs and curves are added to the caller's lists.
    /// </summary>
    private bool RetrieveSWMMCatchmentHydrographs(HmIDCollection ids, IDictionary<int, int> HYGNumMap, IDictionary<int, int> LIDHYGnumMap,
      IList<IRainfallCurve> rainfall, DataSet dataSet, IList<ITimeSeries> hydrographs, bool cancel, string[] filenames)
    {
      //Read the map file
      IDictionary mapSubcatchmentID; //input
      IDictionary mapCatchmentMapIndex; //output
      IDictionary mapNodeID;
      IDictionary mapNodeMapIndex;

      // Index 1 of the engine's file list is the map file. Its subcatchment table gives the result
      // index both for catchments and for the underdrain outflow elements looked up below.
      SWMMLibrary.LoadMapFile(filenames[1], out mapSubcatchmentID, out mapCatchmentMapIndex, out mapNodeID, out mapNodeMapIndex);

      IField labelField;
      IDictionary lblValues;
      IStormSewerDataLoaderCache cache;
      double[] simulationTimes;

      // A missing result file means the engine failed, so this raises a fatal error for the active
      // scenario.
      if (!File.Exists(filenames[0]))
      {
        IUserNotification notification = new CalculationUserNotification(CalculationStep.ExecutingCalculation,
          NotificationLevel.Error, "GenericSwmmCalculationFailed", "GenericEngineSource", DomainDataSet.ScenarioManager.ActiveScenarioID, string.Empty, DomainDataSet.ScenarioManager.ActiveScenarioID);
        throw new EngineFatalErrorException(new IUserNotification[] { notification });
      }

      // Opened into the shared field and closed by the caller's finally block through CloseReader.
      SWMMReader = new SWMMResultReader();
      SWMMReader.Open(filenames[0]);

      labelField = DomainDataSet.FieldManager.ModelingElementField("Label", ModelingElementType.DomainElement, (int)DomainElementType.CatchmentElementManager);
      lblValues = labelField.GetValues(ids);
      cache = DataReader.DataLoaderCache as IStormSewerDataLoaderCache;

      simulationTimes = SWMMReader.DynamicResults.TimeStepsInSeconds();
      // When the engine reports no time steps, no catchment, rainfall or LID tables are produced.
      if (simulationTimes.Length != 0)
      {
        double startTimeInHours = Unit.Hours.ConvertFrom(simulationTimes[0], Unit.Seconds);
        double incrementInHours = Unit.Hours.ConvertFrom(SWMMReader.DynamicResults.TimeStepInSeconds, Unit.Seconds);
        double endTime = Unit.Hours.ConvertFrom(simulationTimes[simulationTimes.Length - 1], Unit.Seconds);

        if (EngineFeedback != null)
          EngineFeedback.OnCalculationStepStarted();

        // For performance.
        HmCodeTimer uiTimer = new HmCodeTimer();
        // Measures the time since the last message pump, for the check inside the loop.
        uiTimer.Start();
        // Supplies each LID's underdrain outflow element. It is used without a null check, so the
        // data reader's cache must be a storm-sewer cache when any catchment has LIDs.
        IStormSewerDataLoaderCache StormCache = DataReader.DataLoaderCache as IStormSewerDataLoaderCache;
        IField lidOutFlowElementField = new ReferenceField(DomainDataSet.FieldManager.DomainElementField("LID_ParentCatchment", "LID") as IEditField);

        try
        {
          for (int i = 0; i < ids.Count; i++)
          {
            int catchmentID = ids[i];
            // Note:  This HYGNumMap must have an entry for every ID in the ids collection.  Otherwise, you will crash here.
            int mapIndex = (int)mapSubcatchmentID[catchmentID];
            cancel = false; //Reset cancel and use it only here.

            CalculationStepProgressEventArgs args = new CalculationStepProgressEventArgs(MathLibrary.ComputePercentage(i, ids.Count), TextManager.Current["ReadingSWMMHydrograph"], cancel);

            // Without catchmentOnly, the series is the node inflow at the catchment's result
            // index, with times converted to hours and NaN points added from zero up to the first
            // reported step.
            ITimeSeries aSeries = ReadHydrograph(ids[i], HYGNumMap[ids[i]], mapIndex, filenames[0], false);
            // Only this path fills the caller's hydrograph list, in the same order as ids.
            hydrographs.Add(aSeries);

            dataSet.Tables.Add(HydrographToDataTable(aSeries, ids[i], HYGNumMap[ids[i]]));

            // The catchment's hydrograph is already stored in both places when cancellation is
            // thrown.
            if(args.Cancel == true)
              throw new EngineCancelException(TextManager.Current["UserCancelled"]);

            // Pumps window messages at most about every 125 ms, so the interface stays responsive
            // during a long read without pumping after every catchment.
            if(uiTimer.ElapsedMilliseconds > 125)
            {
              Application.DoEvents();
              uiTimer.Start(); //To reset the start time field in the HmCodeTimer
            }

            // Rainfall comes from the subcatchment results at the same map index as the
            // hydrograph, with one value per reported time step.
            float[] swmmRainfallCurve = SWMMReader.DynamicResults.SubcatchmentResult.GetRainfallOverTime(mapIndex);
            double[] convRainfallCurve = ArrayLibrary.ToDoubleArray(swmmRainfallCurve);
            // Start, increment and end are converted from seconds to hours. For example, a 300 s
            // step becomes an increment of about 0.0833 h.
            IFixedStepRainfallCurve rc = new FixedStepRainfallCurve(UnitConversionManager.UnitIndex.MilliMetersPerHour, UnitConversionManager.UnitIndex.Hours,
              ids[i], string.Empty, Guid.Empty, StormEventGroupTypeEnum.CumulativeTimeDepthTable, StormEventDepthTypeEnum.Cumulative,
              double.NaN, Unit.Hours.ConvertFrom(simulationTimes[0], Unit.Seconds),
              Unit.Hours.ConvertFrom(SWMMReader.DynamicResults.TimeStepInSeconds, Unit.Seconds),
              Unit.Hours.ConvertFrom(simulationTimes[simulationTimes.Length - 1], Unit.Seconds));

            // Assumes the rainfall array has at least as many entries as there are simulation
            // times, because it is indexed by the time loop.
            for(int j = 0; j < simulationTimes.Length; j++)
            {
              rc.Add(Unit.Hours.ConvertFrom(simulationTimes[j], Unit.Seconds), convRainfallCurve[j]);
            }

            // The caller's rainfall list must accept additions. Curves are added in catchment
            // order.
            rainfall.Add(rc);
            // The table is named "RainfallCurve_" followed by the catchment ID. A DataSet rejects
            // a second table with the same name, so each catchment ID may appear only once.
            dataSet.Tables.Add(RainfallCurveToDataTable(rc, ids[i]));

            //Attach LID Catchment Outflow Node Inflow Hydrographs.
            var lidids = GetAttachedLIDs(catchmentID);

            // Maps each attached LID to its parent catchment. The cast to int below assumes each
            // LID has a parent.
            IHmIDToObjectDictionary outflowNodes = lidOutFlowElementField.GetValues(lidids) as IHmIDToObjectDictionary;

            for (int j = 0; j < lidids.Count; j++)
            {
              var lidid = lidids[j];
              var outflow_CatchmentID = (int)outflowNodes[lidid];

              //Get LIDID from Data Reader cache
              var underdrainOutflowID = StormCache.LIDUnderdrainOutflowElementID(lidid);

              //Check to see if this LID Catchment has an outflow point
              if(underdrainOutflowID != 0 && underdrainOutflowID != outflow_CatchmentID)
              {
                //Need to check to see if internal outflow is a pond, manhole or jump.  THese types can also have hydrographs.
                underdrainOutflowID = GetOutflowNodeID(underdrainOutflowID);

                // Outflow elements that are not in the subcatchment map are skipped without a
                // table.
                if(mapSubcatchmentID.Contains(underdrainOutflowID))
                {
                  int mapNodeIndex = (int)mapSubcatchmentID[underdrainOutflowID];
                  int HCnum;
                  // A LID with no entry keeps HCnum at 0.
                  LIDHYGnumMap.TryGetValue(lidid, out HCnum);

                  var nodeSeries = ReadNodeInflow(underdrainOutflowID, HCnum, mapNodeIndex, filenames[0]);
                  // ReadNodeInflow returns times in seconds. Converting them here puts the
                  // "NodeHydrograph_" tables in hours, matching the catchment hydrographs of this
                  // path.
                  dataSet.Tables.Add(HydrographToDataTable("NodeHydrograph_", nodeSeries, lidid, HCnum, true));
                }
              }
            }
          }
        }
        finally
        {
          if (EngineFeedback != null)
            EngineFeedback.OnCalculationStepFinished();

          uiTimer.Dispose();
          uiTimer = null;
        }
      }
      return cancel;
    }

    /// <summary>
    /// Returns the element that actually holds the flow for an outfall or headwall, such as a
    /// referenced outlet structure or an upstream pond. Any other type, or a node without such a
    /// reference, is returned unchanged.
    /// </summary>
    private int GetOutflowNodeID(int outflowNodeID)
    {
      DomainElementType outflowType = (DomainElementType)DomainDataSet.DomainElementTypeID(outflowNodeID);
      // Only outfalls and element type 800 are redirected.
      if (outflowType == DomainElementType.OutfallElementManager || (int)outflowType == 800)
      {
        //Now, detect and Grab from OutletStructured/PondID/Headwall.
        if (outflowType == DomainElementType.OutfallElementManager)
        {
          IField field = DomainDataSet.FieldManager.DomainElementField("BoundaryConditionType", "BoundaryCondition", "Outfall");
          BoundaryConditionTypeEnum boundaryConditionType = (BoundaryConditionTypeEnum)field.GetValue(outflowNodeID);
          // Only a boundary condition that points at another element redirects the outfall. A null
          // reference falls back to the outfall itself.
          if (boundaryConditionType == BoundaryConditionTypeEnum.BoundaryElementType)
          {
            var structureField = new DomainReferenceField(DomainDataSet.FieldManager.DomainElementField(
              "BoundaryElementType_ElementID", "BoundaryCondition", "Outfall") as IEditField);
            var outletStructureID = structureField.GetValue(outflowNodeID) as int?;
            return outletStructureID.HasValue ? outletStructureID.Value : outflowNodeID;
          }
        }
        else if ((int)outflowType == 800) //Save as magic number so you don't have to refence Network libraries.
        {
          IResultNonTimeVariantField btypeResField = DomainDataSet.FieldManager.ResultField("HeadwallBoundaryType",
              "GravityDerivedEngine", "HeadwallNodeDerivedResults") as IResultNonTimeVariantField;
          // The headwall's boundary type is read from a derived result of another engine, so that
          // result must exist for this node, or the cast to int fails.
          int btype = (int)btypeResField.GetValue(outflowNodeID);
          // For a normal boundary type, the redirect follows the same element reference rule as an
          // outfall.
          if (btype == 1)//Normal
          {
            IField field = DomainDataSet.FieldManager.DomainElementField("BoundaryConditionType", "BoundaryCondition", "Headwall");
            BoundaryConditionTypeEnum boundaryConditionType = (BoundaryConditionTypeEnum)field.GetValue(outflowNodeID);
            if (boundaryConditionType == BoundaryConditionTypeEnum.BoundaryElementType)
            {
              var structureField = new DomainReferenceField(DomainDataSet.FieldManager.DomainElementField(
                "BoundaryElementType_ElementID", "BoundaryCondition", "Headwall") as IEditField);
              var outletStructureID = structureField.GetValue(outflowNodeID) as int?;
              return outletStructureID.HasValue ? outletStructureID.Value : outflowNodeID;
            }
          }
          else if (btype == 2)//Inline Storage
          {
            var pondField = new DomainReferenceField(DomainDataSet.FieldManager.DomainElementField(
                              "Physical_UpstreamPondID", "Physical", "Headwall") as IEditField);
            var storageID = pondField.GetValue(outflowNodeID) as int?;
            return storageID.HasValue ? storageID.Value : outflowNodeID;
          }
        }
      }

      return outflowNodeID;
    }

    /// <summary>
    /// Produces a "RainfallCurve_" table whose extended properties hold the element ID, the curve
    /// type and the time range. There is one row per curve point, with time in hours and cumulative
    /// depth.
    /// </summary>
    private DataTable RainfallCurveToDataTable(IFixedStepRainfallCurve rainfallCurve, int id)
    {
      DataTable tbl = new DataTable("RainfallCurve_" + id.ToString());

      tbl.ExtendedProperties.Add("ElementID", id);
      tbl.ExtendedProperties.Add("StormEventGroupType", (int)StormEventGroupTypeEnum.CumulativeTimeDepthTable);
      tbl.ExtendedProperties.Add("StormEvent_StartTime", rainfallCurve.Start);
      tbl.ExtendedProperties.Add("StormEvent_Increment", rainfallCurve.Increment);
      tbl.ExtendedProperties.Add("StormEvent_EndTime", rainfallCurve.End);

      tbl.Columns.Add(new DataColumn("Time", typeof(double)));
      tbl.Columns.Add(new DataColumn("TimeDepthCurve_Depth", typeof(double)));

      // Suspends notifications and index maintenance while rows are added. EndLoadData in the
      // finally block turns them back on even if a row fails.
      tbl.BeginLoadData();
      try
      {
        for(int i = 0; i < rainfallCurve.Count; i++)
        {
          Point currPoint = rainfallCurve[i];

          DataRow aRow = tbl.NewRow();
          aRow["Time"] = currPoint.X;
          aRow["TimeDepthCurve_Depth"] = currPoint.Y;
          tbl.Rows.Add(aRow);
        }
      }
      finally
      {
        tbl.EndLoadData();
      }

      return tbl;
    }

    /// <summary>
    /// Uses the "Hydrograph_" prefix and keeps the series' own time unit.
    /// </summary>
    private DataTable HydrographToDataTable(ITimeSeries hydrograph, int id, int HYGnum)
    {
      return HydrographToDataTable("Hydrograph_", hydrograph, id, HYGnum);
    }

    /// <summary>
    /// Keeps times as they are in the series, with no conversion from seconds.
    /// </summary>
    private DataTable HydrographToDataTable(string tableName, ITimeSeries hydrograph, int id, int HYGnum)
    {
      return HydrographToDataTable(tableName, hydrograph, id, HYGnum, false);
    }

    /// <summary>
    /// Names the table as prefix plus ID, for example "Hydrograph_42", and records the element ID
    /// and hydrograph number as extended properties. Adding two tables with the same name to one
    /// DataSet throws, so each ID must appear only once per prefix.
    /// </summary>
    private DataTable HydrographToDataTable(string tableName, ITimeSeries hydrograph, int id, int HYGnum, bool convertToHours)
    {
      DataTable hydrographTable = new DataTable(tableName + id.ToString());
      hydrographTable.ExtendedProperties.Add("ElementID", id);
      hydrographTable.ExtendedProperties.Add("HYGnum", HYGnum);

      hydrographTable.Columns.Add(new DataColumn("Time", typeof(double)));
      hydrographTable.Columns.Add(new DataColumn("HydrographResults_Flow", typeof(double)));

      hydrographTable.BeginLoadData();
      try
      {
        for (int i = 0; i < hydrograph.Count; i++)
        {
          var val = hydrograph[i];

          DataRow aRow = hydrographTable.NewRow();
          double time = val.Time;

          // Only callers that pass true have times converted from seconds to hours. One hour is
          // 3600 s, so 900 s becomes 0.25.
          if (convertToHours)
          {
            time = Unit.Hours.ConvertFrom(time, Unit.Seconds);
          }

          aRow["Time"] = time;
          aRow["HydrographResults_Flow"] = val.Flow;
          hydrographTable.Rows.Add(aRow);
        }
      }
      finally
      {
        hydrographTable.EndLoadData();
      }

      return hydrographTable;
    }

    /// <summary>
    /// Returns an empty series when the reader is not open. Otherwise there is one point per
    /// reported inflow value, with its time in seconds and no padding.
    /// </summary>
    private ITimeSeries ReadNodeInflow(int id, int HYGnum, int elementIndex, string filename)
    {
      ITimeSeries hydrograph = new TimeSeries(HYGnum, id);

      if (SWMMReader.IsOpen())
      {
        float[] hydrographData = null;
        double[] simulationTimes = SWMMReader.DynamicResults.TimeStepsInSeconds();
        int incrementInSeconds = SWMMReader.DynamicResults.TimeStepInSeconds;

        hydrographData = SWMMReader.DynamicResults.NodeResult.GetInflowOverTime(elementIndex);

        double time = 0;
        
        // The time array is indexed in step with the inflow array, so it must be at least as long.
        for(int i=0; i<hydrographData.Length; i++)
        {
          time = simulationTimes[i];

          hydrograph.Add(time, hydrographData[i]);
        }
      }

      return hydrograph;
    }

    /// <summary>
    /// The catchmentOnly flag chooses both the source and the time unit. True gives subcatchment
    /// runoff in seconds. False gives node inflow in hours, with NaN points from time zero up to
    /// the first reported step.
    /// </summary>
    private ITimeSeries ReadHydrograph(int id, int HYGnum, int elementIndex, string filename, bool catchmentOnly)
    {
      ITimeSeries hydrograph = new TimeSeries(HYGnum, id);

      if (SWMMReader.IsOpen())
      {
        float[] hydrographData = null;
        // The time array is indexed by the same loop as the data, so it must be at least as long.
        double[] simulationTimes = SWMMReader.DynamicResults.TimeStepsInSeconds();
        int incrementInSeconds = SWMMReader.DynamicResults.TimeStepInSeconds;

        if(catchmentOnly)
        {
          hydrographData = SWMMReader.DynamicResults.SubcatchmentResult.GetRunoffOverTime(elementIndex);
        }
        else
        {
          hydrographData = SWMMReader.DynamicResults.NodeResult.GetInflowOverTime(elementIndex);
        }

        double time = 0;
        
        for(int i=0; i<hydrographData.Length; i++)
        {
          if(catchmentOnly)
          {
            time = simulationTimes[i];
          }
          else
          {//Convert to hours
            time = Unit.Hours.ConvertFrom(simulationTimes[i], Unit.Seconds);
          }

          hydrograph.Add(time, hydrographData[i]);
        }

        //Insert empty points before the first reported time step.
        if (!catchmentOnly)
        {
          // Counted in seconds, because the comparison and the increment below both use seconds.
          time = 0;
          int count = 0;
          // This loop pads the series with NaN flow points from time zero up to the first reported
          // step, spaced by the engine step. For example, with the first step at 900 s and a 300 s
          // step, points go in at 0, 300 and 600 s. The padding times are counted in seconds and
          // converted to hours, matching the reported points above in this branch.
          while (time < simulationTimes[0])
          {
            // Inserting at the running count keeps the padding points in ascending order, ahead of
            // the reported points that were added earlier.
            var newPoint = new TimeFlowPoint(Unit.Hours.ConvertFrom(time, Unit.Seconds), double.NaN);
            hydrograph.Insert(count, newPoint);

            count += 1;
            time += incrementInSeconds;
          }
        }
      }

      return hydrograph;
    }

    /// <summary>
    /// The runoff file builder (107) takes the dynamic model's loss kinds (137), where the catchments here
    /// hold the storm-sewer ones (139): the three groups the loader runs (Horton, Green-Ampt, curve
    /// number) are given as the kinds for which the builder writes those infiltration sections.
    /// </summary>
    private static global::LossMethodTypeEnum ToRunoffFileLossMethod(LossMethodTypeEnum lossMethod)
    {
      // Methods other than the three listed all map to the same default kind.
      switch (lossMethod)
      {
        case LossMethodTypeEnum.Horton:
          return global::LossMethodTypeEnum.UnitedStates;
        case LossMethodTypeEnum.GreenAndAmpt:
          return global::LossMethodTypeEnum.GreenAndAmptType;
        case LossMethodTypeEnum.ScsCurveNumber:
          return global::LossMethodTypeEnum.ScsCnType;
        default:
          return global::LossMethodTypeEnum.NRCS;
      }
    }

    /// <summary>
    /// Adds each catchment to a model collection, attaches its external hydrograph when a delegate
    /// is given, and builds the runoff model. It routes the builder's notifications to the data
    /// reader, writes the model to the file, and returns the builder, or null when no input was
    /// produced.
    /// </summary>
    private ISwmmRunoffFileBuilder CreateSwmmInputFile(HmIDCollection ids, LossMethodTypeEnum lossMethod, string filename, GetHydrographDelegate hydrographDelegate, bool lidOnly, IDictionary<int, int> HYGnumMap)
    {
      SwmmRunoffFileBuilder swmmFileBuilder = new SwmmRunoffFileBuilder(this.DomainDataSet, this.EngineFeedback, lidOnly);
      ModelingElementCollection modelingElements = new ModelingElementCollection(1);

      IDomainElementManager subManager = DomainDataSet.DomainElementManager((int)DomainElementType.CatchmentElementManager);

      for(int i = 0; i < ids.Count; i++)
      {
        modelingElements.Add(subManager.Element(ids[i]));
        // External hydrographs are attached only when the caller supplies a delegate. Every ID
        // then needs an entry in HYGnumMap.
        if(hydrographDelegate != null)
        {
          // Create the IHydrograph collection for the catchment.
          IList<IHydrograph> hydrographs = new List<IHydrograph>(2);

          // Add up_Q.
          IHydrograph hydrograph = hydrographDelegate (ids[i], ids[i], HYGnumMap[ids[i]]);
          // The delegate may return null. That leaves the list empty, and the check below throws.
          if (hydrograph != null)
            hydrographs.Add(hydrograph); 

          if(hydrographs.Count == 0)
            throw new IndexOutOfRangeException("There are no external hydrographs.  There must be at least one!");

          // The hydrographs are registered per catchment before BuildFile runs, so the builder can
          // include them.
          swmmFileBuilder.SetCatchmentExternalHydrographs(ids[i], hydrographs);
        }
      }

      // Builds the model with the loss method converted to the builder's enumeration and passes
      // the cancel callback.
      swmmFileBuilder.BuildFile(modelingElements, ToRunoffFileLossMethod(lossMethod), HandleIsProcessCancelled);

      if(swmmFileBuilder.Notifications.Count > 0)
      {
        List<IUserNotification> warnings = swmmFileBuilder.GetWarningMessages();

        if(warnings.Count > 0)
        {
          ((List<IUserNotification>)(DataReader.Messages as StormSewerHHSolverMessageManager).WarningMessages).AddRange(warnings);
        }
      }

      // The builder's information and warning notifications are also copied into the reader's
      // messages. Other levels are ignored here.
      if (lidOnly == false)//This is for logging errors in a .CHK file
      {
        foreach (IUserNotification notification in swmmFileBuilder.Notifications)
        {
          switch (notification.Level)
          {
            case NotificationLevel.Information:
              DataReader.Messages.InfoMessages.Add(notification);
              break;

            case NotificationLevel.Warning:
              DataReader.Messages.WarningMessages.Add(notification);
              break;
          }
        }
      }

      // Now save the file.
      FileStream fs = new FileStream(filename, FileMode.Create, FileAccess.Write, FileShare.Read);
      // FileMode.Create truncates any existing file with this name, so a file is created even when
      // nothing is written to it.
      StreamWriter sWriter = new StreamWriter(fs);

      try
      {
        // When the builder has no input file, the method returns null, and BatchCalculateImpl then
        // returns the empty DataSet.
        if(swmmFileBuilder.InputFile != null)
        {
          swmmFileBuilder.InputFile.WriteToStream(ref sWriter);
        }
        else
        {
          swmmFileBuilder = null;
        }
      }
      finally
      {
        // The writer is flushed before the stream is closed, so buffered text reaches the file
        // even if writing throws.
        sWriter.Flush();
        fs.Close();
        fs.Dispose();
      }

      return swmmFileBuilder;
    }

    /// <summary>
    /// Closes the shared reader only if it is still open, then clears the field. Calling it more
    /// than once does nothing.
    /// </summary>
    private void CloseReader()
    {
      if(SWMMReader != null)
      {
        if(SWMMReader.IsOpen())
          SWMMReader.Close();

        SWMMReader = null;
      }
    }

    private IDomainDataSet DomainDataSet
    {
      get
      {
        return m_domainDataSet;
      }
    }

    /// <summary>
    /// Set by the retrieval methods and cleared only through CloseReader.
    /// </summary>
    private SWMMResultReader SWMMReader
    {
      get
      {
        return m_readerSWMM;
      }
      set
      {
        m_readerSWMM = value;
      }
    }

    private IStormSewerHHDomainDataReader DataReader
    {
      get { return m_dataReader; }
    }

    /// <summary>
    /// Set once in the constructor and may be null.
    /// </summary>
    private IEngineFeedback EngineFeedback
    {
      get;
      set;
    }

    private IDomainDataSet m_domainDataSet;
    private IStormSewerHHDomainDataReader m_dataReader;
    /// <summary>
    /// Holds the open result reader between a retrieval method and CloseReader. It is null at all
    /// other times.
    /// </summary>
    private SWMMResultReader m_readerSWMM;

    private const int PONDINLET = 1;
    private const int PONDOUTLET = 2;

    /// <summary>
    /// Check whether the engine is requested to be cancelled
    /// </summary>
    private bool HandleIsProcessCancelled()
    {
      return false;
    }
  }
}
