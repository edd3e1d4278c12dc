/*
 * Returns a conduit's middle energy grade line value as stored by the gravity reader under
 * "MiddleEnergyGradeResults_EnergyGradeLineMiddle". GetValue reads it at the hydraulic step
 * translated from the caller's step. GetValuesOverTime reads the conduit's whole hydraulic series
 * once and rearranges it onto the scenario's uber time steps. A non-EPS reader gives a single
 * value at step 0, and closed readers, other elements and other fields give NaN.
 */
using System;
using Syrofen.Calculations.StormSewer.Domain;
using Syrofen.Calculations.StormSewer.OutputReader;
using Syrofen.Calculations.Zendadex.OutputReader;

namespace Syrofen.Calculations.Zendadex.Domain
{
  public class SewerMiddleEnergyGradeResultsRecordDataBroker : StormSewerResultRecordDataBrokerBase
  {
    public SewerMiddleEnergyGradeResultsRecordDataBroker(GravityResultDataConnectionBase resultDataConnection) : base(resultDataConnection, "MiddleEnergyGradeResults")
    { }

    public override object GetValue(int elementID, int scenarioID, string fieldTypeName, int timeStep)
    {
      IGravityOutputReaderWrapper staticGravityOutputReaderWrapper = (IGravityOutputReaderWrapper)StormSewerResultDataConnection.GetOutputReaderFor(scenarioID);
      GravityOutputReaderBase outputReader = staticGravityOutputReaderWrapper.GetOutputReaderFor(scenarioID);

      if (outputReader.IsOpen())
      {
        // A value of -1 means the caller's step maps to no hydraulic step.
        int translatedTimeStepIndex = ((ZendadexResultDataConnection)StormSewerResultDataConnection).GetTranslatedHydraulicTimeStepIndex(scenarioID, timeStep);
        if (translatedTimeStepIndex == -1)
        {
          return double.NaN;
        }

        if (fieldTypeName == "MiddleEnergyGradeResults_EnergyGradeLineMiddle")
        {
          if (outputReader.IsConduitValid(elementID))
          {
            // The field name is passed to the reader as it is, with no conversion.
            return outputReader.GetDoubleResult(translatedTimeStepIndex, ElementResultType.Conduit, elementID, fieldTypeName);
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
        if(!(outputReader is SewerGravityEPSOutputReader))
        {
          // A non-EPS run holds one result, so the series is a single GetValue at step 0.
          return new double[] {(double)GetValue(elementID, scenarioID, fieldTypeName, 0)};
        }
        
        if (outputReader.IsConduitValid(elementID))
        {
          double[] uberTimeStepInSeconds = ((ZendadexResultDataConnection)ResultDataConnection).UberTimeStepsInSeconds(scenarioID);
          // The returned series has one entry per uber step of the scenario.
          int numberOfResults = uberTimeStepInSeconds.Length;
          double[] results = new double[numberOfResults];
          
          int numberOfHydraulicTimeSteps = ((SewerGravityEPSOutputHeaderReader)outputReader.Header).NumberOfHydraulicTimeSteps;
          
          double[] hydraulicResults = null;
          if (fieldTypeName == "MiddleEnergyGradeResults_EnergyGradeLineMiddle")
          {
            // The raw series is indexed by hydraulic step, not by uber step.
            hydraulicResults = outputReader.GetDoublesOverTime(ElementResultType.Conduit, elementID, fieldTypeName);
          }
          else
          {
            return NaNDoubleArray(scenarioID);
          }

          if (hydraulicResults == null)
          {
            // A series the reader does not supply is reported as all NaN.
            return NaNDoubleArray(scenarioID);
          }
          
          // Each uber step picks its hydraulic step. For example, if uber steps 0 to 2 map to 0,
          // -1 and 1, the result is [h0, NaN, h1].
          for (int resultIndex = 0; resultIndex < numberOfResults; resultIndex++)
          {
            int hydraulicTimeStepIndex = ((ZendadexResultDataConnection)StormSewerResultDataConnection).GetHydraulicTimeStepIndexFromUberTimeStepIndex(scenarioID, resultIndex);
            if (hydraulicTimeStepIndex == -1)
            {
              results[resultIndex] = double.NaN;
            }
            else
            {
              results[resultIndex] = hydraulicResults[hydraulicTimeStepIndex];
            }
          }
          
          return results;
        }
      }

      return NaNDoubleArray(scenarioID);
    }
  }
}
