/*
 * Answers whether a gravity conduit or node is surcharged, reading integer flags from the gravity
 * output file and treating a stored 1 as true. IsSurcharged reads the flag at the requested step.
 * In GetValue, IsEverSurcharged reads the flag at the last time step instead. For the EPS reader,
 * steps are translated to the file's hydraulic index and mostly read through its DynamicHydraulic
 * results; other gravity readers are read directly at the raw step. Paths without a result yield
 * false, or an all-false array, rather than NaN.
 */
using System;

using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Calculations.StormSewer.Domain;
using Syrofen.Calculations.StormSewer.OutputReader;
using Syrofen.Calculations.Pressure.Domain;
using Syrofen.Calculations.Pressure.ResultsReader;
using Syrofen.Calculations.Zendadex.OutputReader;
using Syrofen.Support.Support;

namespace Syrofen.Calculations.Zendadex.Domain
{
  public class SewerBasicSurchargedResultsRecordDataBroker : StormSewerResultRecordDataBrokerBase
  {
    public SewerBasicSurchargedResultsRecordDataBroker(GravityResultDataConnectionBase resultDataConnection)
      : base(resultDataConnection, "BasicSurchargedResults")
    {
    }

    public override object GetValue(int elementID, int scenarioID, string fieldTypeName, int timeStep)
    {
      IGravityOutputReaderWrapper gravityOutputReaderWrapper = (IGravityOutputReaderWrapper)StormSewerResultDataConnection.GetOutputReaderFor(scenarioID);
      GravityOutputReaderBase sewerGravityEPSOutputReader = gravityOutputReaderWrapper.GetOutputReaderFor(scenarioID);

      // Default answer for a closed reader, an unknown field, an element that is neither a valid
      // conduit nor node, or an unmatched time step.
      bool RetVal = false;

      if (!sewerGravityEPSOutputReader.IsOpen())
      {
        return RetVal;
      }

      // Left at 0 for non-EPS readers, which use the caller's raw step instead. For the EPS
      // reader, -1 marks a step with no hydraulic match.
      int translatedHydraulicTimeStep = 0;
      if (sewerGravityEPSOutputReader is SewerGravityEPSOutputReader)
      {
        ZendadexResultDataConnection zendadexResultDataConnection = ResultDataConnection as ZendadexResultDataConnection;
        translatedHydraulicTimeStep = zendadexResultDataConnection.GetTranslatedHydraulicTimeStepIndex(scenarioID, timeStep);
      }

      switch(fieldTypeName)
      {
        case "BasicSurchargedResults_IsSurcharged":
          if (sewerGravityEPSOutputReader.IsConduitValid(elementID))
          {
            // The header maps element ID to the position DynamicHydraulic uses. The field's column
            // index is computed from the field name for conduit results.
            int conduitIndex = (int)sewerGravityEPSOutputReader.Header.ConduitIdToIndexMap[elementID];
            if (sewerGravityEPSOutputReader is SewerGravityEPSOutputReader)
            {
              if (translatedHydraulicTimeStep == -1)
              {
                return RetVal;
              }
              else
              {
                return ((SewerGravityEPSOutputReader)sewerGravityEPSOutputReader).DynamicHydraulic.ConduitInt32ResultAt(translatedHydraulicTimeStep, conduitIndex, sewerGravityEPSOutputReader.CalculateResultFieldIndex(ElementResultType.Conduit, fieldTypeName)) == 1;
              }
            }
            else
            {
              return (sewerGravityEPSOutputReader.GetInt32Result(timeStep, ElementResultType.Conduit, elementID, fieldTypeName) == 1);
            }
          }
          else if (sewerGravityEPSOutputReader.IsGravityNodeValid(elementID))
          {
            int gravityNodeIndex = (int)sewerGravityEPSOutputReader.Header.GravityNodeIdToIndexMap[elementID];
            if (sewerGravityEPSOutputReader is SewerGravityEPSOutputReader)
            {
              if (translatedHydraulicTimeStep == -1)
              {
                return RetVal;
              }
              else
              {
                return ((SewerGravityEPSOutputReader)sewerGravityEPSOutputReader).DynamicHydraulic.GravityNodeInt32ResultAt(translatedHydraulicTimeStep, gravityNodeIndex, sewerGravityEPSOutputReader.CalculateResultFieldIndex(ElementResultType.GravityNode, fieldTypeName)) == 1;
              }
            }
            else
            {
              return (sewerGravityEPSOutputReader.GetInt32Result(timeStep, ElementResultType.GravityNode, elementID, fieldTypeName) == 1);
            }
          }
          break;
        // For the EPS reader, the flag is read at the last time step, whatever step was asked for.
        // The requested step only decides whether false is returned instead, when it maps to -1.
        case "BasicSurchargedResults_IsEverSurcharged":
          if (sewerGravityEPSOutputReader.IsConduitValid(elementID))
          {
            int conduitIndex = (int)sewerGravityEPSOutputReader.Header.ConduitIdToIndexMap[elementID];
            if (sewerGravityEPSOutputReader is SewerGravityEPSOutputReader)
            {
              if (translatedHydraulicTimeStep != -1)
              {
                // Last index of the connection's TimeStepsInSeconds list, for example 24 when
                // there are 25 steps. This is not the uber list used in GetValuesOverTime.
                int length = this.ResultDataConnection.TimeStepsInSeconds(scenarioID).Length - 1;
                return (sewerGravityEPSOutputReader.GetInt32Result(length, ElementResultType.Conduit, elementID, fieldTypeName) == 1);
              }
              else
              {
                return RetVal;
              }
            }
            else
            {
              return (sewerGravityEPSOutputReader.GetInt32Result(timeStep, ElementResultType.Conduit, elementID, fieldTypeName) == 1);
            }
          }
          else if (sewerGravityEPSOutputReader.IsGravityNodeValid(elementID))
          {
            int gravityNodeIndex = (int)sewerGravityEPSOutputReader.Header.GravityNodeIdToIndexMap[elementID];
            if (sewerGravityEPSOutputReader is SewerGravityEPSOutputReader)
            {
              if (translatedHydraulicTimeStep != -1)
              {
                int length = this.ResultDataConnection.TimeStepsInSeconds(scenarioID).Length - 1;
                return (sewerGravityEPSOutputReader.GetInt32Result(length, ElementResultType.GravityNode, elementID, fieldTypeName) == 1);
              }
              else
              {
                return RetVal;
              }
            }
            else
            {
              return (sewerGravityEPSOutputReader.GetInt32Result(timeStep, ElementResultType.GravityNode, elementID, fieldTypeName) == 1);
            }
          }
          break;
      }

      return RetVal;
    }

