/*
 * Works out the total flow leaving an element at one time step or over a run, for gravity nodes,
 * boundaries, outfalls, pressure-linked boundaries and catchments, by choosing a source from the
 * element's domain type and what the scenario's gravity output reader holds. Requests go through
 * GetValue or GetValuesOverTime, which look up the reader for the scenario, return NaN when it is
 * closed, and then branch by element kind. Boundaries that a pressure results reader knows about
 * are summed from connected pressure pipe flows. Outfalls are summed from incoming link flows plus
 * the outflow of catchments that drain to them. Several paths briefly switch the shared
 * connection's time-step mode flags and set them back.
 */
using System;
using Syrofen.Calculations.StormSewer;
using Syrofen.Calculations.StormSewer.Domain;
using Syrofen.Calculations.StormSewer.OutputReader;
using Syrofen.Calculations.Zendadex.OutputReader;
using Syrofen.CivilStorm.Calculations;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Domain;
using Syrofen.Calculations.Pressure;
using Syrofen.Calculations.Pressure.ResultsReader;

namespace Syrofen.Calculations.Zendadex.Domain
{
   /// <summary>
   /// Result record broker for the "FlowOutResults" record; the outfall helpers below ask the
   /// connection for a broker of this same record name to get catchment outflow series, so outfall
   /// totals depend on catchment results from this record.
   /// </summary>
   public class SewerFlowOutResultsRecordDataBroker : StormSewerResultRecordDataBrokerBase
   {
      #region - Private Fields -

      /// <summary>
      /// Cache for the catchment outflow calculator; it stays null until the CatchmentOutflowResult
      /// property first builds it.
      /// </summary>
      private Syrofen.CivilStorm.Calculations.Common.CatchmentOutflowResult _CatchmentOutflowResult = null;

      #endregion

      #region - Constructors -

      /// <summary>
      /// Binds the broker to the gravity result connection under the record name "FlowOutResults";
      /// it holds no other state at construction.
      /// </summary>
      public SewerFlowOutResultsRecordDataBroker(GravityResultDataConnectionBase resultDataConnection)
         : base(resultDataConnection, "FlowOutResults")
      {

      }

      #endregion

      #region - Public Methods -

