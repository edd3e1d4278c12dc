/*
 * Writes the lateral-inflow section of the solver input to the shared StreamWriter as "T.S."
 * time-series records, going over every branch and then every loop that the network parser
 * returns. A node's series is its catchment hydrograph from the catchment output reader, its user
 * inflow list, or both summed with HydrographAdditionLibrary. The user inflow list turns fixed
 * loads into flat hydrographs and adds user hydrographs to them. Ponds also add the user inflows
 * of active wet-weather-flow boundary elements that point at them. The ref flag firstNodeWithHydro
 * is passed through every writer so that the section header comes before the first record and
 * later records are separated by a blank line. Pattern loads and infiltration loads are empty
 * virtual hooks here.
 */
using System;
using System.Data;

using System.IO;
using Syrofen.Calculations.Dynamic;
using Syrofen.Calculations.StormSewer;
using Syrofen.Calculations.StormSewer.Library;
using Syrofen.Calculations.Support;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.ModelingObjects.Dynamic;
using Syrofen.Domain.StormSewer;

using Syrofen.Garvivik.Validation;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.LicensingFacade;

namespace Syrofen.Calculations.Dynamic.InputCreator
{
   /// <summary>
   /// Adds hydrograph writing to InputCreatorBase. CreateInput does nothing in this class, so
   /// callers drive the output through InputLateralHydrographInput and use the public counting
   /// methods to size it.
   /// </summary>
   public class HydrographInputCreator : InputCreatorBase
   {
      /// <summary>
      /// Tolerance that CheckIfHydrographCoverWholeSimulation uses when it compares a series' first
      /// and last times with 0 and with the terminate time. For example, a series that starts at
      /// 0.0005 still counts as starting at zero.
      /// </summary>
      private const double SmallValue = 0.001;
      /// <summary>
      /// Time-series type codes. WriteHydrograph and WriteDWFHydrograph write the same values 1, 3
      /// and 5 as literals.
      /// </summary>
      protected const int HydrographType = 1;
      protected const int PatternType = 2;
      protected const int DryWeatherHydrographType = 3;
      protected const int WetWeatherPattern = 4;
      protected const int UpstreamHydrograph = 5;
      /// <summary>
      /// Starts true, and within this class it is only ever cleared, by
      /// CheckIfHydrographCoverWholeSimulation. Once any user hydrograph falls short of the
      /// simulation window it stays false for the rest of this creator's life.
      /// </summary>
      protected bool m_hydrographTimeCoverWholeSimulation=true;
      public HydrographInputCreator(FileCreatorBase fileCreator, InputData inputData, DomainNetworkElementInput networkInput,
                                    SupportElementElementInput supportInput, int scenarioId, StreamWriter sw, IHFLDNetworkParser networkParser, License license)
         : base(fileCreator, inputData, networkInput, supportInput, scenarioId, sw, networkParser, license)
      {
      }

      /// <summary>
      /// Writes nothing here; the hydrograph section comes from InputLateralHydrographInput
      /// instead.
      /// </summary>
      public override void CreateInput()
      {

      }

      /// <summary>
      /// Branches are processed first and loops second. For each one, node hydrographs are written
      /// before conduit infiltration. One firstNodeWithHydro flag is shared across both passes, so
      /// only the very first record of the whole section gets the header line.
      /// </summary>
      public void InputLateralHydrographInput()
      {
         int numberOfBranch = NetworkParser.NumberOfBranches;
         bool firstNodeWithHydro = true;
         // Progress is reported one step per branch only; the loop pass runs after EndTask and
         // reports no steps.
         FileCreator.AddTask(TextManager.Current["hcdi.HydrographInputCreatorAddTaskInputLateralHydrograph"], numberOfBranch);
         for (int brNum = 0; brNum < numberOfBranch; brNum++)
         {
            FileCreator.IncrementTaskStep();

            IHBranch br = NetworkParser.GetBranch(brNum);

            // write node hydrographs
            WriteNodeHydrographsInOneBranch(br, ref firstNodeWithHydro);

            // write conduit infiltration load as time series pattern
            WriteConduitInfiltrationLoadInOneBranch(br, ref firstNodeWithHydro);

         }
         FileCreator.EndTask();

         // write input for loop
         int numOfLoops = NetworkParser.NumberOfLoops;
         for (int loopNum = 0; loopNum < numOfLoops; loopNum++)
         {
            IHBranch br = NetworkParser.GetLoop(loopNum);

            // write node hydrographs
            WriteNodeHydrographsInOneLoop(br, ref firstNodeWithHydro);

            //write conduit infiltration load as time series pattern
            WriteConduitInfiltrationLoadInOneLoop(br, ref firstNodeWithHydro);
         }
      }