    /// <summary>
    /// A closed reader, or an element that is neither a conduit nor a gravity node, gives an
    /// all-false array. A non-EPS reader gives a one-element array from GetValue at step 0. Both
    /// surcharge fields are read as stored per-step flags.
    /// </summary>
    public override System.Array GetValuesOverTime(int elementID, int scenarioID, string fieldTypeName)
    {
      IGravityOutputReaderWrapper gravityOutputReaderWrapper = (IGravityOutputReaderWrapper)StormSewerResultDataConnection.GetOutputReaderFor(scenarioID);
      GravityOutputReaderBase sewerGravityEPSOutputReader = gravityOutputReaderWrapper.GetOutputReaderFor(scenarioID);

      if (!sewerGravityEPSOutputReader.IsOpen())
      {
        return FalseBoolArray(scenarioID);
      }

      if (!(sewerGravityEPSOutputReader is SewerGravityEPSOutputReader))
      {
        return new bool[]{(bool)GetValue(elementID, scenarioID, fieldTypeName, 0)};
      }

      if(!(sewerGravityEPSOutputReader.IsConduitValid(elementID) || sewerGravityEPSOutputReader.IsGravityNodeValid(elementID))) {
        return FalseBoolArray(scenarioID);
      }
      

      if (fieldTypeName == "BasicSurchargedResults_IsSurcharged" || fieldTypeName == "BasicSurchargedResults_IsEverSurcharged")
      {
        double[] TimeStepsInSeconds = ((ZendadexResultDataConnection)ResultDataConnection).UberTimeStepsInSeconds(scenarioID);
        int cTimeStepCount = TimeStepsInSeconds.Length;
        bool[] isSurchargedArray = new bool[cTimeStepCount];

        int numberOfHydraulicTimeSteps = ((SewerGravityEPSOutputHeaderReader)sewerGravityEPSOutputReader.Header).NumberOfHydraulicTimeSteps;
        int[] surchargedStates = null;

        // Here the gravity node is tested before the conduit, the reverse of GetValue.
        if (sewerGravityEPSOutputReader.IsGravityNodeValid(elementID))
        {
          int gravityNodeIndex = (int)sewerGravityEPSOutputReader.Header.GravityNodeIdToIndexMap[elementID];
          // The whole flag series for the element, indexed by hydraulic time step.
          surchargedStates = ((SewerGravityEPSOutputReader)sewerGravityEPSOutputReader).DynamicHydraulic.GravityNodeInt32Results(gravityNodeIndex, sewerGravityEPSOutputReader.CalculateResultFieldIndex(ElementResultType.GravityNode, fieldTypeName));
        }
        else if (sewerGravityEPSOutputReader.IsConduitValid(elementID))
        {
          int conduitIndex = (int)sewerGravityEPSOutputReader.Header.ConduitIdToIndexMap[elementID];
          surchargedStates = ((SewerGravityEPSOutputReader)sewerGravityEPSOutputReader).DynamicHydraulic.ConduitInt32Results(conduitIndex, sewerGravityEPSOutputReader.CalculateResultFieldIndex(ElementResultType.Conduit, fieldTypeName));
        }

        if (surchargedStates == null)
        {
          return FalseBoolArray(scenarioID);
        }

        // Each uber step k maps to a hydraulic step. An unmatched step (-1) stays false; otherwise
        // the flag at that step, compared with 1, fills slot k. For IsEverSurcharged this copies
        // the stored per-step values rather than repeating the last step as GetValue does.
        for (int k = 0; k < cTimeStepCount; k++)
        { //It would likely be faster to use Buffer.BlockCopy, but not really certain that all translations are identity.
          int translatedHydraulicTimeStep = ((ZendadexResultDataConnection)StormSewerResultDataConnection).GetHydraulicTimeStepIndexFromUberTimeStepIndex(scenarioID, k);

          if (translatedHydraulicTimeStep == -1)
          {
            isSurchargedArray[k] = false;
          }
          else
          {
            isSurchargedArray[k] = surchargedStates[translatedHydraulicTimeStep] == 1;
          }
        }

        return isSurchargedArray;
      }

      return FalseBoolArray(scenarioID);
    }

    /// <summary>
    /// All-false array sized like the base NaN array for the scenario, so boolean and numeric
    /// series have the same length. New bool arrays start as all false in C#.
    /// </summary>
    protected bool[] FalseBoolArray(int scenarioID)
    {
      bool[] falseBools = new bool[base.NaNDoubleArray(scenarioID).Length];
      return falseBools;
    }
  }
}