      /// <summary>
      /// Returns one flow-out value, or NaN when no source applies. Branches are tried in order:
      /// gravity node, outfall boundary, other boundary, catchment. That order matters because an
      /// outfall is also a valid boundary and would otherwise be read from boundary results.
      /// </summary>
      public override object GetValue(int elementID, int scenarioID, string fieldTypeName, int timeStep)
      {
         // The wrapper returned for the scenario resolves the concrete gravity output reader that
         // every branch below reads from.
         IGravityOutputReaderWrapper wrapper = StormSewerResultDataConnection.GetOutputReaderFor(scenarioID) as IGravityOutputReaderWrapper;
         GravityOutputReaderBase reader = wrapper.GetOutputReaderFor(scenarioID);

         // A closed reader yields NaN for every element and field, before any element-type check.
         if (!reader.IsOpen())
         {
            return Double.NaN;
         }

         // Gravity nodes only answer the "FlowOutResults_TotalFlowOut" field; any other field name
         // on a gravity node reaches the NaN after the inner block.
         if (reader.IsGravityNodeValid(elementID))
         {
            // Converts the domain element ID into the node's position in the output file, which
            // the result arrays are indexed by.
            int nodeIndex = (int)reader.Header.GravityNodeIdToIndexMap[elementID];
            if (fieldTypeName == "FlowOutResults_TotalFlowOut")
            {
               // The EPS OutputReader's GravityNodeDoubleResultAt will return NaN if there are no results for the requested
               // hydraulicTimeStep, let's do the lookup for a translated hydraulic time step.
               if (reader is SewerGravityEPSOutputReader)
               {
                  // The requested step is an index in the connection's current time-step series;
                  // it is translated to the matching hydrologic step, and -1 means that step has
                  // no hydrologic counterpart.
                  var zendadexConn = ResultDataConnection as ZendadexResultDataConnection;
                  int translatedHydraulicTimeStepIndex = zendadexConn.GetTranslatedHydrologicTimeStepIndex(scenarioID, timeStep);
                  if (translatedHydraulicTimeStepIndex == -1)
                  {
                     return Double.NaN;
                  }
                  else
                  {
                     // Reads the gravity node's "GVFGravityNodeResults_TotalFlowOut" field from
                     // the dynamic hydrologic results at the translated step, not the field named
                     // by fieldTypeName.
                     return ((SewerGravityEPSOutputReader)reader).DynamicHydrologic.GravityNodeDoubleResultAt(
                        translatedHydraulicTimeStepIndex,
                        nodeIndex,
                        reader.CalculateResultFieldIndex(ElementResultType.GravityNode, "GVFGravityNodeResults_TotalFlowOut"),
                        false);
                  }
               }
               else
               {
                  // A non-EPS reader holds one set of results, so step 0 is read whatever timeStep
                  // was asked for.
                  return reader.GetDoubleResult(0, ElementResultType.GravityNode, elementID, fieldTypeName);
               }
            }

            return Double.NaN;
         }

         // Outfall boundaries are totalled from their incoming links and contributing catchments
         // rather than read as boundary results.
         if (IsBoundaryElementOutfall(elementID))
         {
            return GetTotalFlowOutResultsFromOutfallBoundaryElement(elementID, scenarioID, reader, timeStep);
         }
         else if (reader.IsBoundaryValid(elementID))
         {
            // Element type 12 takes the downstream-sum path; it needs a pressure results reader
            // that knows the node and the total flow-out field, and every other case in this
            // branch gives NaN.
            if (12 == ResultDataConnection.DomainDataSet.DomainElementTypeID(elementID)) // WetWell
            {
               // The connection is cast to the pressure result interface to get a pressure reader
               // for this scenario and element; a null reader means no pressure results exist for
               // it.
               PressureResultsReader presReader = ((Pressure.NumericalEngine.IPressureResultDataConnection)ResultDataConnection).OutputReader(scenarioID, elementID);
               if (presReader != null)
               {
                  if (presReader.NodeIDExists(elementID.ToString()))
                  {
                     if (fieldTypeName == "FlowOutResults_TotalFlowOut")
                     {
                        // Fetches the gravity reader again through the connection cast to
                        // GravityResultDataConnectionBase and checks it is open and still lists
                        // the element as a boundary before summing.
                        wrapper = ((GravityResultDataConnectionBase)ResultDataConnection).GetOutputReaderFor(scenarioID) as IGravityOutputReaderWrapper;
                        reader = wrapper.GetOutputReaderFor(scenarioID);

                        if (reader.IsOpen())
                        {
                           if (reader.IsBoundaryValid(elementID))
                           {
                              // The value is the sum of positive flow in outgoing pressure pipes
                              // plus reversed flow in incoming ones at the requested step.
                              double value = SumOfFlowsInConnectedDownstreamPipesAtTime(elementID, scenarioID, timeStep);

                              return value;
                           }
                           else
                           {
                              return Double.NaN;
                           }
                        }
                        else
                        {
                           return Double.NaN;
                        }
                     }
                     else
                     {
                        return Double.NaN;
                     }
                  }
               }

               return Double.NaN;
            }
            else
            {
               // Any other boundary that the pressure reader knows is totalled from positive flow
               // in its incoming pressure pipes; if the reader is null or lacks the node, control
               // falls through to the gravity boundary lookup.
               PressureResultsReader presReader = ((Pressure.NumericalEngine.IPressureResultDataConnection)ResultDataConnection).OutputReader(scenarioID, elementID);
               if (presReader != null)
               {
                  if (presReader.NodeIDExists(elementID.ToString()))
                  {
                     return SumOfFlowsInConnectedUpstreamPipesAtTime(elementID, scenarioID, timeStep);
                  }
               }
            }

            // Maps the boundary element ID to its row in the gravity output's boundary results.
            int boundaryIndex = (int)reader.Header.BoundaryNodeIdToIndexMap[elementID];
            // Gives inconsistent results with  the computed point results, but are correct.
            var zendadexResConn = ResultDataConnection as ZendadexResultDataConnection;
            int translatedHydTimeStep = 0;
            // EPS readers need the hydrologic step translation; a step without a hydrologic match
            // gives NaN.
            if (reader is SewerGravityEPSOutputReader)
            {
               translatedHydTimeStep = zendadexResConn.GetTranslatedHydrologicTimeStepIndex(scenarioID, timeStep);
               if (translatedHydTimeStep == -1)
               {
                  return Double.NaN;
               }
               else
               {
                  // Reads the field named by fieldTypeName for this boundary at the translated
                  // step from the dynamic hydrologic results.
                  return ((SewerGravityEPSOutputReader)reader).DynamicHydrologic.BoundaryNodeDoubleResultAt(
                     translatedHydTimeStep,
                     boundaryIndex,
                     reader.CalculateResultFieldIndex(ElementResultType.Boundary, fieldTypeName),
                     false);
               }
            }
            else
            {
               // Single-result readers are read at step 0 regardless of the requested step.
               return reader.GetDoubleResult(0, ElementResultType.Boundary, elementID, fieldTypeName);
            }
         }
         else if ((DomainElementType)ResultDataConnection.DomainDataSet.DomainElementTypeID(elementID) == DomainElementType.CatchmentElementManager)
         {
            // Catchments report outflow only when their "Hydrologic_OutflowNode" field holds an
            // int node ID.
            IDomainElementField inflowNodeField = (IDomainElementField)ResultDataConnection.DomainDataSet.DomainElementManager((int)DomainElementType.CatchmentElementManager).DomainElementField("Hydrologic_OutflowNode", "Hydrologic");
            object fieldValue = inflowNodeField.GetValue(elementID);
            // A missing or non-integer outflow node value returns NaN.
            if (fieldValue == null || (fieldValue is int) == false)
            {
               // Some catchments have no outflow node ID value.
               return Double.NaN;
            }

            // The hydrograph output reader for the scenario supplies catchment results; without
            // results for this catchment the value is NaN.
            ICatchmentOutputReader ppkReader = ((CSDResultDataConnectionBase)ResultDataConnection).DMWHydrographOutputReader(scenarioID);
            // Results are checked against the catchment ID.
            if (ppkReader.HasResults(elementID, scenarioID))
            {
               // A negative translated index means the requested step has no hydrologic match, so
               // NaN is returned.
               int translatedHydTimeStep = ((ZendadexResultDataConnection)ResultDataConnection).GetTranslatedHydrologicTimeStepIndex(scenarioID, timeStep);
               if (translatedHydTimeStep < 0)
               {
                  return Double.NaN;
               }

               // The connection's time-step mode is switched to hydrologic steps only long enough
               // to fetch that series in seconds, then set back so later callers see the earlier
               // mode.
               bool saveUTS = ((ZendadexResultDataConnection)ResultDataConnection).UseHydrologicTimeSteps;
               ((ZendadexResultDataConnection)ResultDataConnection).UseHydrologicTimeSteps = true;
               double[] translatedTimeSteps = ((ZendadexResultDataConnection)ResultDataConnection).TimeStepsInSeconds(scenarioID);
               ((ZendadexResultDataConnection)ResultDataConnection).UseHydrologicTimeSteps = saveUTS;

               // Delegates to the lazily built catchment outflow calculator, passing the
               // translated index and the hydrologic time series so both refer to the same step
               // numbering.
               return CatchmentOutflowResult.GetValue(elementID, scenarioID, translatedHydTimeStep, ((CSDResultDataConnectionBase)ResultDataConnection).DMWHydrographOutputReader(scenarioID), translatedTimeSteps);
            }
            else
            {
               return Double.NaN;
            }
         }

         // Elements of no handled kind, such as a boundary that is neither outfall nor listed by
         // the reader, give NaN.
         return Double.NaN;
      }