      /// <summary>
      /// Writes node indexes 0 to NumberOfNodes-2, which leaves out the branch's last node, except
      /// on storage branches, where the count is raised by one first. For example, with 4 nodes a
      /// normal branch writes indexes 0..2 and a storage outlet branch writes 0..3.
      /// </summary>
      private void WriteNodeHydrographsInOneBranch(IHBranch br, ref bool firstNodeWithHydro)
      {
         int numOfNodesInBranch = br.NumberOfNodes;
         int branchNumber = br.BranchNumber;

         if (br.IsSingleStorageNodeBranch || br.IsStorageOutletBranch)
            numOfNodesInBranch++;

         for (int nodeNum = 0; nodeNum < numOfNodesInBranch - 1; ++nodeNum)
         {
            int nodeId = br.GetNodeID(nodeNum);
            int sectionNumUp = NetworkParser.GetNodeUpStreamSectionNumber(nodeId);

            // A branch whose first node is a cross-section node or a GVF outlet has no upstream
            // section. It is given section 0, which WriteHydrograph writes as type 5 at section 1.
            // Its pattern load hook runs before its hydrograph is written.
            if (nodeNum == 0
                 && (InputData.GetDomainElementType(nodeId) == DomainElementType.CrossSectionNodeElementManager || InputData.GetDomainElementType(nodeId) == DomainElementType.GVFOutlet))
            {
               sectionNumUp = 0;
               WriteCrossSectionNodePatternLoad(nodeId, branchNumber, sectionNumUp, ref firstNodeWithHydro);

            }

            WriteNodeHydrographInput(nodeId, branchNumber, sectionNumUp, ref firstNodeWithHydro);

         }
      }

      /// <summary>
      /// Loops leave out both their first and last node, so a loop of 3 nodes writes only index 1.
      /// Unlike branches, there is no first-node special case.
      /// </summary>
      private void WriteNodeHydrographsInOneLoop(IHBranch br, ref bool firstNodeWithHydro)
      {

         for (int nodeNum = 1; nodeNum < br.NumberOfNodes - 1; ++nodeNum)
         {
            int nodeId = br.GetNodeID(nodeNum);
            int branchNumber = br.BranchNumber;
            int sectionNumUp = NetworkParser.GetNodeUpStreamSectionNumber(nodeId);

            WriteNodeHydrographInput(nodeId, branchNumber, sectionNumUp, ref firstNodeWithHydro);
         }
      }

      /// <summary>
      /// Hook for subclasses; writes nothing in this class.
      /// </summary>
      protected virtual void WriteConduitInfiltrationLoadInOneBranch(IHBranch br, ref bool firstNodeWithHydro)
      {
      }

      protected virtual void WriteConduitInfiltrationLoadInOneLoop(IHBranch br, ref bool firstNodeWithHydro)
      {
      }

      /// <summary>
      /// Virtual so that subclasses can replace per-node writing. The default delegates and
      /// discards the bool saying whether a record was written.
      /// </summary>
      protected virtual void WriteNodeHydrographInput(int nodeId, int branchNumber, int sectionNumUp, ref bool firstNodeWithHydro)
      {

         WriteHydrographForOneNodeInBranchAndLoop(nodeId, branchNumber, sectionNumUp, ref firstNodeWithHydro);
      }

      protected virtual void WriteCrossSectionNodePatternLoad(int nodeId, int branchNumber, int sectionNumUp, ref bool firstNodeWithHydro)
      {
      }


      /// <summary>
      /// Writes a fixed record for branch 2: the branch number, a zero point line, and a line
      /// pairing 0.0 with the terminate time, with blank lines in between.
      /// </summary>
      void WriteZeroUpstreamHydrograph()
      {


         int workingBranchNumber = 2;   // second branch

         SW.WriteLine(workingBranchNumber);
         SW.WriteLine();
         SW.WriteLine("     0.0       0.0");
         SW.WriteLine();
         WriteDoubleLine("     0.0 {0, 9:G}", FileCreator.CalculationSettingInputCreator.CalculationTerminateTime );// time 
      }

