/*
 * Derives a conduit's middle depth as the mean of its "BoundingDepthResults_DepthIn" and
 * "BoundingDepthResults_DepthOut" values. GetValue reads both at the translated hydraulic step.
 * GetValuesOverTime takes both series from the "BoundingDepthResults" broker, averages them, and
 * blanks out the uber steps that have no hydraulic match. Non-EPS readers yield a one-element
 * array from GetValue at step 0, and elements other than conduits or other fields yield NaN.
 */
using System;
using Syrofen.Calculations.StormSewer.Domain;
using Syrofen.Calculations.StormSewer.OutputReader;
using Syrofen.Domain;
using Syrofen.Calculations.Zendadex.OutputReader;

namespace Syrofen.Calculations.Zendadex.Domain
{
  public class SewerMiddleDepthResultsRecordDataBroker : StormSewerResultRecordDataBrokerBase
  {
    public SewerMiddleDepthResultsRecordDataBroker(GravityResultDataConnectionBase resultDataConnection) : base(resultDataConnection, "MiddleDepthResults")
    { }

    public override object GetValue(int elementID, int scenarioID, string fieldTypeName, int timeStep)
    {
      IGravityOutputReaderWrapper staticGravityOutputReaderWrapper = (IGravityOutputReaderWrapper)StormSewerResultDataConnection.GetOutputReaderFor(scenarioID);
      GravityOutputReaderBase outputReader = staticGravityOutputReaderWrapper.GetOutputReaderFor(scenarioID);

      if (outputReader.IsOpen())
      {
        // A value of -1 means the caller's step has no hydraulic counterpart.
        int translatedTimeStepIndex = ((ZendadexResultDataConnection)StormSewerResultDataConnection).GetTranslatedHydraulicTimeStepIndex(scenarioID, timeStep);
        if (translatedTimeStepIndex == -1)
        {
          return double.NaN;
        }

        if (fieldTypeName == "MiddleDepthResults_DepthMiddle")
        {
          if (outputReader.IsConduitValid(elementID))
          {
            double depthIn = outputReader.GetDoubleResult(translatedTimeStepIndex, ElementResultType.Conduit, elementID, "BoundingDepthResults_DepthIn");
            double depthOut = outputReader.GetDoubleResult(translatedTimeStepIndex, ElementResultType.Conduit, elementID, "BoundingDepthResults_DepthOut");

            // The midpoint depth is the plain average. For example, depths of 0.8 and 1.2 give
            // 1.0. A NaN at either end makes the result NaN.
            return (depthIn + depthOut) / 2.0;
          }
          return double.NaN;
        }
        return double.NaN;
      }

      return double.NaN;
    }

    public override Array GetValuesOverTime(int elementID, int scenarioID, string fieldTypeName)
    {
      IGravityOutputReaderWrapper staticGravityOutputReaderWrapper = (IGravityOutputReaderWrapper)StormSewerResultDataConnection.GetOutputReaderFor(scenarioID);
      GravityOutputReaderBase outputReader = staticGravityOutputReaderWrapper.GetOutputReaderFor(scenarioID);

      if (outputReader.IsOpen())
      {
        if (!(outputReader is SewerGravityEPSOutputReader))
        {
          // A non-EPS run keeps one result, so the series is a single GetValue at step 0.
          return new double[] {(double)GetValue(elementID, scenarioID, fieldTypeName, 0)};
        }
        
        if (outputReader.IsConduitValid(elementID))
        {
          double[] uberTimeStepInSeconds = ((ZendadexResultDataConnection)ResultDataConnection).UberTimeStepsInSeconds(scenarioID);
          // The number of uber steps fixes the length of the returned series.
          int numberOfResults = uberTimeStepInSeconds.Length;
          double[] results = new double[numberOfResults];
          
          int numberOfHydraulicTimeSteps = ((SewerGravityEPSOutputHeaderReader)outputReader.Header).NumberOfHydraulicTimeSteps;
          
          double[] hydraulicResults = null;
          if (fieldTypeName == "MiddleDepthResults_DepthMiddle")
          {
            IResultRecordDataBroker boundingDepthResultRecordDataBroker = ResultDataConnection.ResultRecordDataBroker("BoundingDepthResults");
            // Both series come from the bounding depth broker, not straight from the reader, and
            // the loop assumes depthOut is at least as long as depthIn.
            double[] depthIn = (double[])boundingDepthResultRecordDataBroker.GetValuesOverTime(elementID, scenarioID, "BoundingDepthResults_DepthIn");
            double[] depthOut = (double[])boundingDepthResultRecordDataBroker.GetValuesOverTime(elementID, scenarioID, "BoundingDepthResults_DepthOut");
            // The averages are written back into the depthIn array, so that array is overwritten,
            // not copied.
            hydraulicResults = depthIn;
            for (int i = 0; i < depthIn.Length; i++)
            {
              hydraulicResults[i] = (depthIn[i] + depthOut[i]) / 2.0;
            }
          }
          else
          {
            return NaNDoubleArray(scenarioID);
          }

          if (hydraulicResults == null)
          {
            return NaNDoubleArray(scenarioID);
          }

          // The mapping is used only to decide which steps become NaN. The value at each index
          // comes from the same index of the averaged series, so that series must have at least
          // one entry per uber step.
          for (int resultIndex = 0; resultIndex < numberOfResults; resultIndex++)
          {
            int hydraulicTimeStepIndex = ((ZendadexResultDataConnection)StormSewerResultDataConnection).GetHydraulicTimeStepIndexFromUberTimeStepIndex(scenarioID, resultIndex);
            if (hydraulicTimeStepIndex == -1)
            {
              results[resultIndex] = double.NaN;
            }
            else
            {
              // The bounding depth series already follow the uber steps.
              results[resultIndex] = hydraulicResults[resultIndex];
            }
          }

          return results;
        }
      }


      return NaNDoubleArray(scenarioID);
    }
  }
}