      /// <summary>
      /// For the total flow-out field, statistics are computed by the base class with hydrologic
      /// steps on and reporting hydraulic steps off; other fields use the base class unchanged.
      /// </summary>
      public override double[] GetStatisticValues(int scenarioID, HmIDCollection domainElementTypeIDs, string fieldTypeName, StatisticType[] statTypes, int timeStepIndex, FilterContextCollection filterContexts)
      {
         if (fieldTypeName == "FlowOutResults_TotalFlowOut")
         {
            // Saves both connection flags so the finally block can restore them even if the base
            // computation throws.
            bool UseHydrologicTimeSteps = ((ZendadexResultDataConnection)ResultDataConnection).UseHydrologicTimeSteps;
            bool UseReportingHydraulicTimeSteps = ((ZendadexResultDataConnection)ResultDataConnection).UseReportingHydraulicTimeSteps;
            try
            {
               ((ZendadexResultDataConnection)ResultDataConnection).UseHydrologicTimeSteps = true;
               ((ZendadexResultDataConnection)ResultDataConnection).UseReportingHydraulicTimeSteps = false;
               // The base class computes statistics while the connection is in the temporary mode,
               // so the per-element values it collects use hydrologic step numbering.
               return base.GetStatisticValues(scenarioID, domainElementTypeIDs, fieldTypeName, statTypes, timeStepIndex, filterContexts);
            }
            finally
            {
               ((ZendadexResultDataConnection)ResultDataConnection).UseHydrologicTimeSteps = UseHydrologicTimeSteps;
               ((ZendadexResultDataConnection)ResultDataConnection).UseReportingHydraulicTimeSteps = UseReportingHydraulicTimeSteps;
            }
         }
         else
         {
            return base.GetStatisticValues(scenarioID, domainElementTypeIDs, fieldTypeName, statTypes, timeStepIndex, filterContexts);

         }

      }