      // returns true if there is a wet weather flow or a user inflow
      protected bool GetAllPondWWFs(int pondNodeId, int branchNumber, int sectionNumUp, ref bool firstNodeWithHydro, out double[] inflowTimes, out double[] inflowFlows)
      {
         // Selects the IDs of GVF outlet and junction elements whose BoundaryCondition points at
         // this pond, are active in the topology and are of wet-weather-flow type. It sums their
         // user inflows and then adds the pond's own user inflow. The out arrays stay null and the
         // result is false when none of these has any inflow. Each element's pattern loads are
         // written with the pond's branch and section.
         bool hasPondWWFHydOrCust = false;


         IDomainElementManager bcMan = NetworkInput.DomainDataSet.DomainElementManager((int)DomainElementType.GVFOutlet);
         IDomainElementManager bcManJunction = NetworkInput.DomainDataSet.DomainElementManager((int)DomainElementType.IdahoJunctionElementManager);


         IField pondNodeIdField = bcMan.DomainElementField("BoundaryElementType_ElementID", "BoundaryCondition");
         IField pondNodeIdFieldJunction = bcManJunction.DomainElementField("BoundaryElementType_ElementID", "BoundaryCondition");

         IField isNodeFlagFieldActiveSurcharge = bcMan.DomainElementField("HMIActiveTopologyIsActive", "HMIActiveTopology");
         IField isNodeFlagFieldActiveSurchargeJunction = bcManJunction.DomainElementField("HMIActiveTopologyIsActive", "HMIActiveTopology");

         IField boundaryTypeField = bcMan.DomainElementField("BoundaryConditionType", "BoundaryCondition");
         IField boundaryTypeFieldJunction = bcManJunction.DomainElementField("BoundaryConditionType", "BoundaryCondition");

         FilterContextCollection fcc = new FilterContextCollection();
         FilterContextCollection fccJunction = new FilterContextCollection();
         fcc.Add(pondNodeIdField, ComparisonOperator.EqualTo, pondNodeId);
         fccJunction.Add(pondNodeIdFieldJunction, ComparisonOperator.EqualTo, pondNodeId);
         fcc.Add(isNodeFlagFieldActiveSurcharge, ComparisonOperator.EqualTo, true);
         fccJunction.Add(isNodeFlagFieldActiveSurchargeJunction, ComparisonOperator.EqualTo, true);

         fcc.Add(boundaryTypeField, ComparisonOperator.EqualTo, (int)BoundaryConditionTypeEnum.WetWeatherFlow);
         fccJunction.Add(boundaryTypeFieldJunction, ComparisonOperator.EqualTo, (int)BoundaryConditionTypeEnum.WetWeatherFlow);

         SortContextCollection sc = new SortContextCollection();
         SortContextCollection scJunction = new SortContextCollection();


         IHmIDDelayedCollection hmcol = bcMan.SelectElementIDs(sc, fcc);
         IHmIDDelayedCollection hmcolJunction = bcManJunction.SelectElementIDs(sc, fccJunction);


         // Junction IDs are added first and outlet IDs second, which fixes the order in which
         // their hydrographs enter the running sum.
         HmIDCollection hmidCollectionUnified = new HmIDCollection(hmcol.Count + hmcolJunction.Count);

         foreach (int id in hmcolJunction)
            hmidCollectionUnified.Add(id);

         foreach (int id in hmcol)
            hmidCollectionUnified.Add(id);

         hmcol = null;
         hmcolJunction = null;

         double[] times = null;
         double[] flows = null;
         if (hmidCollectionUnified.Count > 0)
         {
            double[] t, f;

            for (int i = 0; i < hmidCollectionUnified.Count; i++)
            {
               int j = hmidCollectionUnified[i];
               if (HasUserInflowAndGetUserInflowHydrographAndWritePatternLoad(j, branchNumber, sectionNumUp, ref firstNodeWithHydro, out t, out f))
               {
                  hasPondWWFHydOrCust = true;
                  // When the first ID has inflow, zero-filled arrays of that series' length seed
                  // the running sum that AddTwoHydrographs then extends.
                  if (i == 0)
                  {
                     times = new double[t.Length];
                     flows = new double[f.Length];
                  }

                  HydrographAdditionLibrary.AddTwoHydrographs(times, flows, t, f, out times, out flows);

               }
            }
         }

         // Fetches the pond's own user inflow straight into the out arrays. It is added to the
         // boundary sum only when that sum exists and is non-empty. If the pond has no inflow of
         // its own, the boundary sum alone (if any) is returned.
         if (HasUserInflowAndGetUserInflowHydrographAndWritePatternLoad(pondNodeId, branchNumber, sectionNumUp, ref firstNodeWithHydro, out inflowTimes, out inflowFlows))
         {
            if( hasPondWWFHydOrCust && hmidCollectionUnified.Count>0&&times!=null && times.Length>0)
               HydrographAdditionLibrary.AddTwoHydrographs(times, flows, inflowTimes, inflowFlows, out inflowTimes, out inflowFlows);
            hasPondWWFHydOrCust = true;
         }
         else
         {
            if (hasPondWWFHydOrCust)
            {
               inflowTimes = times;
               inflowFlows = flows;
            }
         }


         return hasPondWWFHydOrCust;
      }

