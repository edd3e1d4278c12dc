/*
 * Answers inlet and outlet bounding depth queries for storm sewer elements in one scenario,
 * reading from that scenario's gravity output file and returning double.NaN whenever no value
 * applies. GetValue first sends gutter links to the gutter helpers. Those helpers prefer a
 * sectional gutter details reader and otherwise take depths from catch basin results. Every other
 * element goes through a fixed chain of checks: gravity node, conduit, headwall boundary, then a
 * headwall with an outgoing pipe. The headwall cases lean on the basic depth broker, or on this
 * broker's three-argument GetValue for the first outgoing pipe.
 */
using Syrofen.Calculations.StormSewer.Domain;
using Syrofen.Calculations.StormSewer.OutputReader;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Support.Support;

namespace Syrofen.Calculations.Melrevik.Domain
{
  public class StormBoundingDepthResultsRecordDataBroker : StormSewerResultRecordDataBrokerBase
  {
    /// <summary>
    /// Takes the Melrevik connection; the record name given to the base is the prefix of every
    /// field name matched in GetValue.
    /// </summary>
    public StormBoundingDepthResultsRecordDataBroker(MelrevikResultDataConnection resultDataConnection)
      : base(resultDataConnection, "BoundingDepthResults") 
    {
    }

    #region IResultRecordDataBroker Members

    /// <summary>
    /// Returns a boxed double for the requested field. An unknown field name, a closed output file,
    /// or an element that matches none of the checks yields double.NaN.
    /// </summary>
    public override object GetValue(int elementID, int scenarioID, string fieldTypeName, int timeStep)
    {
      // The connection's reader object is cast to the gravity wrapper, which then hands out the
      // reader for the same scenario; a connection that returns another type would make this cast
      // throw.
      IGravityOutputReaderWrapper readerWrapper = (IGravityOutputReaderWrapper)StormSewerResultDataConnection.GetOutputReaderFor(scenarioID);
      GravityOutputReaderBase reader = readerWrapper.GetOutputReaderFor(scenarioID);

      // Without an open output file there is nothing to read, so control falls through to the NaN
      // at the end.
      if (reader.IsOpen())
      {
        // Gutter links are tested before the field switch, so they take their own route and never
        // reach the node, conduit or headwall branches.
        if (reader.IsGutterLinkValid(elementID))
          return GetGutterResults(reader, elementID, scenarioID, fieldTypeName);

        switch (fieldTypeName)
        {
          // The checks run in a fixed order, so an element that is a valid gravity node is
          // answered from node results even if a later test would also match.
          case "BoundingDepthResults_DepthIn":
            if (reader.IsGravityNodeValid(elementID))
            {
              // A node with no gravity pipe attached has no bounding depth, so NaN is returned
              // instead of the stored value; node and conduit values are read at step 0 rather
              // than at timeStep.
              if (!((GravityResultDataConnectionBase)ResultDataConnection).HasGravityPipeConnection(elementID))
                return double.NaN;
              else
                return reader.GetDoubleResult(0, ElementResultType.GravityNode, elementID, fieldTypeName);
            }

            // Conduits return their own stored value under the same field name.
            if (reader.IsConduitValid(elementID))
              return reader.GetDoubleResult(0, ElementResultType.Conduit, elementID, fieldTypeName);

            // A headwall that the output lists as a boundary has a single basic depth, so the
            // inlet and outlet cases both answer with it.
            if (reader.IsBoundaryValid(elementID)
              && StormSewerResultDataConnection.DomainDataSet.DomainElementTypeID(elementID) == (int)DomainElementType.Headwall)
            {
              // Delegates to the broker registered as BasicDepthResults and passes the caller's
              // time step through.
              IResultRecordDataBroker depthDataBroker = ResultDataConnection.ResultRecordDataBroker("BasicDepthResults");
              return depthDataBroker.GetValue(elementID, scenarioID, "BasicDepthResults_Depth", timeStep);
            }

            else if (StormSewerResultDataConnection.DomainDataSet.DomainElementTypeID(elementID) == (int)DomainElementType.Headwall)
            {
              // A headwall that the output does not list as a boundary borrows the depth from its
              // outgoing link.
              HmIDCollection LinkID = ((IDomainDataSetSearch)ResultDataConnection.DomainDataSet).GetOutcomingLinkIDsFromNode(elementID);
              if (LinkID.Count > 0)
              {
                int StartNodeID = 0;
                int StopNodeID = 0;
                double StartInvert;
                double StopInvert;
                // Only the first outgoing link is used when a headwall has several.
                int GravityPipeID = LinkID[0];
                // Looks up the pipe's end nodes so that the next test can tell which end sits on
                // the headwall.
                DataBrokerHelperLibrary.GetStartAndStopInvert(ResultDataConnection.DomainDataSet, GravityPipeID, scenarioID, out StartInvert, out StopInvert, out StartNodeID, out StopNodeID);

                // If the headwall is the pipe's start node, the pipe's inlet depth is returned;
                // otherwise its outlet depth is returned. Both are asked through this broker's
                // three-argument GetValue overload.
                if (StartNodeID == elementID)
                  return GetValue(GravityPipeID, scenarioID, StormSewerOutputConstants.BoundingDepthResults_DepthIn);
                else
                  return GetValue(GravityPipeID, scenarioID, StormSewerOutputConstants.BoundingDepthResults_DepthOut);
              }
              // A headwall with no outgoing link has no pipe to borrow from.
              return double.NaN;
            }

            return double.NaN;
          // Outlet depth follows the same chain as the inlet case, with DepthOut read for nodes
          // and conduits. A headwall is still answered by which end of its pipe it sits on, not by
          // the field that was asked for.
          case "BoundingDepthResults_DepthOut":
            if (reader.IsGravityNodeValid(elementID))
            {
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
              IResultRecordDataBroker depthDataBroker = ResultDataConnection.ResultRecordDataBroker("BasicDepthResults");
              return depthDataBroker.GetValue(elementID, scenarioID, "BasicDepthResults_Depth", timeStep);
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
                  return GetValue(GravityPipeID, scenarioID, StormSewerOutputConstants.BoundingDepthResults_DepthIn);
                else
                  return GetValue(GravityPipeID, scenarioID, StormSewerOutputConstants.BoundingDepthResults_DepthOut);
              }

              return double.NaN;
            }
            return double.NaN;

          // Field names outside this record give NaN rather than an exception.
          default:
            return double.NaN;
        }
      }

