/*
 * Returns start and stop top widths (spread) for gutter links only. GetValue prefers sectional
 * results from the scenario's gutter details file and falls back to catch basin spread read
 * through the gravity output file. Any other element, or both files closed, gives double.NaN.
 */
using System;

using Syrofen.Calculations.StormSewer.Domain;
using Syrofen.Calculations.StormSewer.OutputReader;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Support.Support;

namespace Syrofen.Calculations.Melrevik.Domain
{
  public class StormBoundingTopWidthResultsRecordDataBroker : StormSewerResultRecordDataBrokerBase
  {
    public StormBoundingTopWidthResultsRecordDataBroker(MelrevikResultDataConnection resultDataConnection)
      : base(resultDataConnection, "BoundingTopWidthResults") 
    {
    }

    #region IResultRecordDataBroker Members

    /// <summary>
    /// The gutter details reader is tried first, before the gravity reader is even fetched.
    /// </summary>
    public override object GetValue(int elementID, int scenarioID, string fieldTypeName, int timeStep)
    {
      GutterDetailsOutputReader gutterReader = StormSewerResultDataConnection.GetGutterOutputReaderFor(scenarioID).GetOutputReaderFor(scenarioID);
      if (gutterReader.IsOpen() && gutterReader.IsGutterLinkValid(elementID))
        return GetSectionalResults(elementID, scenarioID, fieldTypeName, gutterReader);

      IGravityOutputReaderWrapper readerWrapper = (IGravityOutputReaderWrapper)StormSewerResultDataConnection.GetOutputReaderFor(scenarioID);
      GravityOutputReaderBase reader = readerWrapper.GetOutputReaderFor(scenarioID);

      // Elements that are not gutter links in the gravity output fall through to NaN.
      if (reader.IsOpen() && reader.IsGutterLinkValid(elementID))
      {
        return GetPrismaticResults(elementID, scenarioID, fieldTypeName, reader);
      }

      return Double.NaN;

    }

    /// <summary>
    /// The stop width is the spread at the catch basin the link flows into. The start width is
    /// catch basin spread keyed by the link's own ID.
    /// </summary>
    private object GetPrismaticResults(int elementID, int scenarioID, string fieldTypeName, GravityOutputReaderBase reader)
    {
      switch (fieldTypeName)
      {
        case "BoundingTopWidthResults_StopTopWidth":
          // The stop node comes from the link's topology field; a null value means NaN, and the
          // catch basin broker's result is returned still boxed.
          int? catchBasinID = (int?)StormSewerResultDataConnection.DomainDataSet.DomainElementManager((int)DomainElementType.GutterLinkElementManager).DomainElementField("HMITopologyStopNodeID", "HMIDataSetTopology").GetValue(elementID);
          if (catchBasinID != null)
          {
            IResultRecordDataBroker catchBasinGutterDataBroker = StormSewerResultDataConnection.ResultRecordDataBroker(StormSewerOutputConstants.CatchBasinGutterResults);
            return catchBasinGutterDataBroker.GetValue((int)catchBasinID, scenarioID, StormSewerOutputConstants.CatchBasinGutterResults_Spread, 0);
          }
          return double.NaN;

        case "BoundingTopWidthResults_StartTopWidth":
          return reader.GetDoubleResult(0, ElementResultType.CatchBasin, elementID, StormSewerOutputConstants.CatchBasinGutterResults_Spread);

        default:
          return double.NaN;
      }
    }

    private object GetSectionalResults(int elementID, int scenarioID, string fieldTypeName, GutterDetailsOutputReader reader)
    {
      // Uses the spread broker built over the gutter details reader and reads the field for this
      // link at step 0.
      BoundingGutterSectionResultsDataBroker boundingGutterDataBroker = BoundingGutterSectionResultsDataBroker.GetBoundingSpreadDataBroker(reader);
      return boundingGutterDataBroker.GetValue(fieldTypeName, elementID, 0);
    }

    #endregion
  }

}
