/*
 * Derives pipe flow time for gravity conduits as conduit length divided by velocity. Length comes
 * from the domain data set and velocity from the BasicVelocityResults broker, not from the output
 * file. GetValue does this for one time step, and GetValuesOverTime does it slot by slot over the
 * velocity series. Non-conduit elements and closed readers give NaN.
 */
using System;

using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Calculations.StormSewer.OutputReader;
using Syrofen.Calculations.Pressure.Domain;
using Syrofen.Calculations.Zendadex.OutputReader;
using Syrofen.Calculations.Pressure.ResultsReader;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Calculations.Zendadex.Domain
{
  public class SewerBasicPipeFlowTimeResultsRecordDataBroker : StormSewer.Domain.StormSewerResultRecordDataBrokerBase
  {
    public SewerBasicPipeFlowTimeResultsRecordDataBroker(ZendadexResultDataConnection resultDataConnection)
      : base(resultDataConnection, "BasicPipeFlowTimeResults")
    { }

    public override object GetValue(int elementID, int scenarioID, string fieldTypeName, int timeStep)
    {
      IGravityOutputReaderWrapper gravityOutputReaderWrapper = (IGravityOutputReaderWrapper)StormSewerResultDataConnection.GetOutputReaderFor(scenarioID);
      GravityOutputReaderBase sewerGravityEPSOutputReader = gravityOutputReaderWrapper.GetOutputReaderFor(scenarioID);

      if (!sewerGravityEPSOutputReader.IsOpen())
      {
        return Double.NaN;
      }
      int translatedHydraulicTimeStep = ((ZendadexResultDataConnection)StormSewerResultDataConnection).GetTranslatedHydraulicTimeStepIndex(scenarioID, timeStep);

      if (sewerGravityEPSOutputReader.IsConduitValid(elementID))
      {
        IUnitizedField conduitLengthDomainField = StandardFieldNameLibrary.GetUnifiedLengthField((int)DomainElementType.ConduitElementManager, ResultDataConnection.DomainDataSet);
        // The working unit must be set before GetDoubleValue, because it fixes the unit the length
        // is returned in.
        conduitLengthDomainField.WorkingUnitIndex = (UnitConversionManager.UnitIndex)63; //feet

        double conduitLength = conduitLengthDomainField.GetDoubleValue(elementID); ;

        IResultRecordDataBroker sewerBasicVelocityResults = ResultDataConnection.ResultRecordDataBroker("BasicVelocityResults");
        double velocity = (double)sewerBasicVelocityResults.GetValue(elementID, scenarioID, "BasicVelocityResults_Velocity", timeStep);

        // Plain floating-point division: a length of 300 over a velocity of 2.5 gives 120. A zero
        // velocity gives infinity, zero over zero gives NaN, and a NaN velocity gives NaN.
        return conduitLength / velocity;
      }
      else
      {
        return Double.NaN;
      }
    }

    public override System.Array GetValuesOverTime(int elementID, int scenarioID, string fieldTypeName)
    {
      IGravityOutputReaderWrapper gravityOutputReaderWrapper = (IGravityOutputReaderWrapper)StormSewerResultDataConnection.GetOutputReaderFor(scenarioID);
      GravityOutputReaderBase sewerGravityEPSOutputReader = gravityOutputReaderWrapper.GetOutputReaderFor(scenarioID);

      if (!sewerGravityEPSOutputReader.IsOpen())
      {
        return NaNDoubleArray(scenarioID);
      }

      if (!(sewerGravityEPSOutputReader is SewerGravityEPSOutputReader))
      {
        return new double[]{(double)GetValue(elementID, scenarioID, fieldTypeName, 0)};
      }

      if (fieldTypeName == "BasicPipeFlowTimeResults_PipeFlowTime"
        && sewerGravityEPSOutputReader is SewerGravityEPSOutputReader)
      {
        double[] TimeStepsInSeconds = ((ZendadexResultDataConnection)ResultDataConnection).UberTimeStepsInSeconds(scenarioID);
        int cTimeStepCount = TimeStepsInSeconds.Length;
        // Starts as a NaN array, so an element that is not a valid conduit returns all NaN. The
        // loop relies on this array and the velocity series each having at least cTimeStepCount
        // entries.
        double[] pipeFlowTimeArray = NaNDoubleArray(scenarioID);

        int numberOfHydraulicTimeSteps = ((SewerGravityEPSOutputHeaderReader)sewerGravityEPSOutputReader.Header).NumberOfHydraulicTimeSteps;

        if (sewerGravityEPSOutputReader.IsConduitValid(elementID))
        {
          IUnitizedField conduitLengthDomainField = StandardFieldNameLibrary.GetUnifiedLengthField((int)DomainElementType.ConduitElementManager, ResultDataConnection.DomainDataSet);
          conduitLengthDomainField.WorkingUnitIndex = (UnitConversionManager.UnitIndex)63; //feet

          double conduitLength = conduitLengthDomainField.GetDoubleValue(elementID);

          IResultRecordDataBroker sewerBasicVelocityResults = ResultDataConnection.ResultRecordDataBroker("BasicVelocityResults");
          double[] velocities = (double[])sewerBasicVelocityResults.GetValuesOverTime(elementID, scenarioID, "BasicVelocityResults_Velocity");

          // Each slot divides the same length by that step's velocity, so steps whose velocity is
          // NaN stay NaN.
          for (int k = 0; k < cTimeStepCount; k++)
          {
            pipeFlowTimeArray[k] = conduitLength / velocities[k];
          }

        }

        return pipeFlowTimeArray;
      }

      return NaNDoubleArray(scenarioID);

    }
  }

}
