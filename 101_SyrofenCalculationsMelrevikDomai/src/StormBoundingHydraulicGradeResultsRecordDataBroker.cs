/*
 * Returns inlet or outlet hydraulic grade line values for storm sewer elements from the scenario's
 * gravity output file. Both field names share one path. Gravity nodes with a connected pipe and
 * conduits read the stored value under the requested name at step 0. Headwall boundaries defer to
 * the basic hydraulic grade broker, and other headwalls take the value from the matching end of
 * their first outgoing pipe. A closed file, an unknown field or an element that fits no case gives
 * double.NaN.
 */
using Syrofen.Calculations.StormSewer.Domain;
using Syrofen.Calculations.StormSewer.OutputReader;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.Support;

namespace Syrofen.Calculations.Melrevik.Domain
{
  public class StormBoundingHydraulicGradeResultsRecordDataBroker : StormSewerResultRecordDataBrokerBase
  {
    public StormBoundingHydraulicGradeResultsRecordDataBroker(MelrevikResultDataConnection resultDataConnection)
      : base(resultDataConnection, "BoundingHydraulicGradeResults")
    {
    }

    #region IResultRecordDataBroker Members

    public override object GetValue(int elementID, int scenarioID, string fieldTypeName, int timeStep)
    {
      IGravityOutputReaderWrapper readerWrapper = (IGravityOutputReaderWrapper)StormSewerResultDataConnection.GetOutputReaderFor(scenarioID);
      GravityOutputReaderBase reader = readerWrapper.GetOutputReaderFor(scenarioID);
      if (reader.IsOpen())
      {
        switch (fieldTypeName)
        {
          case "BoundingHydraulicGradeResults_HydraulicGradeLineIn":
          // Both fields share one case; the requested name itself is passed to the reader, so
          // nodes and conduits return the matching side.
          case "BoundingHydraulicGradeResults_HydraulicGradeLineOut":
            if (reader.IsGravityNodeValid(elementID))
            {
              // A node with no gravity pipe attached returns NaN instead of its stored grade.
              if (!((GravityResultDataConnectionBase)ResultDataConnection).HasGravityPipeConnection(elementID))
                return double.NaN;
              else
                return reader.GetDoubleResult(0, ElementResultType.GravityNode, elementID, fieldTypeName);
            }

            if (reader.IsConduitValid(elementID))
              return reader.GetDoubleResult(0, ElementResultType.Conduit, elementID, fieldTypeName);

            if (reader.IsBoundaryValid(elementID)
              && StormSewerResultDataConnection.DomainDataSet.DomainElementTypeID(elementID) == (int)DomainElementType.Headwall)
            {
              // A headwall boundary has one hydraulic grade for both sides, taken from the basic
              // hydraulic grade broker at the caller's time step.
              IResultRecordDataBroker hydraulicGradeDataBroker = ResultDataConnection.ResultRecordDataBroker("BasicHydraulicGradeResults");
              return hydraulicGradeDataBroker.GetValue(elementID, scenarioID, StormSewerOutputConstants.BasicHydraulicGradeResults_HydraulicGrade, timeStep);
            }

            else if (StormSewerResultDataConnection.DomainDataSet.DomainElementTypeID(elementID) == (int)DomainElementType.Headwall)
            {
              // Other headwalls use only their first outgoing link; with no link they return NaN.
              HmIDCollection LinkID = ((IDomainDataSetSearch)ResultDataConnection.DomainDataSet).GetOutcomingLinkIDsFromNode(elementID);
              if (LinkID.Count > 0)
              {
                int StartNodeID = 0;
                int StopNodeID = 0;
                double StartInvert;
                double StopInvert;
                int GravityPipeID = LinkID[0];
                DataBrokerHelperLibrary.GetStartAndStopInvert(ResultDataConnection.DomainDataSet, GravityPipeID, scenarioID, out StartInvert, out StopInvert, out StartNodeID, out StopNodeID);
                // If the headwall is the pipe's start node, the pipe's inlet grade is returned,
                // otherwise its outlet grade, both through the three-argument GetValue overload.
                if (StartNodeID == elementID)
                  return GetValue(GravityPipeID, scenarioID, StormSewerOutputConstants.BoundingHydraulicGradeResults_HydraulicGradeLineIn);
                else
                  return GetValue(GravityPipeID, scenarioID, StormSewerOutputConstants.BoundingHydraulicGradeResults_HydraulicGradeLineOut);
              }

              return double.NaN;
            }

            return double.NaN;
          default:
            return double.NaN;
        }
      }

      return double.NaN;
    }
    #endregion
  }
}
