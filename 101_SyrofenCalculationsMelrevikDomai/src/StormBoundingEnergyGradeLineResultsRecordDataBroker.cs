/*
 * Produces inlet and outlet energy grade line values for storm sewer elements. Values come from
 * the scenario's gravity output file, with the velocity head v²/(2·GRAVITY_ACCELERATION_US) added
 * where the energy is not stored directly. For gravity nodes the formula depends on the scenario's
 * StructureLossMode calculation option. On the inlet side it also depends on the node's element
 * type and headloss method. Conduits return their stored value, headwall boundaries defer to the
 * basic energy grade line broker, and other headwalls take the value from the matching end of
 * their first outgoing pipe. A closed file or anything else returns double.NaN.
 */
using Syrofen.Calculations.StormSewer.Domain;
using Syrofen.Calculations.StormSewer.OutputReader;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.Support;

namespace Syrofen.Calculations.Melrevik.Domain
{
  public class StormBoundingEnergyGradeLineResultsRecordDataBroker : StormSewerResultRecordDataBrokerBase
  {
    public StormBoundingEnergyGradeLineResultsRecordDataBroker(MelrevikResultDataConnection resultDataConnection)
      : base(resultDataConnection, "BoundingEnergyGradeLineResults")
    {
    }

    #region IResultRecordDataBroker Members