      return double.NaN;
    }
    #endregion

    /// <summary>
    /// A gutter link has two possible sources: the separate gutter details file with section
    /// results or, failing that, catch basin results from the gravity reader passed in.
    /// </summary>
    private object GetGutterResults(GravityOutputReaderBase reader, int elementID, int scenarioID, string fieldTypeName)
    {
      GutterDetailsOutputReader gutterReader = StormSewerResultDataConnection.GetGutterOutputReaderFor(scenarioID).GetOutputReaderFor(scenarioID);
      // The sectional route is taken only when the gutter details file is open and lists this
      // link.
      if (gutterReader.IsOpen() && gutterReader.IsGutterLinkValid(elementID))
        return GetSectionalResults(elementID, scenarioID, fieldTypeName, gutterReader);

      return GetPrismaticGutterResults(reader, elementID, scenarioID, fieldTypeName);
    }

    private object GetSectionalResults(int elementID, int scenarioID, string fieldTypeName, GutterDetailsOutputReader reader)
    {
      // Gets the bounding depth broker built over the gutter details reader and reads the
      // requested field for this link at step 0.
      BoundingGutterSectionResultsDataBroker boundingGutterDataBroker = BoundingGutterSectionResultsDataBroker.GetBoundingDepthDataBroker(reader);
      return boundingGutterDataBroker.GetValue(fieldTypeName, elementID, 0);
    }

    /// <summary>
    /// Outlet depth comes from the catch basin that the link flows into. Inlet depth comes from
    /// catch basin results keyed by the link's own ID.
    /// </summary>
    private double GetPrismaticGutterResults(GravityOutputReaderBase reader, int elementID, int scenarioID, string fieldTypeName)
    {
      switch (fieldTypeName)
      {
        case "BoundingDepthResults_DepthOut":
          // The stop node is read from the gutter link's topology field; the cast to int? turns a
          // missing value into null instead of throwing.
          int? catchBasinID = (int?)StormSewerResultDataConnection.DomainDataSet.DomainElementManager((int)DomainElementType.GutterLinkElementManager).DomainElementField("HMITopologyStopNodeID", "HMIDataSetTopology").GetValue(elementID);
          if (catchBasinID != null)
          {
            IResultRecordDataBroker catchBasinGutterDataBroker = StormSewerResultDataConnection.ResultRecordDataBroker(StormSewerOutputConstants.CatchBasinGutterResults);
            // The catch basin gutter broker supplies the depth at the stop node; the result is
            // unboxed to double, so that broker must return a boxed double.
            return (double)catchBasinGutterDataBroker.GetValue((int)catchBasinID, scenarioID, StormSewerOutputConstants.CatchBasinGutterResults_Depth, 0);
          }

          // With no stop node there is no downstream catch basin to read.
          return double.NaN;

        case "BoundingDepthResults_DepthIn":
          return reader.GetDoubleResult(0, ElementResultType.CatchBasin, elementID, StormSewerOutputConstants.CatchBasinGutterResults_Depth);

        default:
          return double.NaN;
      }
    }
  }
}