      /// <summary>
      /// Builds one node's total inflow. Sheets are skipped; ponds go through GetAllPondWWFs and
      /// other nodes use their own inflow list. The catchment's summed hydrograph is then combined
      /// with that. Returns true only when a non-empty series was actually written.
      /// </summary>
      protected bool WriteHydrographForOneNodeInBranchAndLoop(int nodeId, int branchNumber, int sectionNumUp, ref bool firstNodeWithHydro)
      {
         if (InputData.GetDomainElementType(nodeId) == DomainElementType.Sheet)
            return false;

         double[] pondInflowTimes;
         double[] pondInflowFlows;
         bool hasUserHydro = false;
         if (InputData.GetDomainElementType(nodeId) == DomainElementType.PondElementManager)
         {
            hasUserHydro = GetAllPondWWFs(nodeId, branchNumber, sectionNumUp, ref firstNodeWithHydro, out pondInflowTimes, out pondInflowFlows);
         }
         else
         {
            if (HasUserInflowAndGetUserInflowHydrographAndWritePatternLoad(nodeId, branchNumber, sectionNumUp, ref firstNodeWithHydro, out pondInflowTimes, out pondInflowFlows))
               hasUserHydro = true;
         }

         // catchment hydrograph
         bool hasCatchment;
         double[] catchmentTimes = null;
         double[] catchmentFlows = null;
         if (FileCreator.DrainageMasterCalculator.CatchmentCalculator.CatchmentOutputReader.HasHydrographResults(nodeId, ScenarioId))
         {
            hasCatchment = true;
            // GetSummedHydrograph returns an object array whose item 0 holds the times and item 1
            // holds the flows.
            object[] catHyd = FileCreator.DrainageMasterCalculator.CatchmentCalculator.CatchmentOutputReader.GetSummedHydrograph(nodeId, ScenarioId, true);
            catchmentTimes = (double[])catHyd[0];
            catchmentFlows = (double[])catHyd[1];
         }
         else
         {
            hasCatchment = false;
         }

         // add two hydrographs
         double[] finalInflowTimes = null;
         double[] finalInflowFlows = null;

         // Four cases: catchment only, user only, both summed, or neither. In the last case both
         // final arrays stay null and nothing is written.
         if (hasCatchment && !hasUserHydro)
         {
            finalInflowTimes = catchmentTimes;
            finalInflowFlows = catchmentFlows;
         }
         else if (hasUserHydro && !hasCatchment)
         {
            finalInflowTimes = pondInflowTimes;
            finalInflowFlows = pondInflowFlows;
         }
         else if (hasCatchment && hasUserHydro)
         {
            HydrographAdditionLibrary.AddTwoHydrographs(catchmentTimes, catchmentFlows, pondInflowTimes, pondInflowFlows, out finalInflowTimes, out finalInflowFlows);
         }

         // write hydrographs
         if (finalInflowTimes != null && finalInflowTimes.Length != 0)
         {
            // input hydrograph time            
            WriteHydrograph(branchNumber, sectionNumUp, ref firstNodeWithHydro, finalInflowTimes, finalInflowFlows, false);

            return true;
         }
         else
            return false;
      }