      /// <summary>
      /// Returns a flow-out series for one element; for EPS readers most paths end in a series with
      /// one entry per uber time step, where each entry is read from a hydrologic-indexed series.
      /// </summary>
      public override Array GetValuesOverTime(int elementID, int scenarioID, string fieldTypeName)
      {
         // Same reader lookup as GetValue; a closed reader gives the base NaN array for the
         // scenario.
         IGravityOutputReaderWrapper wrapper = StormSewerResultDataConnection.GetOutputReaderFor(scenarioID) as IGravityOutputReaderWrapper;
         GravityOutputReaderBase reader = wrapper.GetOutputReaderFor(scenarioID);

         if (reader.IsOpen())
         {
            // A non-EPS reader holds one result, so the series is a single value taken from
            // GetValue at step 0.
            if (!(reader is SewerGravityEPSOutputReader))
            {
               return new double[] { (Double)GetValue(elementID, scenarioID, fieldTypeName, 0) };
            }


            // We calculate the flow out manually based upon the inflow.
            // The fake hydrograph routing performed by the hydraulics creates a canned timestep-to-timestep
            // change in the flow into nodes because it has to mimic an interpolated hydrograph.  This
            // has everything to do with the numerics.
            // This may ruin our day with respect to particulate concentration calculations.
            double[] uberTimeSteps = ((ZendadexResultDataConnection)ResultDataConnection).UberTimeStepsInSeconds(scenarioID);
            // The output length follows the uber time steps, which may differ from the number of
            // hydraulic or hydrologic steps.
            int uberCount = uberTimeSteps.Length;
            double[] utsValues = new double[uberCount];

            int hydTimeStepCount = ((SewerGravityEPSOutputHeaderReader)reader.Header).NumberOfHydraulicTimeSteps;
            double[] hydFlows = null;
            // For a gravity node the whole "GVFGravityNodeResults_TotalFlowOut" series is read
            // from the dynamic hydrologic results, indexed by hydrologic step.
            if (reader.IsGravityNodeValid(elementID))
            {
               int nodeIndex = (int)reader.Header.GravityNodeIdToIndexMap[elementID];
               hydFlows = ((SewerGravityEPSOutputReader)reader).DynamicHydrologic.GravityNodeDoubleResults(
                  nodeIndex,
                  reader.CalculateResultFieldIndex(ElementResultType.GravityNode, "GVFGravityNodeResults_TotalFlowOut"),
                  false);
            }
            else if (ResultDataConnection.DomainDataSet.DomainElementTypeID(elementID) == (int)DomainElementType.CatchmentElementManager)
            {

               // Catchments without hydrograph results leave hydFlows null, which ends in the NaN
               // array below.
               ICatchmentOutputReader ppkReader = ((CSDResultDataConnectionBase)ResultDataConnection).DMWHydrographOutputReader(scenarioID);
               if (ppkReader.HasResults(elementID, scenarioID))
               {
                  // The hydrologic step times in seconds are the grid onto which the summed
                  // hydrograph is turned into an outflow series.
                  double[] ppkTimeSteps = ((ZendadexResultDataConnection)ResultDataConnection).HydrologicTimeStepsInSeconds(scenarioID);

                  double ppkTimeStepSec = ppkTimeSteps[1] - ppkTimeSteps[0];
                  // The summed hydrograph comes back as a two-entry array: element 0 holds times
                  // and element 1 holds flows.
                  object[] result = ppkReader.GetSummedHydrograph(elementID, scenarioID, false);
                  double[] summedTimes = (double[])(result[0]);
                  double[] summedFlows = (double[])(result[1]);

                  // The smoothing factor is only a number for a four-point hydrograph judged
                  // rational; otherwise it is NaN.
                  double fuzzUnifierFactor = GetFuzzyTimeStepUnificationFactor(elementID, scenarioID, IsRational(summedFlows));
                  hydFlows = DrainageMasterLibrary.GetTotalOutflowOverTime(summedTimes, summedFlows, ppkTimeSteps, fuzzUnifierFactor);
                  // fix NaN's 
                  for (int timeIndex1 = 0; timeIndex1 < hydFlows.Length; timeIndex1++)
                  {
                     if (Double.IsNaN(hydFlows[timeIndex1]))
                     {
                        hydFlows[timeIndex1] = 0;
                     }
                  }
               }
            }
            else if (IsBoundaryElementOutfall(elementID))
            {
               // Outfalls return the combined incoming-link and catchment series directly, sized
               // by the base NaN array rather than remapped to uber steps.
               return GetTotalFlowOutResultsOverTimeFromOutfallBoundaryElement(elementID, scenarioID, reader);
            }
            else if (reader.IsBoundaryValid(elementID))
            {
               // A boundary known to the pressure results reader is summed from pressure pipe
               // series; type 12 uses downstream pipes and reversed inflow, others use positive
               // inflow.
               PressureResultsReader presReader = ((Pressure.NumericalEngine.IPressureResultDataConnection)ResultDataConnection).OutputReader(scenarioID, elementID);
               if (presReader != null)
               {
                  if (presReader.NodeIDExists(elementID.ToString()))
                  {
                     if (12 == ResultDataConnection.DomainDataSet.DomainElementTypeID(elementID))
                     {
                        return SumOfFlowsInConnectedDownstreamPipesOverTime(elementID, scenarioID, uberCount);
                     }
                     return SumOfFlowsInConnectedUpstreamPipesOverTime(elementID, scenarioID, uberCount);
                  }
               }

               // Other boundaries read the field named by fieldTypeName as a full series from the
               // dynamic hydrologic boundary results.
               int boundaryIndex = (int)reader.Header.BoundaryNodeIdToIndexMap[elementID];
               hydFlows = ((SewerGravityEPSOutputReader)reader).DynamicHydrologic.BoundaryNodeDoubleResults(
                  boundaryIndex,
                  reader.CalculateResultFieldIndex(ElementResultType.Boundary, fieldTypeName),
                  false);
            }

            // Type 12 elements that reach here, whatever branch ran, return the downstream
            // pressure-pipe sum instead of hydFlows.
            if (12 == ResultDataConnection.DomainDataSet.DomainElementTypeID(elementID))
            {
               return SumOfFlowsInConnectedDownstreamPipesOverTime(elementID, scenarioID, uberCount);
            }

            // No branch produced a series, so the caller gets a NaN array sized for the scenario.
            if (hydFlows == null)
            {
               return base.NaNDoubleArray(scenarioID);
            }

            //Now perform the conversion from hydraulic time steps to uber time steps by looking up the
            //flow out of the hydraulic result at the requested uber time step, using nans for missing hydraulic results
            //get the translated time steps for the requested scenario, which gives us lookups to the uber time steps that are requested. 
            for (int utsIndex = 0; utsIndex < uberCount; utsIndex++)
            {
               //-1 shows an utsindex without a hyd assoc
               int hydIndex = ((ZendadexResultDataConnection)StormSewerResultDataConnection).GetHydrologicTimeStepIndexFromUberTimeStepIndex(scenarioID, utsIndex);
               if (hydIndex == -1)
               {
                  utsValues[utsIndex] = Double.NaN;
               }
               else
               {
                  utsValues[utsIndex] = hydFlows[hydIndex];

               }
            }
            return utsValues;



         }
         else
         {
            return base.NaNDoubleArray(scenarioID);
         }
      }

      #endregion

      #region - Private Methods -

