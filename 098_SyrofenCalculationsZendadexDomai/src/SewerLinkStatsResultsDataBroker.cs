/*
 * Serves link statistics, namely time to and size of maximum flow and maximum velocity. A conduit
 * known to the gravity reader is answered from that reader's statistics. Any other element is
 * looked up in the pressure result file the connection assigns to it, where times are converted
 * from seconds to hours and maximum flow is converted to cubic feet per second. Closed readers,
 * unmatched links and unknown fields give NaN.
 */
using Syrofen.Calculations.Pressure.NumericalEngine;
using Syrofen.Calculations.StormSewer.OutputReader;
using Syrofen.Domain;
using Syrofen.Support.Units;
using Syrofen.Calculations.Pressure.ResultsReader;
using Syrofen.Calculations.StormSewer.Domain;
using Syrofen.Calculations.Zendadex.OutputReader;

namespace Syrofen.Calculations.Zendadex.Domain
{
  public class SewerLinkStatsResultsDataBroker : StormSewerResultRecordDataBrokerBase
  {
    public SewerLinkStatsResultsDataBroker(IResultDataConnection resultDataConnection) : base(resultDataConnection, "LinkStatisticsResults")
    { }

    public override object GetValue(int elementID, int scenarioID, string fieldTypeName, int timeStep)
    {
      IGravityOutputReaderWrapper staticGravityOutputReaderWrapper = (IGravityOutputReaderWrapper)StormSewerResultDataConnection.GetOutputReaderFor(scenarioID);
      GravityOutputReaderBase outputReader = staticGravityOutputReaderWrapper.GetOutputReaderFor(scenarioID);

      if (outputReader.IsOpen())
      {
        if (outputReader.IsConduitValid(elementID))
        {
          // For conduits the field name goes to the statistics reader unchanged, so no unit
          // conversion is applied here.
          return ((GravityOutputStatisticsReaderBase)outputReader.Statistics).StatisticsDoubleResultFor(ElementResultType.Conduit, elementID, fieldTypeName);
        }
        else
        {
          // A value of -1 means no pressure result file holds this element.
          int outputReaderWrapperIndex = ((ZendadexResultDataConnection)StormSewerResultDataConnection).GetPressureResultFileIndexGivenElementID(scenarioID, elementID);
          if (outputReaderWrapperIndex == -1)
          {
            return double.NaN;
          }

          // The reader is chosen by element as well as scenario. A null reader, or one that does
          // not know the link, falls through to NaN.
          PressureResultsReader linkStatResultsReader = ((IPressureResultDataConnection)ResultDataConnection).OutputReader(scenarioID, elementID);

          // The pressure reader keys links by their ID as text.
          string linkIDString = elementID.ToString();

          if (linkStatResultsReader != null && linkStatResultsReader.LinkIDExists(linkIDString))
          {
            switch (fieldTypeName)
            {
              case "LinkStatisticsResults_TimeToMaxFlow":
                {
                  double timeToMaxFlowInSeconds = linkStatResultsReader.GetTimeOfMaxFlow(linkIDString);
                  // The reader gives seconds and the field is in hours. For example, 5400 s
                  // becomes 1.5.
                  return timeToMaxFlowInSeconds / 3600.0;
                }
              case "LinkStatisticsResults_MaxFlow":
                {
                  double maxFlowInMGD = linkStatResultsReader.GetMaxFlow(linkIDString);
                  // Converted into cubic feet per second, treating the reader's value as gallons
                  // per minute.
                  return Unit.CFS.ConvertFrom(maxFlowInMGD, Unit.GPM);
                }
              case "LinkStatisticsResults_TimeToMaxVelocity":
                {
                  double timeToMaxVelocityInSeconds = linkStatResultsReader.GetTimeOfMaxVelocity(linkIDString);
                  return timeToMaxVelocityInSeconds / 3600.0;
                }
              case "LinkStatisticsResults_MaxVelocity":
                {
                  // Maximum velocity is returned as the reader gives it, with no conversion.
                  return linkStatResultsReader.GetMaxVelocity(linkIDString);
                }
            }
          }
        }
      }

      return double.NaN;
    }
  }
}