      /// <summary>
      /// Writes one record: the header line when the flag is set, otherwise a blank separator. Then
      /// comes "T.S." with branch, section, point count and type, then one line of flows and one
      /// line of times. Wet-weather series at section 0 become type 5 at section 1, so branch 3,
      /// section 0 with n points is written as branch 3, section 1, n, 5. Dry weather is type 3
      /// with the section unchanged. flows must hold at least times.Length values.
      /// </summary>
      protected void WriteHydrograph(int branchNumber, int sectionNumUp, ref bool firstNodeWithHydro, double[] times, double[] flows,bool isDryWeather)
      {

         int numOfPoints = times.Length;

         if (firstNodeWithHydro)
         {
            SW.WriteLine("Time Series Data (T.S. J/I/NP/TYPE)");
            firstNodeWithHydro = false;
         }
         else
            SW.WriteLine();
         int tsType;
         if (!isDryWeather)
         {
            if (sectionNumUp != 0)
               tsType = 1;
            else
            {
               tsType = 5;
               sectionNumUp = 1;
            }
         }
         else
            tsType = 3;

            SW.WriteLine("T.S. {0, 9:G} {1, 9:G} {2, 9:G} {3, 9:G}", branchNumber, sectionNumUp, numOfPoints, tsType);

         // write flow line
         for (int j = 0; j < numOfPoints; ++j)
            WriteDouble(" {0, 7:g}", flows[j]);
         SW.WriteLine();

         // write time line
         for (int j = 0; j < numOfPoints; j++)
            WriteDouble(" {0, 7:g}", times[j]);
         SW.WriteLine();
      }

      /// <summary>
      /// Same layout as WriteHydrograph, but the type is fixed at 3 and section 0 is written as
      /// given, with no remapping.
      /// </summary>
      protected void WriteDWFHydrograph(int branchNumber, int sectionNumUp, ref bool firstNodeWithHydro, double[] times, double[] flows)
      {

         int numOfPoints = times.Length;

         if (firstNodeWithHydro)
         {
            SW.WriteLine("Time Series Data (T.S. J/I/NP/TYPE)");
            firstNodeWithHydro = false;
         }
         else
            SW.WriteLine();

         // input hydrograph time
         int tsType = 3;
         SW.WriteLine("T.S. {0, 9:G} {1, 9:G} {2, 9:G} {3, 9:G}", branchNumber, sectionNumUp, numOfPoints, tsType);

         // write flow line
         for (int j = 0; j < numOfPoints; j++)
            WriteDouble(" {0, 7:g}", flows[j]);
         SW.WriteLine();

         // write time line
         for (int j = 0; j < numOfPoints; j++)
            WriteDouble(" {0, 7:g}", times[j]);
         SW.WriteLine();
      }