      /// <summary>
      /// Sums, at one step and in cubic feet per second, the positive flows of pressure pipes that
      /// link into the node; NaN, zero and negative flows are skipped, so with flows 1.5, -0.3 and
      /// NaN the result is 1.5.
      /// </summary>
      private double SumOfFlowsInConnectedUpstreamPipesAtTime(int outfallID, int scenarioID, int activeTimeStep)
      {
         double sum = 0;
         IDomainDataSetSearch domainSetSearch = (IDomainDataSetSearch)ResultDataConnection.DomainDataSet;
         IDomainElementManager pressureMgr = ResultDataConnection.DomainDataSet.DomainElementManager((int)DomainElementType.PressurePipeElementManager);


         // The pressure pipe "BasicFlowResults_Flow" result field is read with its working unit
         // set to cubic feet per second, so the sum is in that unit.
         IResultTimeVariantField resVelo =
            (IResultTimeVariantField)pressureMgr.ResultField("BasicFlowResults_Flow", "BasicFlowResults");
         ((IUnitizedField)resVelo).WorkingUnitIndex = UnitConversionManager.UnitIndex.CFS;

         // Only incoming links are examined, and non-pressure links among them are ignored.
         HmIDCollection connectedDownstreamPipeIDs = domainSetSearch.GetIncomingLinkIDsToNode(outfallID);
         for (int i = 0; i < connectedDownstreamPipeIDs.Count; i++)
         {
            int connectedPipeID = connectedDownstreamPipeIDs[i];
            if ((int)DomainElementType.PressurePipeElementManager == ResultDataConnection.DomainDataSet.DomainElementTypeID(connectedPipeID))
            {
               double value = (double)resVelo.GetValue(connectedPipeID, scenarioID, activeTimeStep);
               if (!Double.IsNaN(value) && (!(value <= 0)))
               {
                  sum += value;
               }
            }

         }

         return sum;
      }

      /// <summary>
      /// Builds a per-uber-step sum of positive inflow from incoming pressure pipes; a NaN from any
      /// pipe at a step makes that step NaN for good, since later additions to NaN stay NaN.
      /// </summary>
      private double[] SumOfFlowsInConnectedUpstreamPipesOverTime(int outfallID, int scenarioID, int uberTimeStepCount)
      {
         // Starts at zero for each step, so steps where every pipe flows zero or backward stay 0.
         double[] sum = new double[uberTimeStepCount];
         IDomainDataSetSearch domainSetSearch = (IDomainDataSetSearch)ResultDataConnection.DomainDataSet;
         IDomainElementManager pressureMgr = ResultDataConnection.DomainDataSet.DomainElementManager((int)DomainElementType.PressurePipeElementManager);


         IResultTimeVariantField resFlow = (IResultTimeVariantField)pressureMgr.ResultField("BasicFlowResults_Flow", "BasicFlowResults");
         ((IUnitizedField)resFlow).WorkingUnitIndex = UnitConversionManager.UnitIndex.CFS;

         HmIDCollection connectedUpstreamPipeIDs = domainSetSearch.GetIncomingLinkIDsToNode(outfallID);

         IField isActiveField = ResultDataConnection.DomainDataSet.FieldManager.DomainElementField("HMIActiveTopologyIsActive", "HMIActiveTopology", "PressurePipe");

         // With no incoming links, the downstream-pipe sum is returned in its place.
         if (connectedUpstreamPipeIDs.Count == 0)
         {
            // Could be a prissurized pipe.
            return SumOfFlowsInConnectedDownstreamPipesOverTime(outfallID, scenarioID, uberTimeStepCount);
         }
         else
         {
            // Summing flow at each pipe connected to the wet well.
            for (int i = 0; i < connectedUpstreamPipeIDs.Count; i++)
            {
               int connectedPipeID = connectedUpstreamPipeIDs[i];
               if ((int)DomainElementType.PressurePipeElementManager == ResultDataConnection.DomainDataSet.DomainElementTypeID(connectedPipeID))
               {
                  // Each pipe series is read for the scenario and indexed up to uberTimeStepCount,
                  // so it must be at least that long.
                  double[] value = (double[])resFlow.GetValuesOverTime(connectedPipeID, scenarioID);
                  for (int timeIndex = 0; timeIndex < uberTimeStepCount; timeIndex++)
                  {
                     if (Double.IsNaN(value[timeIndex]))
                     {
                        sum[timeIndex] = Double.NaN;
                     }
                     else if (value[timeIndex] > 0.0)
                     {
                        // For example, pipes with series [1, NaN] and [2, 3] give [3, NaN].
                        sum[timeIndex] = sum[timeIndex] + value[timeIndex];
                     }
                  }
                  value = null;
               }
            }
         }

         return sum;
      }

