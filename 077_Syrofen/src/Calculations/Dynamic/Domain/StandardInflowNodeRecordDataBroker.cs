/*
 * Serves per-node inflow, local inflow and outflow results for a dynamic flow simulation. It
 * combines node and link results from the scenario's output reader, start-section discharges from
 * the sectional link broker, pond and local inflow calculators, and catchment hydrographs.
 * GetValue and GetValuesOverTime first decide whether an element has results, then dispatch on the
 * field name and element type to per-step or whole-series helpers. Series for junction-type nodes
 * are built by calling the per-step helper once per time step. The direction GetLandaVioion
 * reports for a link at a step decides whether its discharge counts toward a node's inflow or
 * outflow. Connected links, the calculators and the has-local-inflow field are created lazily and
 * cached on the instance.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using Syrofen.Support.Support;
using Syrofen.Support.NumericalMethods;

using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Calculations.Dynamic.OutputReader;

using Syrofen.Calculations.Support;
using Syrofen.Calculations.StormSewer;
using Syrofen.Calculations.StormSewer.Support;
using Syrofen.CivilStorm.Calculations;

namespace Syrofen.Calculations.Dynamic.Domain
{
  public class StandardInflowNodeRecordDataBroker : FLDResultRecordDataBrokerBase
  {
    #region Private Members

    /// <summary>
    /// Lazily created by the LocalInflowResult property and dropped by Close, so the next use after
    /// Close builds a new calculator.
    /// </summary>
    private CalculatedLocalInflowResult m_LocalInflowResult = null;
    /// <summary>
    /// Lazily created by the PondOutflowResult property for pond outflow and dropped by Close.
    /// </summary>
    private CalculatedPondOutflowResult m_PondOutflowResult = null;
    /// <summary>
    /// Result field read by GetHasLocalInflow; it is resolved once and, unlike the other caches, is
    /// not cleared by Close.
    /// </summary>
    private IField m_HasLocalInflowField;
    /// <summary>
    /// Outgoing link ids per (scenario, element) key, filled by FindConnectedLinks together with
    /// m_StopLinks.
    /// </summary>
    private Hashtable m_StartLinks;
    /// <summary>
    /// Incoming link ids per (scenario, element) key; FindConnectedLinks checks only this table,
    /// because both tables are always written together.
    /// </summary>
    private Hashtable m_StopLinks;
    /// <summary>
    /// Key object for the two link tables, replaced only when the requested scenario or element
    /// differs from the last one.
    /// </summary>
    private Pair m_Pair = new Pair(0,0);
    #endregion

    #region Constructor
    /// <summary>
    /// Binds the broker to the "InflowNodeResults" result record type on the given connection.
    /// </summary>
    public StandardInflowNodeRecordDataBroker(FLDResultDataConnection resultDataConnection) 
      : base(resultDataConnection, "InflowNodeResults")
    { 
    }
    #endregion
    #region Overrides

    protected override bool GetMinMaxValues(int scenarioID, HmIDCollection ids, string fieldTypeName, HmIDCollection domainElementTypeIDs, ref double max, ref double min)
    {
      // Only total outflow has a min/max here; every other field name leaves max and min untouched
      // and returns false.
      bool retVal = false;      
      if(fieldTypeName == "InflowNodeResults_TotalOutflowResult")
      {
        // The time indices of the extremes are computed but discarded, since the override
        // signature has no place for them.
        int maxTimeIndex, minTimeIndex;
        retVal = GetTotalOutflowMinMax(scenarioID, ids, out max, out min, out maxTimeIndex, out minTimeIndex);
      }

      return retVal;
    }

    /// <summary>
    /// Single-element variant that wraps the id in a collection and lets the base class derive the
    /// extremes from the over-time series, rather than using the topology-based sweep below.
    /// </summary>
    public bool GetTotalOutflowMinMax(int scenarioID, int elementId, out double max, out double min, out int maxTimeIndex, out int minTimeIndex)
    {
      HmIDCollection helpCollection = new HmIDCollection(new int[] { elementId });

      return base.GetMinMaxFromOverTimeMethods(scenarioID, helpCollection, "InflowNodeResults_TotalOutflowResult", out max, out min, out maxTimeIndex, out minTimeIndex);
    }

    /// <summary>
    /// Sweeps every time step and every node in ids, computing for each a total of discharge
    /// leaving the node, and keeps the overall largest and smallest totals with the steps where
    /// they occur. Extremes are taken across all nodes together, not per node.
    /// </summary>
    public bool GetTotalOutflowMinMax(int scenarioID, HmIDCollection ids, out double max, out double min, out int maxTimeIndex, out int minTimeIndex)
    {
      // Seeding max with MinValue and min with MaxValue makes the first computed total replace
      // both.
      max = double.MinValue;
      min = double.MaxValue;
      maxTimeIndex = 0;
      minTimeIndex = 0;

      DWOutputReader reader = this.FLDResultDataConnection.OutputReader(scenarioID);
      IResultRecordDataBroker sectionalBroker = this.FLDResultDataConnection.ResultRecordDataBroker("SectionalLinkResults");

      // Discharges are fetched only for pipes, conduits and small culverts, so every link looked
      // up in allDischarges below must be one of these types.
      HmIDCollection nodeLinkIds = FLDResultDataConnection.DomainDataSet.DomainElementManager((int)DomainElementType.Pipe).ElementIDs();
      nodeLinkIds.AddRange(FLDResultDataConnection.DomainDataSet.DomainElementManager((int)DomainElementType.ConduitElementManager).ElementIDs());
      nodeLinkIds.AddRange(FLDResultDataConnection.DomainDataSet.DomainElementManager((int)DomainElementType.SmallCulvert).ElementIDs());

      IHmIDToObjectDictionary allInLinks, allOutLinks;
      // Incoming and outgoing links for all nodes are resolved once here, not per time step.
      FLDResultLibrary.GetTopologyForAllNodes(FLDResultDataConnection.DomainDataSet, scenarioID, out allInLinks, out allOutLinks);

      CalculatedPondOutflowResult cpoResult = null;

      for (int j = 0; j < reader.Footer.NumberOfTimeSteps; j++)
      {
        // One call per time step returns the start-section discharge of every link in nodeLinkIds,
        // keyed by link id.
        IDictionary allDischarges = sectionalBroker.GetValuesForElementIDs(nodeLinkIds, scenarioID, "SectionalLinkResults_StartSection_Discharge", j);

        for (int i = 0; i < ids.Count; i++)
        {
          int nodeId = ids[i];
          double totalInflow = 0;
          HmIDCollection outcomingLinkIds = null; ;
          HmIDCollection incomingLinkIds = null; ;
          // Ponds take their links from the pond outflow calculator instead of the general
          // topology: its outflow-gate links are treated as outgoing and its tailwater links as
          // incoming.
          if (FLDResultDataConnection.DomainDataSet.DomainElementTypeID(nodeId) == (int)(DomainElementType.PondElementManager))
          {
            // The calculator is built on the first pond met and then reused for all later ponds
            // and time steps in this call; its reader, alternative ids and fields are set before
            // any bounding links are read.
            if (cpoResult == null)
            {
              cpoResult = new CalculatedPondOutflowResult(FLDResultDataConnection.DomainDataSet);
              cpoResult.DWOutReader = reader;
              cpoResult.InitalizeAlternativeIDs(scenarioID);
              cpoResult.InitializeFields();
            }
            HmIDCollection tailwaterId, outfltGateID, stopId;
            cpoResult.GetBoundingLinks(nodeId, scenarioID, out tailwaterId, out outfltGateID, out stopId);

            outcomingLinkIds = outfltGateID;
            incomingLinkIds = tailwaterId;
          }
          else
          {
            outcomingLinkIds = (HmIDCollection)allOutLinks[nodeId];
          }

          // Positive discharge on an outgoing link leaves the node; negative values are ignored
          // here. Gutter links are skipped in both loops.
          if (outcomingLinkIds != null)
          {
            for (int m = 0; m < outcomingLinkIds.Count; m++)
            {
              int linkId = outcomingLinkIds[m];
              if (FLDResultDataConnection.DomainDataSet.DomainElementTypeID(linkId) != (int)DomainElementType.GutterLinkElementManager)
              {
                double flowVal = (double)allDischarges[linkId];
                if (flowVal > 0)
                {
                  totalInflow += flowVal;
                }
              }
            }
          }

          // Only non-ponds are overwritten here, so a pond keeps the tailwater links chosen above.
          if (FLDResultDataConnection.DomainDataSet.DomainElementTypeID(nodeId) != (int)DomainElementType.PondElementManager)
          {
            incomingLinkIds = (HmIDCollection)allInLinks[nodeId];
          }

          // Negative discharge on an incoming link means flow running back out of the node, so its
          // magnitude is added. Example: outgoing links at +3 and −1 and incoming links at −0.5
          // and +2 give 3 + 0.5 = 3.5.
          if (incomingLinkIds != null)
          {
            for (int k = 0; k < incomingLinkIds.Count; k++)
            {
              int linkId = incomingLinkIds[k];
              if (FLDResultDataConnection.DomainDataSet.DomainElementTypeID(linkId) != (int)DomainElementType.GutterLinkElementManager)
              {
                double flowVal = (double)allDischarges[linkId];
                if (flowVal < 0)
                {
                  totalInflow -= flowVal;
                }
              }
            }
          }

          // The strict comparisons keep the earliest time step when the same total repeats.
          if (totalInflow > max)
          {
            maxTimeIndex = j;
            max = totalInflow;
          }
          if (totalInflow < min)
          {
            minTimeIndex = j;
            min = totalInflow;
          }

        }
      }

      // Max still at MinValue means nothing was evaluated, for example no ids or no time steps,
      // and both results are reported as 0. The method returns true in every case.
      if (max == double.MinValue)
      {
        max = min = 0;
      }
      return true;
    }

    /// <summary>
    /// An element is answered when the reader is open, knows the node and has it in its node index
    /// map, or when it is an outfall, standard structure, junction or channel regardless of the
    /// reader. Any other element yields NaN.
    /// </summary>
    public override object GetValue(int elementID, int scenarioID, string fieldTypeName, int timeStep)
    {
      DWOutputReader reader = this.FLDResultDataConnection.OutputReader(scenarioID);
      DomainElementType dmt = (DomainElementType) FLDResultDataConnection.DomainDataSet.DomainElementTypeID(elementID);
      bool isChannel = dmt == DomainElementType.ChannelElementManager;
      if ((reader.IsOpen() && reader.IsNodeValid(elementID) && reader.ElementIDIndexMap.NodeIdNodeIndexMap.Contains(elementID)) ||
        (dmt == DomainElementType.OutfallElementManager) || (dmt == DomainElementType.StandardStructure) || (dmt == DomainElementType.JunctionNode) || isChannel)
      {
        // A field name not listed here throws IndexOutOfRangeException rather than returning a
        // value.
        switch (fieldTypeName)
        {
          case ("InflowNodeResults_TotalInflowResult"):
            return GetTotalInflow(elementID, scenarioID, timeStep);
          case ("InflowNodeResults_TotalLocalInflowResult"):
            return GetLocalInflow(elementID, scenarioID, timeStep);
          case ("InflowNodeResults_TotalOutflowResult"):
            return GetTotalOutflow(elementID, scenarioID, timeStep);
          case ("InflowNodeResults_HasLocalInflow"):
            return GetHasLocalInflow(elementID);
          default:
            throw (new IndexOutOfRangeException());
        }
      }
      else
      {
        return double.NaN;
      }
    }

    /// <summary>
    /// Uses the same eligibility test as GetValue. The has-local-inflow flag has no series form and
    /// falls through to the exception.
    /// </summary>
    public override Array GetValuesOverTime(int elementID, int scenarioID, string fieldTypeName)
    {
      DWOutputReader reader = this.FLDResultDataConnection.OutputReader(scenarioID);

      DomainElementType dmt = (DomainElementType) FLDResultDataConnection.DomainDataSet.DomainElementTypeID(elementID);
      bool isChannel = dmt == DomainElementType.ChannelElementManager;
      if ((reader.IsOpen() && reader.IsNodeValid(elementID) && reader.ElementIDIndexMap.NodeIdNodeIndexMap.Contains(elementID)) ||
        (dmt == DomainElementType.OutfallElementManager) || (dmt == DomainElementType.StandardStructure) || (dmt == DomainElementType.JunctionNode) || isChannel)
      {
        switch (fieldTypeName)
        {
          case ("InflowNodeResults_TotalInflowResult"):
            return GetTotalInflowOverTime(elementID, scenarioID);
          case ("InflowNodeResults_TotalLocalInflowResult"):
            double[] timeStepsManual = FLDResultDataConnection.TimeStepsInSeconds(scenarioID);
            // Local inflow is solved directly on the scenario's time axis in seconds.
            return LocalInflowResult.Solve(elementID, scenarioID, timeStepsManual);
          case ("InflowNodeResults_TotalOutflowResult"):
            return GetTotalOutflowOverTime(elementID, scenarioID);
          default:
            throw (new IndexOutOfRangeException());
        }
      }
      else
      {
        // Ineligible elements get a NaN series from the base class, not null.
        return NaNDoubleArray(scenarioID);
      }
    }

    /// <summary>
    /// Releases the calculators and connected-link caches. The has-local-inflow field and the
    /// current pair key survive, and the scenario id is not used to clear only one scenario.
    /// </summary>
    public override void Close(int scenarioID)
    {
      m_PondOutflowResult = null;
      m_LocalInflowResult = null;
      m_StartLinks = m_StopLinks = null;
    }

    #endregion

    #region Private functions
    /// <summary>
    /// Chooses the inflow source by element type: outfalls use the outfall balance, junctions sum
    /// links flowing in, channels report only their local inflow, and all other types read the
    /// simulator's total flow to node.
    /// </summary>
    private double GetTotalInflow(int elementID, int scenarioID, int timeStep)
    {
      DWOutputReader reader = this.FLDResultDataConnection.OutputReader(scenarioID);

      DomainElementType dmt = (DomainElementType)FLDResultDataConnection.DomainDataSet.DomainElementTypeID(elementID);
      if (dmt == DomainElementType.OutfallElementManager) //Outfall
      {
        return GetTotalOutfallInflowOutflow(timeStep, elementID, scenarioID, reader); 
      }
      else if(dmt == DomainElementType.JunctionNode)
      {
        return GetTotalInflowToNode(elementID, scenarioID, timeStep);
      }
      else if(dmt == DomainElementType.ChannelElementManager)
      {
        if (GetHasLocalInflow(elementID))
        {
          // The step index is converted to a time in seconds because the local inflow calculator
          // is queried by time; a channel without local inflow reports 0, not NaN.
          return LocalInflowResult.Solve(elementID, scenarioID, FLDResultDataConnection.TimeStepsInSeconds(scenarioID)[timeStep]);
        }
        return 0;
      }
      else 
      {
        return (double)reader.NodeResults.GetDoubleNodeResult(timeStep, elementID, NodeResultFields.TotalFlowToNode);
      }
    }

    /// <summary>
    /// Series counterpart of GetTotalInflow with the same type dispatch. Junction series are
    /// assembled step by step, and a channel without local inflow gets a zero array as long as the
    /// time axis.
    /// </summary>
    private double[] GetTotalInflowOverTime(int elementID, int scenarioID)
    {
      DWOutputReader reader = this.FLDResultDataConnection.OutputReader(scenarioID);

      DomainElementType dmt = (DomainElementType)FLDResultDataConnection.DomainDataSet.DomainElementTypeID(elementID);
      if (dmt == DomainElementType.OutfallElementManager) //Outfall
      {
        return GetTotalOutfallInflowOutflowOverTime(elementID, scenarioID, reader); 
      }
      else if(dmt == DomainElementType.JunctionNode)
      {
        return GetTotalInflowToNodeOverTime(elementID, scenarioID);
      }
      else if(dmt == DomainElementType.ChannelElementManager)
      {
          double[] totalInflow;
          if (GetHasLocalInflow(elementID))
          {
          totalInflow = LocalInflowResult.Solve(elementID, scenarioID, FLDResultDataConnection.TimeStepsInSeconds(scenarioID));
          }
          else
          {
            totalInflow = new double[FLDResultDataConnection.TimeStepsInSeconds(scenarioID).Length];
          }
          return totalInflow;
      }
      else 
      {
        return reader.NodeResults.GetDoubleNodeResultOverTime(elementID, NodeResultFields.TotalFlowToNode);
      }
    }

    /// <summary>
    /// Net balance at an outfall for one step, built from end-section link flows, gutter
    /// capacities, local inflow and any catchment hydrograph. Example: an incoming pipe at 2.0, an
    /// outgoing pipe at 0.5 and a gutter with capacity −0.3 give 2.0 − 0.5 + 0.3 = 1.8 before local
    /// and catchment terms.
    /// </summary>
    private double GetTotalOutfallInflowOutflow(int timeStep, int elementID, int scenarioID, DWOutputReader reader)
    {
      IScenario scenario = (IScenario)FLDResultDataConnection.DomainDataSet.ScenarioManager.Element(scenarioID);
      int alternativeID = scenario.AlternativeID((int)AlternativeType.FlowBasedLinear);
      IDomainDataSet dds = FLDResultDataConnection.DomainDataSet;
      HmIDCollection outgoingConnectedLinks, incomingConnectedLinks;
      FindConnectedLinks(elementID, scenarioID, out outgoingConnectedLinks, out incomingConnectedLinks);
      HmIDCollection incoming = incomingConnectedLinks;
      HmIDCollection outgoing = outgoingConnectedLinks;
      double totalOutflow = 0;
      // Incoming pipes, conduits and small culverts add their end-section flow. Gutters add the
      // magnitude of their capacity; other link types contribute nothing.
      for (int i = 0; i < incoming.Count; i++)
      {
        int id = incoming[i];
        switch ((DomainElementType)dds.DomainElementTypeID(id))
        {
          case (DomainElementType.ConduitElementManager):case (DomainElementType.Pipe):case (DomainElementType.SmallCulvert):
            {
              // This continue skips to the next link in the loop, so links the reader does not
              // know are left out of the balance.
              if (!reader.IsLinkValid(id))
              {
                continue;
              }
              totalOutflow += (double)reader.LinkResults.GetDoubleLinkResult(timeStep, id, SectionResultFields.Flow, SectionPositions.EndSection);
            }
            break;
          case (DomainElementType.GutterLinkElementManager):
            if (!reader.IsLinkValid(id))
            {
              continue;
            }
            totalOutflow += Math.Abs((double)reader.LinkResults.GetDoubleGutterResult(timeStep, id, GutterResultFields.GutterResults_Capacity));
            break;
          default: //PA, etc
            totalOutflow += 0;
            break;
        }
      }
      // Outgoing pipes, conduits and small culverts subtract their end-section flow, but gutters
      // still add their capacity magnitude as on the incoming side.
      for (int i = 0; i < outgoing.Count; i++)
      {
        int id = outgoing[i];
        switch ((DomainElementType)dds.DomainElementTypeID(id))
        {
          case (DomainElementType.ConduitElementManager):case (DomainElementType.Pipe):case (DomainElementType.SmallCulvert):
            {
              if (!reader.IsLinkValid(id))
              {
                continue;
              }
              totalOutflow -= (double)reader.LinkResults.GetDoubleLinkResult(timeStep, id, SectionResultFields.Flow, SectionPositions.EndSection);
            }
            break;
          case (DomainElementType.GutterLinkElementManager):
            if (!reader.IsLinkValid(id))
            {
              continue;
            }
            totalOutflow += Math.Abs((double)reader.LinkResults.GetDoubleGutterResult(timeStep, id, GutterResultFields.GutterResults_Capacity));
            break;
          default: //PA, etc
            totalOutflow += 0;
            break;
        }
      }
      // Local inflow is added as a magnitude, so a negative solved value still increases the
      // total.
      if (GetHasLocalInflow(elementID))
      {
        totalOutflow += Math.Abs(LocalInflowResult.Solve(elementID, scenarioID, 
          FLDResultDataConnection.TimeStepsInSeconds(scenarioID)[timeStep]));
      }

      // When the catchment reader has a summed hydrograph for this element, it is resampled onto
      // the scenario's time steps and only the value at the requested index is used.
      ICatchmentOutputReader cor = FLDResultDataConnection.DMWHydrographOutputReader(scenarioID);
      if (cor.HasResults(elementID, scenarioID))
      {
        double[] timeSteps = FLDResultDataConnection.TimeStepsInSeconds(scenarioID);
        double timeStep2 = timeSteps[1] - timeSteps[0];

        Object[] hyd = cor.GetSummedHydrograph(elementID, scenarioID, false);
        double[] qValues = (double[])hyd[0];
        double[] tValues = (double[])hyd[1];

        // The unification factor is NaN unless the hydrograph's time array looks like a four-point
        // shape; see GetFuzzyTimeStepUnificationFactor.
        double[] totalOutflowOverTime = DrainageMasterLibrary.GetTotalOutflowOverTime(qValues, tValues, timeSteps, GetFuzzyTimeStepUnificationFactor(elementID, scenarioID, IsRational(tValues)));
        double flowValue = totalOutflowOverTime[timeStep];
        // A NaN resampled value is skipped, so a step outside the hydrograph leaves the total
        // unchanged.
        if(!flowValue.Equals(double.NaN))
          totalOutflow += flowValue;
      }

      return totalOutflow;
    }

    /// <summary>
    /// Callers pass the hydrograph's time array. It is true only for exactly four entries whose
    /// second and third are equal, for example [0, 10, 10, 20]; any other length gives false.
    /// </summary>
    private bool IsRational(double[] hydflows)
    {
      if (hydflows.Length != 4)
        return false;

      double d1 = hydflows[1];
      double d2 = hydflows[2];

      return d1 == d2;
    }

    /// <summary>
    /// Series form of the outfall balance. Each contributing series goes into one of two lists, and
    /// the lists are combined per step at the end. The list named outgoingLinkResults holds the
    /// series that are added, and incomingLinkResults those that are subtracted.
    /// </summary>
    private double[] GetTotalOutfallInflowOutflowOverTime(int elementID, int scenarioID, DWOutputReader reader)
    {
      IScenario scenario = (IScenario)FLDResultDataConnection.DomainDataSet.ScenarioManager.Element(scenarioID);
      int alternativeID = scenario.AlternativeID((int)AlternativeType.FlowBasedLinear);
      HmIDCollection outgoingConnectedLinks, incomingConnectedLinks;
      FindConnectedLinks(elementID, scenarioID, out outgoingConnectedLinks, out incomingConnectedLinks);
      HmIDCollection incoming = incomingConnectedLinks;
      HmIDCollection outgoing = outgoingConnectedLinks;
      int timeStepsLength = FLDResultDataConnection.TimeStepsInSeconds(scenarioID).Length;
      double[] totalOutflow = new double[timeStepsLength];
      ArrayList outgoingLinkResults = new ArrayList();
      ArrayList incomingLinkResults = new ArrayList();

      

      // End-section flows of incoming pipes, conduits and small culverts, and the capacities of
      // incoming gutters, go to the added list.
      for (int i = 0; i < incoming.Count; i++)
      {
        int id = incoming[i];
        switch ((DomainElementType)FLDResultDataConnection.DomainDataSet.DomainElementTypeID(id))
        {
          case (DomainElementType.ConduitElementManager):case (DomainElementType.Pipe):case (DomainElementType.SmallCulvert):
            {
              if (!reader.IsLinkValid(id))
              {
                continue;
              }
              outgoingLinkResults.Add(reader.LinkResults.GetDoubleLinkResultOverTime(
                id, SectionResultFields.Flow, SectionPositions.EndSection));
            }
            break;
          case (DomainElementType.GutterLinkElementManager):
            if (!reader.IsLinkValid(id))
            {
              continue;
            }
            outgoingLinkResults.Add(reader.LinkResults.GetDoubleGutterResultOverTime(id, 
              GutterResultFields.GutterResults_Capacity));
            break;
        }
      }

      // End-section flows of outgoing pipes, conduits and small culverts go to the subtracted
      // list, while outgoing gutter capacities also go to the added list.
      for (int i = 0; i < outgoing.Count; i++)
      {
        int id = outgoing[i];
        switch ((DomainElementType)FLDResultDataConnection.DomainDataSet.DomainElementTypeID(id))
        {
          case (DomainElementType.ConduitElementManager):case (DomainElementType.Pipe):case (DomainElementType.SmallCulvert):
            {
              if (!reader.IsLinkValid(id))
              {
                continue;
              }
              incomingLinkResults.Add(
                reader.LinkResults.GetDoubleLinkResultOverTime(id, SectionResultFields.Flow, SectionPositions.EndSection));
            }
            break;
          case (DomainElementType.GutterLinkElementManager):
            if (!reader.IsLinkValid(id))
            {
              continue;
            }
            outgoingLinkResults.Add(reader.LinkResults.GetDoubleGutterResultOverTime(id, GutterResultFields.GutterResults_Capacity));
            break;
        }
      }

      // Local inflow, when flagged, joins the added series.
      if (GetHasLocalInflow(elementID))
      {
        outgoingLinkResults.Add( LocalInflowResult.Solve(elementID, scenarioID, 
          FLDResultDataConnection.TimeStepsInSeconds(scenarioID)));
      }

      ICatchmentOutputReader cor = FLDResultDataConnection.DMWHydrographOutputReader(scenarioID);
      if (cor.HasResults(elementID, scenarioID))
      {
        double[] timeSteps = FLDResultDataConnection.TimeStepsInSeconds(scenarioID);
        double timeStep2 = timeSteps[1] - timeSteps[0];

        Object[] hyd = cor.GetSummedHydrograph(elementID, scenarioID, false);
        double[] qValues = (double[])hyd[0];
        double[] tValues = (double[])hyd[1];

        // The hydrograph is used only when it has values and one time per value. NaN samples after
        // resampling become 0, so they do not poison the sum.
        if(qValues.Length != 0 && qValues.Length == tValues.Length)
        {
          double[] totalOutflowOverTime = DrainageMasterLibrary.GetTotalOutflowOverTime(qValues, tValues, timeSteps, 
            GetFuzzyTimeStepUnificationFactor(elementID, scenarioID, IsRational(tValues)));

          for (int timeCounter = 0; timeCounter < totalOutflowOverTime.Length; timeCounter++)
          {
            if(double.IsNaN(totalOutflowOverTime[timeCounter]))
              totalOutflowOverTime[timeCounter] = 0;
          }
          outgoingLinkResults.Add(totalOutflowOverTime);
        }
      }

      // Each step sums the added series and subtracts the others. A series shorter than the time
      // axis contributes only up to its own length: with five steps and a three-value series,
      // steps 3 and 4 get nothing from it.
      for (int j = 0; j < totalOutflow.Length; j++)
      {
        double sum = 0;
        for (int i = 0; i < outgoingLinkResults.Count; i++)
        {
          double[] dblData = (double[]) outgoingLinkResults[i];
          //Fuzzy handling with rational hydrographs
          if (j < dblData.Length)
            sum += dblData[j];
          
        }
        for (int i = 0; i < incomingLinkResults.Count; i++)
        {
          double[] dblData = (double[]) incomingLinkResults[i];
          //Fuzzy handling with rational hydrographs
          if (j < dblData.Length)
            sum -= dblData[j];
        }
        totalOutflow[j] = sum;
      }
      
      return totalOutflow;
    }

    /// <summary>
    /// Most fuzziness is handled in external engines but not by the rational runoff part
    /// which uses the resultDomainDataSet to get timesteps. Beginning of the Rational S-Curve
    /// is often slightly before simulation start. Instead of hacking into the derived engine
    /// we now detect fuzzy rational s-curves here and assign a stimestep unifcation factor.
    /// DT_M014_55
    /// </summary>
    private double GetFuzzyTimeStepUnificationFactor(int elementID, int scenarioID, bool isRational)
    {
      // Worked example: time steps from 0 to 3600 s with 61 entries give (3600 − 0) / (2 × 61) ≈
      // 29.5 s. Non-rational hydrographs get NaN and leave the library's default handling in
      // place.
      double timeStepUnificationFactor;
      if (isRational) //real2D.FLE project issue
      {
        double[] timeSteps = ResultDataConnection.TimeStepsInSeconds(scenarioID);
        timeStepUnificationFactor = (timeSteps[timeSteps.Length - 1] - timeSteps[0]) / (2 * timeSteps.Length);
      }
      else
      {
        timeStepUnificationFactor = double.NaN;
      }
      return timeStepUnificationFactor;
    }

    /// <summary>
    /// Collects the id of every domain element type whose shape is a polyline.
    /// </summary>
    private HmIDCollection GetSupportedLinkTypes()
    {
      IDomainDataSet dds = FLDResultDataConnection.DomainDataSet;
      DomainElementTypeCollection types = dds.DomainDataSetType().DomainElementTypes(false);
      HmIDCollection retVal = new HmIDCollection();
      for(int i = 0; i < types.Count; i++)
      {
        if(types[i].DomainElementShapeType() == DomainElementShapeType.Polyline)
          retVal.Add(types[i].Id);
      }

      return retVal;
    }

    /// <summary>
    /// Reports 0 rather than NaN for elements without local inflow; otherwise the step index is
    /// turned into seconds for the solver.
    /// </summary>
    private double GetLocalInflow(int elementID, int scenarioID, int timeStep)
    {
      double retVal = 0;
      if (GetHasLocalInflow(elementID))
      {
        double time = FLDResultDataConnection.TimeStepsInSeconds(scenarioID)[timeStep];
        retVal = LocalInflowResult.Solve(elementID, scenarioID, time);
      }

      return retVal;
    }

    

    /// <summary>
    /// Ponds use the pond calculator only when the reader is open and knows the node, and outfalls
    /// use the outfall balance. The listed node types sum links leaving the node, and any other
    /// type, channels included, keeps the initial NaN.
    /// </summary>
    private double GetTotalOutflow(int elementID, int scenarioID, int timeStepIndex)
    {
      double retVal = double.NaN;
      DWOutputReader reader = this.FLDResultDataConnection.OutputReader(scenarioID);
      switch((DomainElementType)FLDResultDataConnection.DomainDataSet.DomainElementTypeID(elementID))
      {
        case DomainElementType.PondElementManager:

          if (reader.IsOpen() && reader.IsNodeValid(elementID))
          {
            retVal = PondOutflowResult.Solve(elementID, scenarioID, timeStepIndex, reader);
          }
          else
          {
            return double.NaN;
          }

          break;
        case DomainElementType.OutfallElementManager:
          retVal = GetTotalOutfallInflowOutflow(timeStepIndex, elementID, scenarioID, reader); 
          break;
        case DomainElementType.StandardStructure:
        case DomainElementType.JunctionNode:
        case DomainElementType.Confluence:
        case DomainElementType.PumpStation:
        case DomainElementType.CofferdamMWB:
        case DomainElementType.ManholeMWB:
        case DomainElementType.PCSPipe:
          return GetTotalOutflowFromNode(elementID,scenarioID, timeStepIndex);
      }
      return retVal;
    }

    private double GetTotalOutflowFromNode(int elementID, int scenarioID, int timeStep)
    {
      return GetTotalOutflowFromNode(elementID, scenarioID, timeStep, null);
    }

    /// <summary>
    /// Sums discharge leaving a node at one step: outgoing links flowing forward, incoming links
    /// flowing backward, and for idle links at a pump station the discharge of a pump at their far
    /// end.
    /// </summary>
    private double GetTotalOutflowFromNode(int elementID, int scenarioID, int timeStep,
      IHmIDDelayedCollection pumpsConnected)
    {
      HmIDCollection outcomingLinkIDs, incomingLinkIDs;

      // Links are served from the per-(scenario, element) cache, so repeated steps for one node
      // reuse the same topology lookup.
      FindConnectedLinks(elementID, scenarioID, out outcomingLinkIDs, out incomingLinkIDs);
      
      HmIDCollection allOutgoingLinks = new HmIDCollection();
      double retVal = 0;
      for(int i = 0; i < outcomingLinkIDs.Count; i++)
      {
        int outgoingLinkId = outcomingLinkIDs[i];
        // Any exception while classifying a link is swallowed, and that link is simply left out of
        // the total.
        try
        {
          LandaVioion fd = this.FLDResultDataConnection.GetLandaVioion(outgoingLinkId, scenarioID, timeStep);
          if (fd == LandaVioion.Positive)
          {
            allOutgoingLinks.Add(outgoingLinkId);
          }
          else if (fd == LandaVioion.NoFlow)
          {
            // A link with no flow counts only when the node is a pump station. If the link ends at
            // a pump element, that pump's discharge for the step is added directly to the result.
            if (FLDResultDataConnection.DomainDataSet.DomainElementTypeID(elementID) == (int)DomainElementType.PumpStation)
            {
              DomainElementType dmt = (DomainElementType)FLDResultDataConnection.DomainDataSet.DomainElementTypeID(outgoingLinkId);
              //this means that we have a pump on the M303 components
              if (dmt == DomainElementType.SmallCulvert)
              {
                // For small culverts the active-topology flag is checked first; an inactive
                // culvert is skipped before its stop node is read.
                IField annTopologyField = FLDResultDataConnection.DomainDataSet.FieldManager.
                  DomainElementField("HMIActiveTopologyIsActive", (int)AlternativeType.HMIActiveTopologyAlternative, (int)DomainElementType.SmallCulvert);
                //9.5.8. DT_M011_028 fix
                if (!(bool)annTopologyField.GetValue(outgoingLinkId))
                  continue;

                //get stop node
                IField stopNodeField = FLDResultDataConnection.DomainDataSet.FieldManager.DomainElementField("HMITopologyStopNodeID",
                  (int)AlternativeType.HMIDataSetTopologyAlternative, (int)DomainElementType.SmallCulvert);
                int stopNodeId = (int)stopNodeField.GetValue(outgoingLinkId);

                if (FLDResultDataConnection.DomainDataSet.DomainElementTypeID(stopNodeId) == (int)DomainElementType.PumpElementManager)
                {
                  IResultRecordDataBroker pumpBroker = FLDResultDataConnection.ResultRecordDataBroker("PumpResults");
                  retVal += (double)pumpBroker.GetValue(stopNodeId, scenarioID, "PumpResults_PumpDischarge", timeStep);
                }
              }
              if (dmt == DomainElementType.Pipe)
              {
                IField stopNodeField = FLDResultDataConnection.DomainDataSet.FieldManager.DomainElementField("HMITopologyStopNodeID",
                  (int)AlternativeType.HMIDataSetTopologyAlternative, (int)DomainElementType.SmallCulvert);
                int stopNodeId = (int)stopNodeField.GetValue(outgoingLinkId);

                if (FLDResultDataConnection.DomainDataSet.DomainElementTypeID(stopNodeId) == (int)DomainElementType.PumpElementManager)
                {
                  IResultRecordDataBroker pumpBroker = FLDResultDataConnection.ResultRecordDataBroker("PumpResults");
                  retVal += (double)pumpBroker.GetValue(stopNodeId, scenarioID, "PumpResults_PumpDischarge", timeStep);
                }
              }
            }
          }
        }
        catch
        {
        }
      }

      // An incoming link whose direction is negative carries flow out of the node, so it joins the
      // outgoing set.
      for(int i = 0; i < incomingLinkIDs.Count; i++)
      {
        //Actually the inflows
        try
        {
          int incomingLinkId = incomingLinkIDs[i];
          if (FLDResultDataConnection.GetLandaVioion(incomingLinkId, scenarioID, timeStep) == LandaVioion.Negative)
          {
            allOutgoingLinks.Add(incomingLinkId);
          }
        }
        catch
        {
        }
      }

      // Collected links add the magnitude of their start-section discharge, and gutter links are
      // excluded even if collected. Pump discharges added earlier stay as reported.
      IResultRecordDataBroker sectionalBroker = FLDResultDataConnection.ResultRecordDataBroker("SectionalLinkResults");

      for(int i = 0; i < allOutgoingLinks.Count; i++)
      {
        int id = allOutgoingLinks[i];
        if (FLDResultDataConnection.DomainDataSet.DomainElementTypeID(id) != (int)DomainElementType.GutterLinkElementManager)
        {
          retVal += Math.Abs((double)sectionalBroker.GetValue(id, scenarioID, "SectionalLinkResults_StartSection_Discharge", timeStep));
        }
      }

      return retVal;
    }


    /// <summary>
    /// Builds the series by evaluating the per-step outflow for each of the reader's time steps, so
    /// its length follows the reader's step count.
    /// </summary>
    private double[] GetTotalOutflowFromNodeOverTime(int elementID, int scenarioID)
    {
      DWOutputReader dwReader = FLDResultDataConnection.OutputReader(scenarioID);
      double[] retArray = new double[dwReader.Footer.NumberOfTimeSteps];
      for(int i = 0; i < retArray.Length; i++)
      {
        retArray[i] += GetTotalOutflowFromNode(elementID, scenarioID, i);
      }

      return retArray;
    }

    /// <summary>
    /// Mirror of GetTotalOutflowFromNode for inflow: outgoing links flowing backward and incoming
    /// links flowing forward are collected, then their start-section discharge magnitudes are
    /// summed, excluding gutters. Example: an incoming pipe at +1.2 and an outgoing link at −0.4
    /// give 1.2 + 0.4 = 1.6.
    /// </summary>
    private double GetTotalInflowToNode(int elementID, int scenarioID, int timeStep)
    {
      HmIDCollection outcomingLinkIDs, incomingLinkIDs;
      FindConnectedLinks(elementID, scenarioID, out outcomingLinkIDs, out incomingLinkIDs);

      HmIDCollection allIncomingLinks = new HmIDCollection();
      for(int i = 0; i < outcomingLinkIDs.Count; i++)
      {
        int outgoingLinkId = outcomingLinkIDs[i];
        // Exceptions while reading a link's direction are swallowed, dropping that link from the
        // sum.
        try
        {
          if (FLDResultDataConnection.GetLandaVioion(outgoingLinkId, scenarioID, timeStep) == LandaVioion.Negative)
          {
            allIncomingLinks.Add(outgoingLinkId);
          }
        }
        catch
        {
        }
      }

      for(int i = 0; i < incomingLinkIDs.Count; i++)
      {
        //Actually the inflows
        try
        {
          int incomingLinkId = incomingLinkIDs[i];
          if (FLDResultDataConnection.GetLandaVioion(incomingLinkId, scenarioID, timeStep) == LandaVioion.Positive)
          {
            allIncomingLinks.Add(incomingLinkId);
          }
        }
        catch
        {
        }
      }

      IResultRecordDataBroker sectionalBroker = FLDResultDataConnection.ResultRecordDataBroker("SectionalLinkResults");
      double retVal = 0;
      for(int i = 0; i < allIncomingLinks.Count; i++)
      {
        int linkId = allIncomingLinks[i];
        if (FLDResultDataConnection.DomainDataSet.DomainElementTypeID(linkId) != (int)DomainElementType.GutterLinkElementManager)
        {
          retVal += Math.Abs((double)sectionalBroker.GetValue(linkId, scenarioID, "SectionalLinkResults_StartSection_Discharge", timeStep));
        }
      }

      return retVal;
    }

    /// <summary>
    /// Series form built one step at a time, with one entry per time step in the reader's footer.
    /// </summary>
    private double[] GetTotalInflowToNodeOverTime(int elementID, int scenarioID)
    {
      DWOutputReader dwReader = FLDResultDataConnection.OutputReader(scenarioID);
      double[] retArray = new double[dwReader.Footer.NumberOfTimeSteps];
      for(int i = 0; i < retArray.Length; i++)
      {
        retArray[i] += GetTotalInflowToNode(elementID, scenarioID, i);
      }

      return retArray;
    }

    /// <summary>
    /// Ponds and outfalls return a NaN series when the reader is not usable. Junction-type nodes
    /// fall back to NaN when the reader is closed or the node is unknown. Channels return null
    /// instead of a series, and any other type, standard structures included, ends with a NaN
    /// series.
    /// </summary>
    private double[] GetTotalOutflowOverTime(int elementID, int scenarioID)
    {
      double[] retVal = null;

      DWOutputReader reader = this.FLDResultDataConnection.OutputReader(scenarioID);
      switch ((DomainElementType)FLDResultDataConnection.DomainDataSet.DomainElementTypeID(elementID))
      {
        case (DomainElementType.PondElementManager):

          if (reader.IsOpen() && reader.IsNodeValid(elementID))
          {
            retVal = PondOutflowResult.Solve(elementID, scenarioID, reader);
          }
          else
          {
            return NaNDoubleArray(scenarioID);
          }

          break;
        case (DomainElementType.OutfallElementManager):
          if (reader.IsOpen())
          {
            retVal = GetTotalOutfallInflowOutflowOverTime(elementID, scenarioID, reader); 
          }
          else
          {
            return NaNDoubleArray(scenarioID);
          }
          break;
        case (DomainElementType.JunctionNode):
        case (DomainElementType.Confluence):
        case (DomainElementType.PumpStation):
        case (DomainElementType.CofferdamMWB):
        case (DomainElementType.ManholeMWB):
        case (DomainElementType.PCSPipe):
          if (reader.IsOpen() && reader.IsNodeValid(elementID))
          {
            retVal = GetTotalOutflowFromNodeOverTime(elementID, scenarioID);
          }
          break;
        case (DomainElementType.ChannelElementManager):
          return null;
      }
      if (retVal == null)
      {
        retVal = NaNDoubleArray(scenarioID);
      }
      return retVal;
    }

    /// <summary>
    /// Adds the magnitude of each listed pump's discharge at the step; a null or empty list gives
    /// 0.
    /// </summary>
    private double GetPumpFlow(int elementID, int scenarioID, IList pumpsConnected, int timeStep)
    {
      double retVal = 0;
      if(pumpsConnected != null && pumpsConnected.Count > 0)
      {
        IResultRecordDataBroker pumpBroker = FLDResultDataConnection.ResultRecordDataBroker("PumpResults");
        for(int i = 0; i < pumpsConnected.Count; i++)
        {
          int pumpId = (int)pumpsConnected[i];
          retVal += Math.Abs((double)pumpBroker.GetValue(pumpId, scenarioID, "PumpResults_PumpDischarge", timeStep));
        }
      }
      return retVal;
    }

    /// <summary>
    /// Casts the stored field value straight to bool, so the field must hold a boolean for every
    /// element asked about.
    /// </summary>
    private bool GetHasLocalInflow(int elementID)
    {
      return (bool)HasLocalInflowField.GetValue(elementID);
    }
    #endregion

    #region Properties
    /// <summary>
    /// Created on first use against the domain data set and recreated after Close.
    /// </summary>
    private CalculatedLocalInflowResult LocalInflowResult
    {
      get
      {
        if(m_LocalInflowResult == null)
        {
          m_LocalInflowResult = new CalculatedLocalInflowResult(FLDResultDataConnection.DomainDataSet);
        }
        return m_LocalInflowResult;
      }
    }

    /// <summary>
    /// Created on first use and recreated after Close. The min/max sweep builds its own instance
    /// instead of using this one.
    /// </summary>
    private CalculatedPondOutflowResult PondOutflowResult
    {
      get
      {
        if(m_PondOutflowResult == null)
        {
          m_PondOutflowResult = new CalculatedPondOutflowResult(FLDResultDataConnection.DomainDataSet);
        }
        return m_PondOutflowResult;
      }
    }

    /// <summary>
    /// Looked up once through the field manager, using the numerical engine's type name and the
    /// "InflowNodeResults" record type.
    /// </summary>
    private IField HasLocalInflowField
    {
      get
      {
        if(m_HasLocalInflowField == null) 
          m_HasLocalInflowField = ResultDataConnection.DomainDataSet.FieldManager.ResultField( "InflowNodeResults_HasLocalInflow", ResultDataConnection.NumericalEngine.NumericalEngineTypeName, "InflowNodeResults");

        return m_HasLocalInflowField;
      }
    }

    #region Cached Solids link definitions
    /// <summary>
    /// Created empty on first access, so callers never see null even right after Close.
    /// </summary>
    private Hashtable StartLinks
    {
      get
      {
        if(m_StartLinks == null)
        {
          m_StartLinks = new Hashtable();
        }

        return m_StartLinks;
      }
    }

    private Hashtable StopLinks
    {
      get
      {
        if(m_StopLinks == null)
        {
          m_StopLinks = new Hashtable();
        }

        return m_StopLinks;
      }
    }

    /// <summary>
    /// Returns the cached outgoing (start) and incoming (stop) link ids for a node in a scenario,
    /// querying the domain search only on a cache miss. The key object is reused while the same
    /// scenario and element are asked for repeatedly and is replaced when either changes.
    /// </summary>
    private void FindConnectedLinks(int elementID, int scenarioID, out HmIDCollection startLinks, out HmIDCollection stopLinks)
    {
      if((int)m_Pair.First != scenarioID ||
        (int)m_Pair.Second != elementID)
      {
        m_Pair = new Pair(scenarioID, elementID);
      }
      // Both tables are filled together on a miss, so testing only the stop table is enough to
      // know the start entry exists.
      if(!StopLinks.Contains(m_Pair))
      {
        IDomainDataSetSearch search = (IDomainDataSetSearch)FLDResultDataConnection.DomainDataSet;
        StopLinks[m_Pair] = search.GetIncomingLinkIDsToNode(elementID);
        StartLinks[m_Pair] = search.GetOutcomingLinkIDsFromNode(elementID);
      }

      startLinks = (HmIDCollection)StartLinks[m_Pair];
      stopLinks = (HmIDCollection)StopLinks[m_Pair];
    }

    #endregion
    #endregion
  }
}