      /// <summary>
      /// Returns false at once when the node's InflowListCount is zero. Otherwise it picks the
      /// inflow list manager and list field for the node type and hands them to
      /// GetUserInflowsHydrographAndWritePatternLoad. It returns true only if that call produced a
      /// times array, so pattern loads can be written even when the result is false.
      /// </summary>
      protected virtual bool HasUserInflowAndGetUserInflowHydrographAndWritePatternLoad(int nodeId, int branchNumber, int sectionNumUp, ref bool firstNodeWithHydro, out double[] inflowTimes, out double[] inflowFlows)
      {
         inflowTimes = null;
         inflowFlows = null;

         DomainElementType nodeType = InputData.GetDomainElementType(nodeId);
       
         ICollectionFieldListManager inflowMan = null;
         IInflowListCollectionField inflowListField=null;

        IField field= NetworkInput.DomainDataSet.DomainElementManager((int)nodeType).DomainElementField("InflowListCount", "InfiltrationAndInflow");
        bool inflowCountGreater0 =(Int32) field.GetValue(nodeId) > 0;
        if (inflowCountGreater0)
         {
            switch (nodeType)
            {
               case DomainElementType.CatchBasinElementManager:
                  CatchBasinElement cb = (CatchBasinElement)NetworkInput.DomainDataSet.CatchBasinElementManager.Element(nodeId);
                  inflowMan = cb.InflowList;
                  inflowListField = (Syrofen.Domain.StormSewer.IInflowListCollectionField)NetworkInput.DomainDataSet.CatchBasinElementManager.InflowListField;
                  break;
               case DomainElementType.ManholeElementManager:
                  ManholeElement mh = (ManholeElement)NetworkInput.DomainDataSet.ManholeElementManager.Element(nodeId);
                  inflowMan = mh.InflowList;
                  inflowListField = (Syrofen.Domain.StormSewer.IInflowListCollectionField)NetworkInput.DomainDataSet.ManholeElementManager.InflowListField;
                  break;
               case DomainElementType.PondElementManager:
                  PondElement pond = (PondElement)NetworkInput.DomainDataSet.PondElementManager.Element(nodeId);
                  inflowMan = pond.InflowList;
                  inflowListField = (Syrofen.Domain.StormSewer.IInflowListCollectionField)NetworkInput.DomainDataSet.PondElementManager.InflowListField;
                  break;
               // Junctions and GVF outlets are read through the generic field: the list field is
               // looked up by name, and its value for the node is the list manager.
               case DomainElementType.IdahoJunctionElementManager:
               case DomainElementType.GVFOutlet:
                  inflowListField = (IInflowListCollectionField)NetworkInput.DomainDataSet.DomainElementManager((int)nodeType).DomainElementField("InflowList", "InfiltrationAndInflow");
                  inflowMan = (ICollectionFieldListManager)inflowListField.GetValue(nodeId);
                  break;
               case DomainElementType.CrossSectionNodeElementManager:
                  CrossSectionNodeElement swj = (CrossSectionNodeElement)NetworkInput.DomainDataSet.CrossSectionNodeElementManager.Element(nodeId);
                  inflowMan = swj.InflowList;
                  inflowListField = (Syrofen.Domain.StormSewer.IInflowListCollectionField)NetworkInput.DomainDataSet.CrossSectionNodeElementManager.InflowListField;
                  break;
               case DomainElementType.WWTP:
                  WetWellElement ww = (WetWellElement)NetworkInput.DomainDataSet.WetWellElementManager.Element(nodeId);
                  inflowMan = ww.InflowList;
                  inflowListField = (Syrofen.Domain.StormSewer.IInflowListCollectionField)NetworkInput.DomainDataSet.WetWellElementManager.InflowListField;
                  break;

               // Sheets never contribute user inflow.
               case DomainElementType.Sheet:
                  return false;
            }

            GetUserInflowsHydrographAndWritePatternLoad(
                nodeId, nodeType, branchNumber, sectionNumUp,
                inflowListField, inflowMan,
                ref firstNodeWithHydro, out inflowTimes, out inflowFlows);

            //if no usefull information has been written out, returns false
            if (inflowTimes != null)
               return true;
            else
               return false;
         }
         else
            return false;
      }