      /// <summary>
      /// Per uber step, sums positive flow in active outgoing pressure pipes and the size of
      /// negative flow in incoming pressure pipes, both treated as flow leaving the node.
      /// </summary>
      private double[] SumOfFlowsInConnectedDownstreamPipesOverTime(int wetWellID, int scenarioID, int uberTimeStepCount)
      {
         double[] sum = new double[uberTimeStepCount];
         IDomainDataSetSearch domainSetSearch = (IDomainDataSetSearch)ResultDataConnection.DomainDataSet;
         IDomainElementManager pressureMgr = ResultDataConnection.DomainDataSet.DomainElementManager((int)DomainElementType.PressurePipeElementManager);


         IResultTimeVariantField resFlow = (IResultTimeVariantField)pressureMgr.ResultField("BasicFlowResults_Flow", "BasicFlowResults");
         ((IUnitizedField)resFlow).WorkingUnitIndex = UnitConversionManager.UnitIndex.CFS;

         // Outgoing and incoming links are collected separately because each direction counts a
         // different sign of flow.
         HmIDCollection connectsOutfalll = domainSetSearch.GetOutcomingLinkIDsFromNode(wetWellID);
         HmIDCollection connectsInfalll = domainSetSearch.GetIncomingLinkIDsToNode(wetWellID);
         IField isActiveField = ResultDataConnection.DomainDataSet.FieldManager.DomainElementField("HMIActiveTopologyIsActive", "HMIActiveTopology", "PressurePipe");

         // Summing flow at each pipe connected to the wet well.
         for (int i = 0; i < connectsOutfalll.Count; i++)
         {
            int connectedPipeID = connectsOutfalll[i];
            if ((int)DomainElementType.PressurePipeElementManager == ResultDataConnection.DomainDataSet.DomainElementTypeID(connectedPipeID))
            {
               // Only outgoing pipes are checked for the active-topology flag; inactive ones add
               // nothing.
               bool isActive = (bool)isActiveField.GetValue(connectedPipeID);
               if (isActive)
               {
                  double[] value = (double[])resFlow.GetValuesOverTime(connectedPipeID, scenarioID);
                  for (int timeIndex = 0; timeIndex < uberTimeStepCount; timeIndex++)
                  {
                     if (Double.IsNaN(value[timeIndex]))
                     {
                        sum[timeIndex] = Double.NaN;
                     }
                     else if (value[timeIndex] > 0.0)
                     {
                        // An outgoing pipe at 2.0 plus an incoming pipe at -0.5 gives 2.5 for that
                        // step; an incoming pipe at +1.0 adds nothing.
                        sum[timeIndex] = sum[timeIndex] + value[timeIndex];
                     }
                  }
                  value = null;
               }
            }
         }

         for (int i = 0; i < connectsInfalll.Count; i++)
         {
            int connectedPipeID = connectsInfalll[i];
            if ((int)DomainElementType.PressurePipeElementManager == ResultDataConnection.DomainDataSet.DomainElementTypeID(connectedPipeID))
            {
               double[] value = (double[])resFlow.GetValuesOverTime(connectedPipeID, scenarioID);
               for (int timeIndex = 0; timeIndex < uberTimeStepCount; timeIndex++)
               {
                  if (Double.IsNaN(value[timeIndex]))
                  {
                     sum[timeIndex] = Double.NaN;
                  }
                  else if (value[timeIndex] < 0.0)
                  {
                     // Negative flow in an incoming pipe runs away from the node, so its magnitude
                     // is added.
                     sum[timeIndex] = sum[timeIndex] + (-value[timeIndex]);
                  }
               }
               value = null;
            }
         }

         return sum;
      }

      /// <summary>
      /// Single-step form of the downstream sum: positive outgoing flow plus negated negative
      /// incoming flow, in cubic feet per second; NaN values are skipped rather than spread, and
      /// the active flag is not checked.
      /// </summary>
      private double SumOfFlowsInConnectedDownstreamPipesAtTime(int wetWellID, int scenarioID, int activeTimeStep)
      {
         double sum = 0;
         IDomainDataSetSearch domainSetSearch = (IDomainDataSetSearch)ResultDataConnection.DomainDataSet;
         IDomainElementManager pressureMgr = ResultDataConnection.DomainDataSet.DomainElementManager((int)DomainElementType.PressurePipeElementManager);


         IResultTimeVariantField resVelo =
            (IResultTimeVariantField)pressureMgr.ResultField("BasicFlowResults_Flow", "BasicFlowResults");
         ((IUnitizedField)resVelo).WorkingUnitIndex = UnitConversionManager.UnitIndex.CFS;

         HmIDCollection connectedDownstreamPipeIDs = domainSetSearch.GetOutcomingLinkIDsFromNode(wetWellID);
         HmIDCollection incomingPipes = domainSetSearch.GetIncomingLinkIDsToNode(wetWellID);

         for (int i = 0; i < connectedDownstreamPipeIDs.Count; i++)
         {
            int connectedPipeID = connectedDownstreamPipeIDs[i];
            if ((int)DomainElementType.PressurePipeElementManager == ResultDataConnection.DomainDataSet.DomainElementTypeID(connectedPipeID))
            {
               double value = (double)resVelo.GetValue(connectedPipeID, scenarioID, activeTimeStep);
               if (!Double.IsNaN(value) && (!(value <= 0)))
               {
                  sum += value;
               }
            }

         }


         // sum of the pipes running into the wet well.
         for (int i = 0; i < incomingPipes.Count; i++)
         {
            int connectedPipeID = incomingPipes[i];
            if ((int)DomainElementType.PressurePipeElementManager == ResultDataConnection.DomainDataSet.DomainElementTypeID(connectedPipeID))
            {
               double value = (double)resVelo.GetValue(connectedPipeID, scenarioID, activeTimeStep);
               // Only strictly negative incoming flow counts; zero, positive and NaN values add
               // nothing.
               if (!Double.IsNaN(value) && (!(value >= 0)))
               {
                  sum += -value;
               }
            }

         }

         return sum;
      }

      /// <summary>
      /// Returns a time tolerance for rational hydrographs: half the average spacing of the
      /// connection's time steps, worked out as span divided by twice the count, for example steps
      /// from 0 to 3600 s with 5 entries give 3600 / 10 = 360 s; non-rational hydrographs get NaN.
      /// </summary>
      private double GetFuzzyTimeStepUnificationFactor(int elementID, int scenarioID, bool isRational)
      {
         double returnValue;
         if (isRational)
         {
            double[] hydTimeSteps = ResultDataConnection.TimeStepsInSeconds(scenarioID);
            int hydTimeStepCount = hydTimeSteps.Length;
            returnValue = (hydTimeSteps[hydTimeStepCount - 1] - hydTimeSteps[0]) / (2 * hydTimeStepCount);
         }
         else
         {
            returnValue = Double.NaN;
         }
         return returnValue;
      }

