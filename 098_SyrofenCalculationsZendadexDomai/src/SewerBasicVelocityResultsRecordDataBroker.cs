/*
 * Supplies velocity results for gravity nodes, gravity conduits and pressure links. If results
 * exist but the gravity reader is closed, both methods first open the scenario's results on the
 * connection. Only the BasicVelocityResults_Velocity field is served. Gravity nodes read their
 * outgoing velocity, conduits read the requested field, and any other element is looked up as a
 * link in the pressure results reader. Missing results, unmatched steps and other fields give NaN.
 * GetValue works at one caller step; GetValuesOverTime maps each uber step to a hydraulic or
 * pressure step.
 */
using System;

using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Calculations.StormSewer.Domain;
using Syrofen.Calculations.StormSewer.OutputReader;
using Syrofen.Calculations.Pressure.Domain;
using Syrofen.Calculations.Pressure.NumericalEngine;
using Syrofen.Calculations.Pressure.ResultsReader;
using Syrofen.Calculations.Zendadex.OutputReader;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Calculations.Zendadex.Domain
{
  public class SewerBasicVelocityResultsRecordDataBroker : StormSewerResultRecordDataBrokerBase
  {
    public SewerBasicVelocityResultsRecordDataBroker(GravityResultDataConnectionBase resultDataConnection)
      : base(resultDataConnection, "BasicVelocityResults")
    {
    }

    public override object GetValue(int elementID, int scenarioID, string fieldTypeName, int timeStep)
    {
      IGravityOutputReaderWrapper gravityOutputReaderWrapper = (IGravityOutputReaderWrapper)StormSewerResultDataConnection.GetOutputReaderFor(scenarioID);
      GravityOutputReaderBase sewerGravityEPSOutputReader = gravityOutputReaderWrapper.GetOutputReaderFor(scenarioID);

      // Lazy open: without it, a reader that was never opened would send every request down the
      // NaN path even though results exist. The IsOpen test below checks again after the attempt.
      if (StormSewerResultDataConnection.HasResults(scenarioID) && !sewerGravityEPSOutputReader.IsOpen())
      {
        StormSewerResultDataConnection.Open(scenarioID);
      }

      if (sewerGravityEPSOutputReader.IsOpen())
      {
        // Translated once for both gravity branches; -1 means no hydraulic step matches the
        // caller's step. The pressure branch uses its own translation.
        int translatedTimeStep = ((ZendadexResultDataConnection)StormSewerResultDataConnection).GetTranslatedHydraulicTimeStepIndex(scenarioID, timeStep);

        if (fieldTypeName == "BasicVelocityResults_Velocity")
        {
          if (sewerGravityEPSOutputReader.IsGravityNodeValid(elementID))
          {
            if (!((GravityResultDataConnectionBase)ResultDataConnection).HasGravityPipeConnection(elementID))
            {
              return Double.NaN; //Well, if it doesn't have a pipe connection, it is essentially an inlet node and may
              //not have a result for hydraulic grade line out.  So just pass NaN instead of attempting to read a result
              //that might crash.
            }
            if (translatedTimeStep == -1)
            {
              return Double.NaN;
            }

            return sewerGravityEPSOutputReader.GetDoubleResult(translatedTimeStep, ElementResultType.GravityNode, elementID, "BoundingVelocityResults_VelocityOut");
          }
          else if (sewerGravityEPSOutputReader.IsConduitValid(elementID))
          {
            if (translatedTimeStep == -1)
            {
              return Double.NaN;
            }
            return sewerGravityEPSOutputReader.GetDoubleResult(translatedTimeStep, ElementResultType.Conduit, elementID, fieldTypeName);
          }
          else
          {
            // Pressure links are consulted only while the gravity reader is open, because this
            // branch sits inside the IsOpen test.
            PressureResultsReader wnReader = ((IPressureResultDataConnection)ResultDataConnection).OutputReader(scenarioID, elementID);
            
            if (wnReader != null && wnReader.LinkIDExists(elementID.ToString()))
            {
              // This translated index serves only as a guard: a negative value gives NaN. The
              // velocity itself is looked up by time in seconds below.
              int translatedPressureTimeStepIndex = ((IPressureResultDataConnection)ResultDataConnection).GetTranslatedTimeStepIndex(scenarioID, elementID, timeStep);
              if (translatedPressureTimeStepIndex < 0)
              {
                return Double.NaN;
              }

              // Converts the caller's step index to seconds, truncated to int. For example, with
              // steps at 0, 300, 600 and 900 seconds, timeStep 3 asks the pressure reader for time
              // 900.
              int uberTimeStep = (int)((ZendadexResultDataConnection)ResultDataConnection).TimeStepsInSeconds(scenarioID)[timeStep];
              double pressurePipeVelocity = wnReader.GetVelocity(elementID.ToString(System.Globalization.CultureInfo.InvariantCulture), uberTimeStep);
              return pressurePipeVelocity;
            }
            else
            {
              return Double.NaN;
            }
          }
        }
        else
        {
          return Double.NaN;
        }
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

      if (StormSewerResultDataConnection.HasResults(scenarioID) && !sewerGravityEPSOutputReader.IsOpen())
      {
        StormSewerResultDataConnection.Open(scenarioID);
      }

      if (sewerGravityEPSOutputReader.IsOpen())
      {
        // Non-EPS readers give a one-element array from GetValue at step 0.
        if (!(sewerGravityEPSOutputReader is SewerGravityEPSOutputReader))
        {
          return new double[]{(double)GetValue(elementID, scenarioID, fieldTypeName, 0)};
        }

        if (fieldTypeName == "BasicVelocityResults_Velocity"
          && sewerGravityEPSOutputReader is SewerGravityEPSOutputReader)
        {
          double[] TimeStepsInSeconds = ((ZendadexResultDataConnection)ResultDataConnection).UberTimeStepsInSeconds(scenarioID);
          int cTimeStepCount = TimeStepsInSeconds.Length;
          double[] velocityArray = NewValuesOverTimeArray(cTimeStepCount);

          int numberOfHydraulicTimeSteps = ((SewerGravityEPSOutputHeaderReader)sewerGravityEPSOutputReader.Header).NumberOfHydraulicTimeSteps;

          // Gravity elements: the node is tested before the conduit. A node without a pipe
          // connection returns an all-NaN array, matching the NaN that GetValue returns for it.
          if (sewerGravityEPSOutputReader.IsGravityNodeValid(elementID) || sewerGravityEPSOutputReader.IsConduitValid(elementID))
          {
            double[] velocities = null;
            if (sewerGravityEPSOutputReader.IsGravityNodeValid(elementID))
            {
              if (!((GravityResultDataConnectionBase)ResultDataConnection).HasGravityPipeConnection(elementID))
              {
                return NaNDoubleArray(scenarioID);
              }
              velocities = sewerGravityEPSOutputReader.GetDoublesOverTime(ElementResultType.GravityNode, elementID, "BoundingVelocityResults_VelocityOut");
            }
            else if (sewerGravityEPSOutputReader.IsConduitValid(elementID))
            {
              velocities = sewerGravityEPSOutputReader.GetDoublesOverTime(ElementResultType.Conduit, elementID, fieldTypeName);
            }

            if (velocities == null)
            {
              return NaNDoubleArray(scenarioID);
            }
            
            // Slot k takes the velocity at the hydraulic index mapped from uber step k, or NaN
            // when that step maps to -1.
            for (int k = 0; k < cTimeStepCount; k++)
            { //It would likely be faster to use Buffer.BlockCopy, but not really certain that all translations are identity.
              int translatedHydraulicTimeStep = ((ZendadexResultDataConnection)StormSewerResultDataConnection).GetHydraulicTimeStepIndexFromUberTimeStepIndex(scenarioID, k);

              if (translatedHydraulicTimeStep == -1)
              {
                velocityArray[k] = Double.NaN;
              }
              else
              {
                velocityArray[k] = velocities[translatedHydraulicTimeStep];
              }
            }
          }
          else
          {
            PressureResultsReader wnReader = ((IPressureResultDataConnection)ResultDataConnection).OutputReader(scenarioID, elementID);

            if (wnReader != null && wnReader.LinkIDExists(elementID.ToString()))
            {
              // Pressure links: the full series is read once, then indexed by the element's local
              // pressure step for each uber step; -1 gives NaN for that slot.
              double[] pressureLinkVelocities = wnReader.GetVelocitiesForAllTimeSteps(elementID.ToString(System.Globalization.CultureInfo.InvariantCulture));
              for (int k = 0; k < cTimeStepCount; k++)
              { //It would likely be faster to use Buffer.BlockCopy, but not really certain that all translations are identity.
                int translatedPressureTimeStepIndex = ((ZendadexResultDataConnection)StormSewerResultDataConnection).GetLocalPressureTimeStepIndexFromUberTimeStepIndex(scenarioID, elementID, k);

                if (translatedPressureTimeStepIndex == -1)
                {
                  velocityArray[k] = Double.NaN;
                }
                else
                {
                  velocityArray[k] = pressureLinkVelocities[translatedPressureTimeStepIndex];
                }
              }
            }
            else
            {
              return NaNDoubleArray(scenarioID);
            }
          }

          return velocityArray;
        }
      }

      return NaNDoubleArray(scenarioID);

    }


  }

}