      /// <summary>
      /// Walks the node's inflow list in order. Fixed loads are added as constant flow over a zero
      /// series that runs from 0 to the terminate time. User hydrographs are read in hours and
      /// cubic feet per second and summed in. Every other inflow type goes to
      /// WriteInflowPatternLoad and leaves the returned arrays untouched.
      /// </summary>
      protected void GetUserInflowsHydrographAndWritePatternLoad(int nodeId, DomainElementType nodeType, int branchNumber, int sectionNumUp,
          IInflowListCollectionField inflowListField, ICollectionFieldListManager inflowMan,
          ref bool firstNodeWithHydro, out double[] inflowTimes, out double[] inflowFlows)
      {
         inflowTimes = null;
         inflowFlows = null;

         IField userHydFieldID = inflowMan.Field("HydrographLoadType_HydrographIndex");
         for (int i = 0; i < inflowMan.Count; i++)
         {
            IField inflowTypeField = inflowMan.Field("InflowType");
            InflowTypeEnum inflowType = (InflowTypeEnum)inflowTypeField.GetValue(i);
            int hydNum = (int)userHydFieldID.GetValue(i);
            switch (inflowType)
            {
               case InflowTypeEnum.FixedLoadType: // fixed load

                  // A constant load needs a base series to add onto. If none exists yet, a
                  // two-point zero series spanning the whole run is created first.
                  if (inflowTimes == null)
                  {
                     CreateZeroHydrograph(out inflowTimes, out inflowFlows);
                  }

                  IField loadValueFieldID = inflowMan.Field("FixedLoadType_FixedLoad");
                  ((IUnitizedField)loadValueFieldID).WorkingUnitIndex = UnitConversionManager.UnitIndex.CubicFeetPerSecond;
                  double val = (double)loadValueFieldID.GetValue(i);

               
                     if(FileCreator.ValidateDetailedData)
                  InflowValidation.ValidateFixedLoad(ScenarioId, nodeType,nodeId,
                      InputData, val, FileCreator.UserNotificationList,
                     FileCreator.NumericFormatterMap,true);

                  HydrographAdditionLibrary.AddHydrographAndFixedFlow(inflowTimes, inflowFlows, val, FileCreator.CalculationSettingInputCreator.CalculationTerminateTime, out inflowTimes, out inflowFlows);

                  break;

               case InflowTypeEnum.HydrographLoadType:
                  // The row's hydrograph index selects which stored hydrograph field belongs to
                  // this inflow entry.
                  IField idField = inflowListField.GetHydrographFieldFor(nodeId, hydNum);
                  ICollectionFieldListManager hydMan = (ICollectionFieldListManager)idField.GetValue(nodeId);
                  IField timeField = hydMan.Field("InflowHydrographList_HydrographTime");
                  ((IUnitizedField)timeField).WorkingUnitIndex = UnitConversionManager.UnitIndex.Hours;
                  IField flowField = hydMan.Field("InflowHydrographList_HydrographFlow");
                  ((IUnitizedField)flowField).WorkingUnitIndex = UnitConversionManager.UnitIndex.CubicFeetPerSecond;
                  int tsCount = hydMan.Count;

                  System.Collections.IDictionary dicTime = timeField.GetValues();
                  System.Collections.IDictionary dicFlow = flowField.GetValues();

                  // Times and flows are read from two separate dictionaries into arrays that are
                  // then paired by position.
                  double[] time = ValidationUtility.GetValuesFromHashtable(dicTime);
                  double[] flow = ValidationUtility.GetValuesFromHashtable(dicFlow);

                  // Only user hydrographs affect the coverage flag; fixed loads are added over a
                  // series that already spans the run.
                  CheckIfHydrographCoverWholeSimulation(time);

                  if (FileCreator.ValidateDetailedData)
                     InflowValidation.ValidateHydrograph(ScenarioId,
                        HydrographLoadTypeEnum.Inflow, nodeId, time,
                        flow, FileCreator.UserNotificationList,
                        FileCreator.NumericFormatterMap,true);

                  HydrographAdditionLibrary.AddTwoHydrographs(inflowTimes, inflowFlows, time, flow, out inflowTimes, out inflowFlows);
                  break;

               default:
                  WriteInflowPatternLoad(inflowMan, nodeId, i, branchNumber, sectionNumUp, ref firstNodeWithHydro);
                  break;
            }
         }

      }

      /// <summary>
      /// Extends a series by one point at the terminate time that repeats the last flow. For
      /// example, times {0, 2} and flows {1, 3} with terminate time 6 become {0, 2, 6} and {1, 3,
      /// 3}. The input needs at least one point.
      /// </summary>
      protected void AppendHydrographToTotalSimulationTime( ref double[] hydrographTimes, ref double[] hydrographFlows)
      {
         int len = hydrographTimes.Length;
            double[] tms = new double[len + 1];
            double[] flw = new double[len + 1];
            for (int k = 0; k < len; k++)
            {
               tms[k] = hydrographTimes[k];
               flw[k] = hydrographFlows[k];
            }

            tms[len] = FileCreator.CalculationSettingInputCreator.CalculationTerminateTime;
            flw[len] = hydrographFlows[len - 1];

            hydrographTimes = tms;
            hydrographFlows = flw;
      }

      /// <summary>
      /// Clears the coverage flag when a non-empty series starts after SmallValue or ends before
      /// the terminate time minus SmallValue. With terminate time 24, a series spanning 0..23.5
      /// clears it, while 0..23.9995 does not. Null or empty input leaves the flag unchanged.
      /// </summary>
      protected void CheckIfHydrographCoverWholeSimulation(double[] hydrographTimes)
      {

         if (hydrographTimes != null)
         {
            int count = hydrographTimes.Length;
            if (count > 0)
            {
               if ( hydrographTimes[0] > SmallValue||hydrographTimes[count-1]< FileCreator.CalculationSettingInputCreator.CalculationTerminateTime- SmallValue)
               m_hydrographTimeCoverWholeSimulation = false;
            }
            
         }
      }