      /// <summary>
      /// A hydrograph counts as rational only when it has exactly four points and its second and
      /// third flows are equal; [0, 5, 5, 0] qualifies, [0, 5, 4, 0] does not.
      /// </summary>
      private bool IsRational(double[] hydflows)
      {
         if (hydflows.Length != 4)
         {
            return false;
         }
         double FlowAtTTH = hydflows[1];
         double FlowAtThreeHalvesTTH = hydflows[2];
         return FlowAtTTH == FlowAtThreeHalvesTTH;
      }

      private bool IsBoundaryElementOutfall(int nodeID)
      {
         //check if nodeID is nodetype
         int nodeType = ResultDataConnection.DomainDataSet.DomainElementTypeID(nodeID);
         // Only elements of the two outfall element types are checked, and they count only when
         // their "BoundaryConditionType" field equals the outfall condition.
         if (nodeType == (int)DomainElementType.OutfallElementManager || nodeType == (int)DomainElementType.OutfallHMWall)
         {
            IField bcTypeField = ResultDataConnection.DomainDataSet.DomainElementManager(nodeType).DomainElementField("BoundaryConditionType", "BoundaryCondition");
            if ((int)bcTypeField.GetValue(nodeID) == (int)BoundaryConditionTypeEnum.Outfall)
            {
               return true;
            }
         }
         return false;
      }

      /// <summary>
      /// Totals flow into an outfall at one step: flows of its incoming links, leaving out the
      /// reader's downstream conduit for the node and pond outlet structures, plus each
      /// contributing catchment's outflow at that step.
      /// </summary>
      private double GetTotalFlowOutResultsFromOutfallBoundaryElement(int elementID, int scenarioID, IGravityOutputReader outputReader, int timeStep)
      {
         HmIDCollection connectedPipeIDs = new HmIDCollection();

         HmIDCollection inletPipesIDs = ((IDomainDataSetSearch)ResultDataConnection.DomainDataSet).GetIncomingLinkIDsToNode(elementID);

         // The conduit the output header lists as downstream of this node is excluded from the
         // incoming links, as the inline comment explains.
         int pipeForNodeToCredit = ((GravityOutputHeaderReader)outputReader.Header).GetNodeDownstreamConduitId(elementID);
         int tempPipeElementID = 0;
         DomainElementType tempDomainElementType;
         int pipeCount = 0;
         if (inletPipesIDs.Count > 0)
         {
            //go through connected pipes to find the one we need to credit and take it out.
            //If that pipe is not there, just count all of them
            for (int pipeIndex = 0; pipeIndex < inletPipesIDs.Count; pipeIndex++)
            {
               tempPipeElementID = inletPipesIDs[pipeIndex];
               tempDomainElementType = (DomainElementType)ResultDataConnection.DomainDataSet.DomainElementTypeID(tempPipeElementID);
               // Only add non flap gates to the country side. Flap gates do not have any BasicFlowResults. 
               if (tempPipeElementID != pipeForNodeToCredit && tempDomainElementType != DomainElementType.PondOutletStructureElementManager)
               {
                  connectedPipeIDs.Add(tempPipeElementID);
                  pipeCount++;
               }
            }
         }

         //Sum
         double totalFlowOut = 0;
         foreach (int pipeid in connectedPipeIDs)
         {
            IResultRecordDataBroker rr =
               ResultDataConnection.ResultRecordDataBroker("BasicFlowResults");
            // Each remaining link's flow is read through the "BasicFlowResults" broker at the
            // requested step; a NaN from any link makes the total NaN.
            totalFlowOut += (double)rr.GetValue(pipeid, scenarioID, "BasicFlowResults_Flow", timeStep);
         }

         //get catchments
         HmIDCollection catchmentIDs = GetCatchmentIDsForElementID(elementID);
         if (catchmentIDs.Count > 0)
         {
            IResultRecordDataBroker rr =
               ResultDataConnection.ResultRecordDataBroker("FlowOutResults");
            for (int i = 0; i < catchmentIDs.Count; i++)
            {
               double[] addCatchmentFlowArray = null;
               // The whole catchment outflow series is fetched and indexed by timeStep, so that
               // step must fall inside the catchment series.
               addCatchmentFlowArray = (double[])rr.GetValuesOverTime(catchmentIDs[i], scenarioID, "FlowOutResults_TotalFlowOut");
               totalFlowOut += addCatchmentFlowArray[timeStep];
            }
         }

         return totalFlowOut;
      }