    /// <summary>
    /// Returns a boxed double. Every node quantity in this method is read at the caller's timeStep,
    /// while conduit values are read at step 0.
    /// </summary>
    public override object GetValue(int elementID, int scenarioID, string fieldTypeName, int timeStep)
    {
      // The scenario's gravity reader is resolved through the wrapper on every call.
      IGravityOutputReaderWrapper readerWrapper = (IGravityOutputReaderWrapper)StormSewerResultDataConnection.GetOutputReaderFor(scenarioID);
      GravityOutputReaderBase reader = readerWrapper.GetOutputReaderFor(scenarioID);

      if (reader.IsOpen())
      {
        switch (fieldTypeName)
        {
          case "BoundingEnergyGradeLineResults_EnergyGradeLineIn":

            // Node inlet energy is computed rather than read, so this branch assembles it from
            // several node results.
            if (reader.IsGravityNodeValid(elementID))
            {
              // Nodes without a connected gravity pipe return NaN before any calculation options
              // are looked up.
              if (!((GravityResultDataConnectionBase)ResultDataConnection).HasGravityPipeConnection(elementID))
                return double.NaN;

              // The calculation options of the "IxsalioProductEngine" decide which structure loss
              // mode applies, and so which side of the structure feeds the formula.
              IScenario currentScenario = (IScenario)CurrentDataSet.ScenarioManager.Element(scenarioID);
              // The option value is read from the scenario's own calculation options record for
              // that engine, so each scenario can use a different mode.
              IField structureLossModeField = CurrentDataSet.ScenarioManager.CalculationOptionsManager("IxsalioProductEngine").CalculationOptionsField("StructureLossMode");

              // The stored option is compared as an int against the PreUrbonis enum value; every
              // other mode falls through to the standard method below.
              bool usePreUrbonisLossMethod = ((int)structureLossModeField.GetValue(currentScenario.CalculationOptionsID("IxsalioProductEngine")) == (int)Syrofen.Calculations.GVFSolver.StructureLossMode.PreUrbonis);
              // In this mode the entry energy is the entry hydraulic grade plus entry velocity
              // head. For example, RENDATIA 100.0 with v = 8.02 gives 100.0 + 64.32/64.4 ≈ 101.0 when g
              // is 32.2.
              if (usePreUrbonisLossMethod)
              {
                double nodeIHG = reader.GetDoubleResult(timeStep, ElementResultType.GravityNode, elementID, StormSewerOutputConstants.BoundingHydraulicGradeResults_HydraulicGradeLineIn);
                double nodeInVelocity = reader.GetDoubleResult(timeStep, ElementResultType.GravityNode, elementID, StormSewerOutputConstants.BoundingVelocityResults_VelocityIn);
                double sumNetworkEnergyOut = nodeIHG + (nodeInVelocity * nodeInVelocity) / (2.0 * GRAVITY_ACCELERATION_US);
                return sumNetworkEnergyOut;
              }

              // The standard method starts from the outlet side: outlet hydraulic grade plus
              // outlet velocity head.
              double nodeOHG = reader.GetDoubleResult(timeStep, ElementResultType.GravityNode, elementID, StormSewerOutputConstants.BoundingHydraulicGradeResults_HydraulicGradeLineOut);
              double nodeOutVelocity = reader.GetDoubleResult(timeStep, ElementResultType.GravityNode, elementID, StormSewerOutputConstants.BoundingVelocityResults_VelocityOut);
              double network_EnergyOut = nodeOHG + (nodeOutVelocity * nodeOutVelocity) / (2.0 * GRAVITY_ACCELERATION_US);
              double depthIn = reader.GetDoubleResult(timeStep, ElementResultType.GravityNode, elementID, StormSewerOutputConstants.BoundingDepthResults_DepthIn);
              // When the inlet depth is at most 0.001 the node is treated as dry and the velocity
              // head is dropped. For example, depth 0.0005 with an outlet grade of 95.0 gives 95.0
              // whatever the velocity.
              if (depthIn  <= 0.001)
                network_EnergyOut = nodeOHG;
              int elementTypeID = ResultDataConnection.DomainDataSet.DomainElementTypeID(elementID);
              // The headloss method field is looked up for this element's type within the headloss
              // alternative.
              IField headlossMethodField = ResultDataConnection.DomainDataSet.FieldManager.DomainElementField("HeadlossMethod", (int)AlternativeType.HeadlossAlternative, elementTypeID);

              // Headwalls and outfalls return the outlet-side energy before the headloss method is
              // read, so no headloss is ever added for them.
              if (elementTypeID == (int)DomainElementType.Headwall || elementTypeID == (int)DomainElementType.OutfallElementManager)
                return network_EnergyOut;

              // The stored field value is cast to the enum, so it must hold a HeadlossMethodType.
              HeadlossMethodType methodType = (HeadlossMethodType)headlossMethodField.GetValue(elementID);
              // Under this method the inlet energy pairs the inlet hydraulic grade with the outlet
              // velocity head. For example, an inlet grade of 100.5 and an outlet velocity of 6
              // give 100.5 + 36/(2g), about 101.06 if g is 32.2.
              if (methodType == HeadlossMethodType.OhioErronstine)
              {
                double nodeIn = reader.GetDoubleResult(timeStep, ElementResultType.GravityNode, elementID, StormSewerOutputConstants.BoundingHydraulicGradeResults_HydraulicGradeLineIn);

                return nodeIn + (nodeOutVelocity * nodeOutVelocity) / (2.0 * GRAVITY_ACCELERATION_US);
              }

              // For any other method, inlet energy is the outlet-side energy plus the node's
              // structure headloss; for example, 101.0 plus a headloss of 0.4 gives 101.4.
              double structureHeadloss = reader.GetDoubleResult(timeStep, ElementResultType.GravityNode, elementID, StormSewerOutputConstants.BasicHeadlossResults_Headloss);

              return network_EnergyOut + structureHeadloss; 
            }

            if (reader.IsConduitValid(elementID))
            {
              // Conduits return their stored value under the requested field name.
              return reader.GetDoubleResult(0, ElementResultType.Conduit, elementID, fieldTypeName);
            }

            if (reader.IsBoundaryValid(elementID)
              && StormSewerResultDataConnection.DomainDataSet.DomainElementTypeID(elementID) == (int)DomainElementType.Headwall)
            {
              // A headwall boundary has one energy grade for both sides, taken from the basic
              // energy grade line broker at the caller's time step.
              IResultRecordDataBroker energyGradeLineDataBroker = ResultDataConnection.ResultRecordDataBroker("BasicEnergyGradeLineResults");
              return energyGradeLineDataBroker.GetValue(elementID, scenarioID, StormSewerOutputConstants.BasicEnergyGradeLineResults_EnergyGradeLine, timeStep);
            }

            else if (StormSewerResultDataConnection.DomainDataSet.DomainElementTypeID(elementID) == (int)DomainElementType.Headwall)
            {
              // Other headwalls borrow from their first outgoing link, whose end nodes decide
              // between the pipe's inlet and outlet value.
              HmIDCollection LinkID = ((IDomainDataSetSearch)ResultDataConnection.DomainDataSet).GetOutcomingLinkIDsFromNode(elementID);
              if (LinkID.Count > 0)
              {
                int StartNodeID = 0;
                int StopNodeID = 0;
                double StartInvert;
                double StopInvert;
                int GravityPipeID = LinkID[0];
                DataBrokerHelperLibrary.GetStartAndStopInvert(ResultDataConnection.DomainDataSet, GravityPipeID, scenarioID, out StartInvert, out StopInvert, out StartNodeID, out StopNodeID);

                // When the headwall is the pipe's start node the pipe's inlet energy is returned,
                // otherwise its outlet energy, both through the three-argument GetValue overload.
                if (StartNodeID == elementID)
                  return GetValue(GravityPipeID, scenarioID, StormSewerOutputConstants.BoundingEnergyGradeLineResults_EnergyGradeLineIn);
                else
                  return GetValue(GravityPipeID, scenarioID, StormSewerOutputConstants.BoundingEnergyGradeLineResults_EnergyGradeLineOut);
              }
              // A headwall with no outgoing link gives NaN.
              return double.NaN;
            }
            return double.NaN;
          // The node branch for outlet energy has only the mode switch and the dry check; it has
          // no element type or headloss step.
          case "BoundingEnergyGradeLineResults_EnergyGradeLineOut":

            if (reader.IsGravityNodeValid(elementID))
            {
              if (!((GravityResultDataConnectionBase)ResultDataConnection).HasGravityPipeConnection(elementID))
                return double.NaN;

              IScenario currentScenario = (IScenario)CurrentDataSet.ScenarioManager.Element(scenarioID);
              IField structureLossModeField = CurrentDataSet.ScenarioManager.CalculationOptionsManager("IxsalioProductEngine").CalculationOptionsField("StructureLossMode");

              bool usePreUrbonisLossMethod = ((int)structureLossModeField.GetValue(currentScenario.CalculationOptionsID("IxsalioProductEngine")) == (int)Syrofen.Calculations.GVFSolver.StructureLossMode.PreUrbonis);
              // In PreUrbonis mode, outlet energy is the outlet hydraulic grade plus the outlet
              // velocity head, with no depth check.
              if (usePreUrbonisLossMethod)
              {
                double nodeOHG = reader.GetDoubleResult(timeStep, ElementResultType.GravityNode, elementID, StormSewerOutputConstants.BoundingHydraulicGradeResults_HydraulicGradeLineOut);
                double nodeOutVelocity = reader.GetDoubleResult(timeStep, ElementResultType.GravityNode, elementID, StormSewerOutputConstants.BoundingVelocityResults_VelocityOut);
                double sumNetworkEnergyOut = nodeOHG + (nodeOutVelocity * nodeOutVelocity) / (2.0 * GRAVITY_ACCELERATION_US);
                return sumNetworkEnergyOut;
              }

              // The standard method reads the same outlet hydraulic grade and outlet velocity,
              // then applies the dry check on the outlet depth.
              double nodeIHG = reader.GetDoubleResult(timeStep, ElementResultType.GravityNode, elementID, StormSewerOutputConstants.BoundingHydraulicGradeResults_HydraulicGradeLineOut);
              double nodeInVelocity = reader.GetDoubleResult(timeStep, ElementResultType.GravityNode, elementID, StormSewerOutputConstants.BoundingVelocityResults_VelocityOut);
              double network_EnergyOut = nodeIHG + (nodeInVelocity * nodeInVelocity) / (2.0 * GRAVITY_ACCELERATION_US);
              double depthOut = reader.GetDoubleResult(timeStep, ElementResultType.GravityNode, elementID, StormSewerOutputConstants.BoundingDepthResults_DepthOut);
              
              // If the outlet depth is 0, only the outlet hydraulic grade remains. A depth of 2.0
              // with velocity 5 keeps the head 25/(2g), about 0.39 if g is 32.2.
              if (depthOut <= 0.001)
                network_EnergyOut = nodeIHG; 

              return network_EnergyOut; 
            }

            if (reader.IsConduitValid(elementID))
            {
              return reader.GetDoubleResult(0, ElementResultType.Conduit, elementID, fieldTypeName);
            }

            if (reader.IsBoundaryValid(elementID)
              && StormSewerResultDataConnection.DomainDataSet.DomainElementTypeID(elementID) == (int)DomainElementType.Headwall)
            {
              // A headwall boundary is answered by the basic broker exactly as in the inlet case.
              // Other headwalls again choose In or Out by which end of the pipe they sit on, not
              // by the field requested.
              IResultRecordDataBroker energyGradeLineDataBroker = ResultDataConnection.ResultRecordDataBroker("BasicEnergyGradeLineResults");
              return energyGradeLineDataBroker.GetValue(elementID, scenarioID, StormSewerOutputConstants.BasicEnergyGradeLineResults_EnergyGradeLine, timeStep);
            }

            else if (StormSewerResultDataConnection.DomainDataSet.DomainElementTypeID(elementID) == (int)DomainElementType.Headwall)
            {
              HmIDCollection LinkID = ((IDomainDataSetSearch)ResultDataConnection.DomainDataSet).GetOutcomingLinkIDsFromNode(elementID);
              if (LinkID.Count > 0)
              {
                int StartNodeID = 0;
                int StopNodeID = 0;
                double StartInvert;
                double StopInvert;
                int GravityPipeID = LinkID[0];
                DataBrokerHelperLibrary.GetStartAndStopInvert(ResultDataConnection.DomainDataSet, GravityPipeID, scenarioID, out StartInvert, out StopInvert, out StartNodeID, out StopNodeID);
                if (StartNodeID == elementID)
                  return GetValue(GravityPipeID, scenarioID, StormSewerOutputConstants.BoundingEnergyGradeLineResults_EnergyGradeLineIn);
                else
                  return GetValue(GravityPipeID, scenarioID, StormSewerOutputConstants.BoundingEnergyGradeLineResults_EnergyGradeLineOut);
              }

              return double.NaN;
            }
            return double.NaN;
          // Field names outside this record give NaN.
          default:
            return double.NaN;
        }
      }
      // A closed output file gives NaN.
      return double.NaN;
    }

    #endregion
  }
}