      /// <summary>
      /// Two points, at 0 and at the terminate time, both with zero flow.
      /// </summary>
      protected void CreateZeroHydrograph(out double[] inflowTimes, out double[] inflowFlows)
      {
         inflowTimes = new double[] { 0, FileCreator.CalculationSettingInputCreator.CalculationTerminateTime };
         inflowFlows = new double[] { 0, 0 };
      }

      protected virtual void WriteInflowPatternLoad(ICollectionFieldListManager inflowMan, int nodeId, int index, int branchNumber, int sectionNumUp, ref bool firstNodeWithHydro)
      {
      }

      /// <summary>
      /// Counts a branch's inflow records over the same node range that
      /// WriteNodeHydrographsInOneBranch writes, including the extra node on storage branches.
      /// </summary>
      public int GetLateralFlowNumberOfBranch(IHBranch br)
      {
         int numOfNodesInBranch = br.NumberOfNodes;

         if (br.IsSingleStorageNodeBranch || br.IsStorageOutletBranch)
            numOfNodesInBranch++;

         return GetLateralFlowNumberOfBranchAndLoop(br, 0, numOfNodesInBranch);
      }

      /// <summary>
      /// A node is counted once if it has catchment hydrograph results or, failing that, a
      /// non-empty user inflow list.
      /// </summary>
      protected virtual int GetLateralFlowNumberOfBranchAndLoop(IHBranch br, int startNodeIndex, int numOfNodes)
      {
         int branchNumber = 0;
         for (int nodeNum = startNodeIndex; nodeNum < numOfNodes - 1; ++nodeNum)
         {
            int nodeId = br.GetNodeID(nodeNum);
            if (nodeNum > 0 ||
                (nodeNum == 0 && (InputData.GetDomainElementType(nodeId) != DomainElementType.CrossSectionNodeElementManager
                                || InputData.GetDomainElementType(nodeId) != DomainElementType.GVFOutlet)))
            {
               if (FileCreator.DrainageMasterCalculator.CatchmentCalculator.CatchmentOutputReader.HasHydrographResults(nodeId, ScenarioId))
                  branchNumber++;
               else if (CheckIfThereIsUserInputFlow(nodeId))
                  ++branchNumber;
            }
         }
         return branchNumber;
      }

      /// <summary>
      /// Only node types that carry an InflowListCount field are checked; every other type returns
      /// false.
      /// </summary>
      protected virtual bool CheckIfThereIsUserInputFlow(int nodeId)
      {
         DomainElementType nodeType = InputData.GetDomainElementType(nodeId);
         switch (nodeType)
         {
            case DomainElementType.ManholeElementManager:
            case DomainElementType.CatchBasinElementManager:
            case DomainElementType.PondElementManager:
            case DomainElementType.CrossSectionNodeElementManager:
            case DomainElementType.WWTP:
            case DomainElementType.IdahoJunctionElementManager:
            case DomainElementType.GVFOutlet:
               IField countField = NetworkInput.DomainDataSet.DomainElementManager((int) nodeType).DomainElementField("InflowListCount", "InfiltrationAndInflow");
               return ((int)countField.GetValue(nodeId) > 0);
         }
         return false;
      }


      /// <summary>
      /// Starts from index 1, matching loop writing, which leaves out the first node and, through
      /// the loop bound, the last.
      /// </summary>
      public int GetLateralFlowNumberOfLoop(IHBranch br)
      {
         int numOfNodesInBranch = br.NumberOfNodes;

         return GetLateralFlowNumberOfBranchAndLoop(br, 1, numOfNodesInBranch);
      }

      public virtual void WriteAllUsedPatterns()
      {
      }

      public bool HydrographTimeCoverWholeSimulation
      {
         get
         {
            return m_hydrographTimeCoverWholeSimulation;
         }
      }

      /// <summary>
      /// Nothing to release beyond what the base clears.
      /// </summary>
      public override void Dispose()
      {
         base.Dispose();
      }

   }



}