      /// <summary>
      /// Series form of the outfall total, filtering incoming links the same way as the single-step
      /// version and adding catchment outflow series.
      /// </summary>
      private double[] GetTotalFlowOutResultsOverTimeFromOutfallBoundaryElement(int elementID, int scenarioID, IGravityOutputReader outputReader)
      {
         HmIDCollection connectedPipeIDs = new HmIDCollection();
         HmIDCollection inletPipesIDs = ((IDomainDataSetSearch)ResultDataConnection.DomainDataSet).GetIncomingLinkIDsToNode(elementID);
         int pipeForNodeToCredit = ((GravityOutputHeaderReader)outputReader.Header).GetNodeDownstreamConduitId(elementID);
         int tempPipeElementID = 0;
         DomainElementType tempDomainElementType;
         int pipeCount = 0;
         if (inletPipesIDs.Count > 0)
         {
            //go through connected pipes to find the one we need to credit and take it out.
            //If that pipe is not there, just count all of them
            for (int pipeIndex = 0; pipeIndex < inletPipesIDs.Count; pipeIndex++)
            {
               tempPipeElementID = inletPipesIDs[pipeIndex];
               tempDomainElementType = (DomainElementType)ResultDataConnection.DomainDataSet.DomainElementTypeID(tempPipeElementID);
               // Only add non flap gates to the country side. Flap gates do not have any BasicFlowResults.
               if (tempPipeElementID != pipeForNodeToCredit && tempDomainElementType != DomainElementType.PondOutletStructureElementManager)
               {
                  connectedPipeIDs.Add(tempPipeElementID);
                  pipeCount++;
               }
            }
         }

         // Starts as a NaN array sized for the scenario; it stays all NaN if there are no
         // qualifying links and no catchments.
         double[] totalFlowOut = NaNDoubleArray(scenarioID);
         // With exactly one link, that link's flow series replaces the starting array as is, NaNs
         // included.
         if (connectedPipeIDs.Count == 1)
         {
            HmIDCollection.IHmIDCollectionEnumerator chpEnumerator = connectedPipeIDs.GetEnumerator();
            chpEnumerator.MoveNext();
            int pipeid = chpEnumerator.Current;
            IResultRecordDataBroker rr =
               ResultDataConnection.ResultRecordDataBroker("BasicFlowResults");
            totalFlowOut = (double[])rr.GetValuesOverTime(pipeid, scenarioID, "BasicFlowResults_Flow");
         }
         else
         {
            HmIDCollection.IHmIDCollectionEnumerator chpEnumerator = connectedPipeIDs.GetEnumerator();
            while (chpEnumerator.MoveNext())
            {
               int pipeid = chpEnumerator.Current;
               IResultRecordDataBroker rr =
                  ResultDataConnection.ResultRecordDataBroker("BasicFlowResults");
               //step thru all the time steps and add them to the total
               for (int timeIndex = 0; timeIndex < totalFlowOut.Length; timeIndex++)
               {
                  // With several links, a NaN slot is reset to 0 before each addition, so a NaN
                  // left by one link is replaced by the next link's value; links at 1.0 and 2.5 at
                  // a step give 3.5.
                  if (Double.IsNaN(totalFlowOut[timeIndex]))
                  {
                     totalFlowOut[timeIndex] = 0;
                  }
                  totalFlowOut[timeIndex] += (double)rr.GetValue(pipeid, scenarioID, "BasicFlowResults_Flow", timeIndex);
               }
            }
         }

         //get catchments
         HmIDCollection catchmentIDs = GetCatchmentIDsForElementID(elementID);
         if (catchmentIDs.Count > 0)
         {
            IResultRecordDataBroker rr =
               ResultDataConnection.ResultRecordDataBroker("FlowOutResults");
            for (int i = 0; i < catchmentIDs.Count; i++)
            {
               double[] addCatchmentFlowArray = null;
               addCatchmentFlowArray = (double[])rr.GetValuesOverTime(catchmentIDs[i], scenarioID, "FlowOutResults_TotalFlowOut");
               //step thru all the time steps and add them to the total
               for (int timeIndex = 0; timeIndex < totalFlowOut.Length; timeIndex++)
               {
                  // The same reset lets catchment outflow fill steps that the link sum left as
                  // NaN; catchment arrays must be at least as long as the total array.
                  if (Double.IsNaN(totalFlowOut[timeIndex]))
                  {
                     totalFlowOut[timeIndex] = 0;
                  }
                  totalFlowOut[timeIndex] += addCatchmentFlowArray[timeIndex];
               }
            }
         }


         return totalFlowOut;
      }

      /// <summary>
      /// Finds catchments whose outflow node field equals the given node ID and returns them in a
      /// new collection.
      /// </summary>
      private HmIDCollection GetCatchmentIDsForElementID(int outflowNodeID)
      {
         IDomainElementManager catchmentMgr = ResultDataConnection.DomainDataSet.DomainElementManager((int)DomainElementType.CatchmentElementManager);
         IField outflowNodeField = catchmentMgr.DomainElementField("Hydrologic_OutflowNode", "Hydrologic");

         FilterContextCollection simpleFilter = new FilterContextCollection();
         // The filter compares the catchment outflow node field for equality with the node ID, so
         // only catchments draining directly to this node are selected.
         simpleFilter.Add(outflowNodeField, ComparisonOperator.EqualTo, outflowNodeID);
         HmIDCollection catchments = null;
         HmIDCollection catchmentsCol = null;
         catchmentsCol = (HmIDCollection)catchmentMgr.SelectElementIDs(new SortContextCollection(), simpleFilter);

         catchments = new HmIDCollection(catchmentsCol);

         if (catchments == null)
         {
            catchments = new HmIDCollection();
         }

         return catchments;
      }

      #endregion

      #region - Private Properties -
      /// <summary>
      /// Builds the catchment outflow calculator from the result connection on first use and reuses
      /// that instance afterwards.
      /// </summary>
      Syrofen.CivilStorm.Calculations.Common.CatchmentOutflowResult CatchmentOutflowResult
      {
         get
         {
            if (null == _CatchmentOutflowResult)
            {
               _CatchmentOutflowResult = new Syrofen.CivilStorm.Calculations.Common.CatchmentOutflowResult(ResultDataConnection);
            }
            return _CatchmentOutflowResult;
         }
      }
      #endregion
   }
}
