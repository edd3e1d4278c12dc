/*
 * Computes inlet and outlet specific energy for storm sewer elements from the scenario's gravity
 * output file, as depth plus velocity head v²/(2·GRAVITY_ACCELERATION_US). Gravity nodes combine
 * the bounding depth and velocity for the requested side. Headwall boundaries combine their basic
 * depth and velocity, and conduits read a stored value directly. Headwalls that are not boundaries
 * borrow the value from the matching end of their first outgoing pipe. A closed file, an unknown
 * field, a NaN depth or an element that matches no case gives double.NaN.
 */
using Syrofen.Calculations.StormSewer.Domain;
using Syrofen.Calculations.StormSewer.OutputReader;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Support.Support;

namespace Syrofen.Calculations.Melrevik.Domain
{
  public class StormBoundingSpecificEnergyResultsRecordDataBroker : StormSewerResultRecordDataBrokerBase
  {
    public StormBoundingSpecificEnergyResultsRecordDataBroker(MelrevikResultDataConnection resultDataConnection)
      : base(resultDataConnection, "BoundingSpecificEnergyResults")
    {
    }

    #region IResultRecordDataBroker Members

    /// <summary>
    /// Returns a boxed double. Node and boundary quantities are read at the caller's timeStep, and
    /// conduit values at step 0.
    /// </summary>
    public override object GetValue(int elementID, int scenarioID, string fieldTypeName, int timeStep)
    {
      IGravityOutputReaderWrapper readerWrapper = (IGravityOutputReaderWrapper)StormSewerResultDataConnection.GetOutputReaderFor(scenarioID);
      GravityOutputReaderBase reader = readerWrapper.GetOutputReaderFor(scenarioID);

      // Without an open output file every request ends at the NaN below.
      if (reader.IsOpen())
      {
        switch (fieldTypeName)
        {
          case "BoundingSpecificEnergyResults_SpecificEnergyIn":
            if (reader.IsGravityNodeValid(elementID))
            {
              // Nodes with no connected gravity pipe have no specific energy.
              if (!((GravityResultDataConnectionBase)ResultDataConnection).HasGravityPipeConnection(elementID))
                return double.NaN;
              else
              {
                // Inlet depth and inlet velocity are read at the same step, so the sum describes
                // one instant.
                double nodeInletDepth = reader.GetDoubleResult(timeStep, ElementResultType.GravityNode, elementID, StormSewerOutputConstants.BoundingDepthResults_DepthIn);
                double nodeInletVelocity = reader.GetDoubleResult(timeStep, ElementResultType.GravityNode, elementID, StormSewerOutputConstants.BoundingVelocityResults_VelocityIn);
                // Only the depth is tested; a NaN velocity still makes the sum NaN through the
                // arithmetic. For example, depth 1.5 with velocity 4 gives 1.5 + 16/(2g), about
                // 1.75 if g is 32.2.
                if (double.IsNaN(nodeInletDepth))
                  return double.NaN;
                
                return nodeInletDepth + (nodeInletVelocity * nodeInletVelocity) / (2.0 * GRAVITY_ACCELERATION_US);
              }
            }

            if (reader.IsConduitValid(elementID))
            {
              // Conduits return their stored value under the requested field name.
              return reader.GetDoubleResult(0, ElementResultType.Conduit, elementID, fieldTypeName);
            }

            if (reader.IsBoundaryValid(elementID)
              && StormSewerResultDataConnection.DomainDataSet.DomainElementTypeID(elementID) == (int)DomainElementType.Headwall)
            {
              // A headwall boundary reads its single depth and velocity from the boundary results,
              // so the inlet and outlet fields give the same number.
              double depth = reader.GetDoubleResult(timeStep, ElementResultType.Boundary, elementID, "BasicDepthResults_Depth");
              double velocity = reader.GetDoubleResult(timeStep, ElementResultType.Boundary, elementID, "BasicVelocityResults_Velocity");
              if (double.IsNaN(depth))
                return double.NaN;

              return depth + (velocity * velocity) / (2.0 * GRAVITY_ACCELERATION_US);
            }

            else if (StormSewerResultDataConnection.DomainDataSet.DomainElementTypeID(elementID) == (int)DomainElementType.Headwall)
            {
              // Other headwalls borrow from their first outgoing link; with no link they return
              // NaN.
              HmIDCollection LinkID = ((IDomainDataSetSearch)ResultDataConnection.DomainDataSet).GetOutcomingLinkIDsFromNode(elementID);
              if (LinkID.Count > 0)
              {
                int StartNodeID = 0;
                int StopNodeID = 0;
                double StartInvert;
                double StopInvert;
                int GravityPipeID = LinkID[0];
                DataBrokerHelperLibrary.GetStartAndStopInvert(ResultDataConnection.DomainDataSet, GravityPipeID, scenarioID, out StartInvert, out StopInvert, out StartNodeID, out StopNodeID);
                // If the headwall is the pipe's start node, the pipe's inlet value is returned,
                // otherwise its outlet value, both through the three-argument GetValue overload.
                if (StartNodeID == elementID)
                  return GetValue(GravityPipeID, scenarioID, StormSewerOutputConstants.BoundingSpecificEnergyResults_SpecificEnergyIn);
                else
                  return GetValue(GravityPipeID, scenarioID, StormSewerOutputConstants.BoundingSpecificEnergyResults_SpecificEnergyOut);
              }
              return double.NaN;
            }
            return double.NaN;
          // Outlet specific energy mirrors the inlet case, with outlet depth and velocity used for
          // nodes.
          case "BoundingSpecificEnergyResults_SpecificEnergyOut":
            if (reader.IsGravityNodeValid(elementID))
            {
              if (!((GravityResultDataConnectionBase)ResultDataConnection).HasGravityPipeConnection(elementID))
                return double.NaN;
              else
              {
                double nodeOutletDepth = reader.GetDoubleResult(timeStep, ElementResultType.GravityNode, elementID, StormSewerOutputConstants.BoundingDepthResults_DepthOut);
                double nodeOutletVelocity = reader.GetDoubleResult(timeStep, ElementResultType.GravityNode, elementID, StormSewerOutputConstants.BoundingVelocityResults_VelocityOut);

                // For example, outlet depth 0.8 and velocity 3 give 0.8 + 9/(2g), about 0.94 if g
                // is 32.2.
                if (double.IsNaN(nodeOutletDepth))
                  return double.NaN;

                return nodeOutletDepth + (nodeOutletVelocity * nodeOutletVelocity) / (2.0 * GRAVITY_ACCELERATION_US);
              }
            }

            if (reader.IsConduitValid(elementID))
            {
              return reader.GetDoubleResult(0, ElementResultType.Conduit, elementID, fieldTypeName);
            }

            if (reader.IsBoundaryValid(elementID)
              && StormSewerResultDataConnection.DomainDataSet.DomainElementTypeID(elementID) == (int)DomainElementType.Headwall)
            {
              // The boundary branch is the same as in the inlet case, so both fields agree for a
              // headwall boundary.
              double depth = reader.GetDoubleResult(timeStep, ElementResultType.Boundary, elementID, "BasicDepthResults_Depth");
              double velocity = reader.GetDoubleResult(timeStep, ElementResultType.Boundary, elementID, "BasicVelocityResults_Velocity");
              if (double.IsNaN(depth))
                return double.NaN;

              return depth + (velocity * velocity) / (2.0 * GRAVITY_ACCELERATION_US);
            }

            else if (StormSewerResultDataConnection.DomainDataSet.DomainElementTypeID(elementID) == (int)DomainElementType.Headwall)
            {
              // The pipe's end nodes again decide the side, regardless of which field was
              // requested.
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
                  return GetValue(GravityPipeID, scenarioID, StormSewerOutputConstants.BoundingSpecificEnergyResults_SpecificEnergyIn);
                else
                  return GetValue(GravityPipeID, scenarioID, StormSewerOutputConstants.BoundingSpecificEnergyResults_SpecificEnergyOut);
              }
              return double.NaN;
            }
            return double.NaN;
          default:
            // Field names outside this record give NaN.
            return double.NaN;
        }
      }

      return double.NaN;
    }
    #endregion
  }
}
