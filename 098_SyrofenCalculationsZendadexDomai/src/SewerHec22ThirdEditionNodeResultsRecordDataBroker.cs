/*
 * Serves HEC-22 third-edition structure loss results, such as energy losses, inflow flags and the
 * entrance loss control type, for gravity nodes. A conduit is answered with the values of its
 * downstream structure, whose ID comes from the "GVFHec22PipeResults" broker. GetValue reads one
 * value at the hydraulic step that the connection maps the caller's step to. GetValuesOverTime
 * builds one entry per uber time step of the scenario by mapping each to a hydraulic step, or
 * falls back to a one-element array from GetValue at step 0 when the reader is not the EPS reader.
 * Unmapped steps give NaN, false or 0 by field type.
 */
using System;
using Syrofen.Calculations.StormSewer.Domain;
using Syrofen.Calculations.StormSewer.OutputReader;
using Syrofen.Calculations.Zendadex.OutputReader;
using Syrofen.Domain;

namespace Syrofen.Calculations.Zendadex.Domain
{
  public class SewerHec22ThirdEditionNodeResultsRecordDataBroker : StormSewerResultRecordDataBrokerBase
  {
    public SewerHec22ThirdEditionNodeResultsRecordDataBroker(GravityResultDataConnectionBase resultDataConnection) : base(resultDataConnection, "Hec22ThirdEditionNodeResults")
    { }

    /// <summary>
    /// Returns NaN for a closed reader, an element that is neither a gravity node nor a conduit,
    /// an unmapped time step or an unknown field; flags come back as bool and the control type as
    /// int.
    /// </summary>
    public override object GetValue(int elementID, int scenarioID, string fieldTypeName, int timeStep)
    {
      // The connection hands back a wrapper for the scenario, and the wrapper is asked again for
      // the reader itself. Both casts assume a gravity connection and throw on anything else.
      IGravityOutputReaderWrapper staticGravityOutputReaderWrapper = (IGravityOutputReaderWrapper)StormSewerResultDataConnection.GetOutputReaderFor(scenarioID);

      GravityOutputReaderBase outputReader = staticGravityOutputReaderWrapper.GetOutputReaderFor(scenarioID);

      // The same element test is repeated in each case below, so any element that is neither a
      // node nor a conduit gets NaN here before a time step is translated.
      if (outputReader.IsOpen() && (outputReader.IsGravityNodeValid(elementID) || outputReader.IsConduitValid(elementID)))
      {
        // A result of -1 means the caller's step has no matching hydraulic step, so no field can
        // be read.
        int translatedTimeStepIndex = ((ZendadexResultDataConnection)StormSewerResultDataConnection).GetTranslatedHydraulicTimeStepIndex(scenarioID, timeStep);
        if (translatedTimeStepIndex == -1)
        {
          return double.NaN;
        }

        switch (fieldTypeName)
        {
          case "Hec22ThirdEditionNodeResults_BenchingEnergyLoss":
          case "Hec22ThirdEditionNodeResults_EntranceLoss":
          case "Hec22ThirdEditionNodeResults_TotalAdditionalStructureEnergyLosses":
          case "Hec22ThirdEditionNodeResults_TotalAngledInflowEnergyLosses":
          case "Hec22ThirdEditionNodeResults_TotalPlungingInflowEnergyLosses":
          case "Hec22ThirdEditionNodeResults_TotalStructureEnergyLosses":
          {
            // Node IDs are tested before conduit IDs, so an element valid as a node is read
            // directly.
            if (outputReader.IsGravityNodeValid(elementID))
            {
              return outputReader.GetDoubleResult(translatedTimeStepIndex, ElementResultType.GravityNode, elementID, fieldTypeName);
            }

            if (outputReader.IsConduitValid(elementID))
            {
              int downstreamStructureID = elementID;
              // For a conduit the loss belongs to the structure at its lower end, so its ID is
              // read from the pipe results broker. That broker gets the caller's own step, not the
              // translated index, and the cast to int assumes it returns a boxed int.
              IResultRecordDataBroker hec22PipeResultRecordDataBroker = ResultDataConnection.ResultRecordDataBroker("GVFHec22PipeResults");
              int downstreamGravityNodeID = (int)hec22PipeResultRecordDataBroker.GetValue(downstreamStructureID, scenarioID, "GVFHec22PipeResults_DownstreamStructure", timeStep);
              return outputReader.GetDoubleResult(translatedTimeStepIndex, ElementResultType.GravityNode, downstreamGravityNodeID, fieldTypeName);
            }
          }
            break;

          case "Hec22ThirdEditionNodeResults_HasAngledInflow":
          case "Hec22ThirdEditionNodeResults_HasPlungingInflow":
          {
            if (outputReader.IsGravityNodeValid(elementID))
            {
              int has = outputReader.GetInt32Result(translatedTimeStepIndex, ElementResultType.GravityNode, elementID, fieldTypeName);
              // The reader stores the flag as an integer. Only 1 counts as true, so any other
              // stored value, 0 included, gives false.
              return has == 1;
            }

            if (outputReader.IsConduitValid(elementID))
            {
              int downstreamStructureID = elementID;
              IResultRecordDataBroker hec22PipeResultRecordDataBroker = ResultDataConnection.ResultRecordDataBroker("GVFHec22PipeResults");
              int downstreamGravityNodeID = (int)hec22PipeResultRecordDataBroker.GetValue(downstreamStructureID, scenarioID, "GVFHec22PipeResults_DownstreamStructure", timeStep);
              int hasValue = outputReader.GetInt32Result(translatedTimeStepIndex, ElementResultType.GravityNode, downstreamGravityNodeID, fieldTypeName);
              // Same flag rule as for a node, applied to the downstream structure.
              return hasValue == 1;
            }
          }
            break;
          // This field name has no "Hec22ThirdEditionNodeResults_" prefix and is passed to the
          // reader as written, so the raw integer code is returned without any mapping.
          case "EntranceLossControlType":
          {
            if (outputReader.IsGravityNodeValid(elementID))
            {
              return outputReader.GetInt32Result(translatedTimeStepIndex, ElementResultType.GravityNode, elementID, fieldTypeName);
            }

            if (outputReader.IsConduitValid(elementID))
            {
              int downstreamStructureID = elementID;
              IResultRecordDataBroker hec22PipeResultRecordDataBroker = ResultDataConnection.ResultRecordDataBroker("GVFHec22PipeResults");
              int downstreamGravityNodeID = (int)hec22PipeResultRecordDataBroker.GetValue(downstreamStructureID, scenarioID, "GVFHec22PipeResults_DownstreamStructure", timeStep);
              return outputReader.GetInt32Result(translatedTimeStepIndex, ElementResultType.GravityNode, downstreamGravityNodeID, fieldTypeName);
            }
          }
            break;
          // Unknown fields give NaN even though the flag and control type cases return bool and
          // int, so callers must not cast the result blindly.
          default:
            return double.NaN;
        }
      }

      return double.NaN;
    }

    public override Array GetValuesOverTime(int elementID, int scenarioID, string fieldTypeName)
    {
      IGravityOutputReaderWrapper staticGravityOutputReaderWrapper = (IGravityOutputReaderWrapper)StormSewerResultDataConnection.GetOutputReaderFor(scenarioID);
      GravityOutputReaderBase outputReader = staticGravityOutputReaderWrapper.GetOutputReaderFor(scenarioID);

      if (outputReader.IsOpen())
      {
        // The value -1 marks "no node found". It stays -1 for an element that is neither a node
        // nor a conduit, and the method then falls through to the NaN array.
        int nodeIndex = -1;
        if (outputReader.IsGravityNodeValid(elementID))
        {
          // The header map gives the node's position in the result arrays, which is not its ID.
          // The cast assumes the map returns a boxed int.
          nodeIndex = (int)outputReader.Header.GravityNodeIdToIndexMap[elementID];
        }
        else if (outputReader.IsConduitValid(elementID))
        {
          IResultRecordDataBroker hec22PipeResultRecordDataBroker = ResultDataConnection.ResultRecordDataBroker("GVFHec22PipeResults");
          // The downstream structure is looked up once at step 0, so the whole series for a
          // conduit comes from the node it drains to at the first step.
          int downstreamGravityNodeID = (int)hec22PipeResultRecordDataBroker.GetValue(elementID, scenarioID, "GVFHec22PipeResults_DownstreamStructure", 0);
          nodeIndex = (int)outputReader.Header.GravityNodeIdToIndexMap[downstreamGravityNodeID];
        }

        if (nodeIndex >= 0)
        {
          // Only the count of uber steps is used. It fixes the length of every series returned
          // below.
          double[] uberTimeStepInSeconds = ((ZendadexResultDataConnection)ResultDataConnection).UberTimeStepsInSeconds(scenarioID);
          int numberOfResults = uberTimeStepInSeconds.Length;

          switch (fieldTypeName)
          {
            case "Hec22ThirdEditionNodeResults_BenchingEnergyLoss":
            case "Hec22ThirdEditionNodeResults_EntranceLoss":
            case "Hec22ThirdEditionNodeResults_TotalAdditionalStructureEnergyLosses":
            case "Hec22ThirdEditionNodeResults_TotalAngledInflowEnergyLosses":
            case "Hec22ThirdEditionNodeResults_TotalPlungingInflowEnergyLosses":
            case "Hec22ThirdEditionNodeResults_TotalStructureEnergyLosses":
            {
              // A non-EPS reader holds a single result, so the series is one element from GetValue
              // at step 0.
              if (!(outputReader is SewerGravityEPSOutputReader))
              {
                return new double[] {(double)GetValue(elementID, scenarioID, fieldTypeName, 0)};
              }

              // Reads the node's full series indexed by hydraulic step. The field index is
              // computed with ElementResultType.Conduit while the values are node results.
              double[] hydraulicResults = ((SewerGravityEPSOutputReader)outputReader).DynamicHydraulic.GravityNodeDoubleResults(nodeIndex, outputReader.CalculateResultFieldIndex(ElementResultType.Conduit, fieldTypeName), false);
              double[] results = new double[numberOfResults];

              // Each uber step is mapped to a hydraulic step. For example, if uber step 3 maps to
              // hydraulic step 1, results[3] = hydraulicResults[1], and a mapping of -1 leaves
              // NaN.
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
            case "Hec22ThirdEditionNodeResults_HasAngledInflow":
            case "Hec22ThirdEditionNodeResults_HasPlungingInflow":
            {
              if (!(outputReader is SewerGravityEPSOutputReader))
              {
                // The cast to bool assumes GetValue took the flag branch. An unmapped step there
                // would return NaN, and this cast would throw.
                return new bool[] {(bool)GetValue(elementID, scenarioID, fieldTypeName, 0)};
              }

              int[] hydraulicResults = ((SewerGravityEPSOutputReader)outputReader).DynamicHydraulic.GravityNodeInt32Results(nodeIndex, outputReader.CalculateResultFieldIndex(ElementResultType.Conduit, fieldTypeName));
              bool[] results = new bool[numberOfResults];

              for (int resultIndex = 0; resultIndex < numberOfResults; resultIndex++)
              {
                int hydraulicTimeStepIndex = ((ZendadexResultDataConnection)StormSewerResultDataConnection).GetHydraulicTimeStepIndexFromUberTimeStepIndex(scenarioID, resultIndex);
                if (hydraulicTimeStepIndex == -1)
                {
                  // An unmapped step reads as "no inflow" (false), not NaN, because the array is
                  // bool.
                  results[resultIndex] = false;
                }
                else
                {
                  results[resultIndex] = hydraulicResults[hydraulicTimeStepIndex] == 1;
                }
              }
              return results;
            }
            case "EntranceLossControlType":
            {
              if (!(outputReader is SewerGravityEPSOutputReader))
              {
                // The cast to int assumes GetValue returned an int. An unmapped step there would
                // return NaN, and this cast would throw.
                return new int[] {(int)GetValue(elementID, scenarioID, fieldTypeName, 0)};
              }

              int[] hydraulicResults = ((SewerGravityEPSOutputReader)outputReader).DynamicHydraulic.GravityNodeInt32Results(nodeIndex, outputReader.CalculateResultFieldIndex(ElementResultType.Conduit, fieldTypeName));
              int[] results = new int[numberOfResults];

              for (int resultIndex = 0; resultIndex < numberOfResults; resultIndex++)
              {
                int hydraulicTimeStepIndex = ((ZendadexResultDataConnection)StormSewerResultDataConnection).GetHydraulicTimeStepIndexFromUberTimeStepIndex(scenarioID, resultIndex);
                if (hydraulicTimeStepIndex == -1)
                {
                  // An unmapped step gives control type 0 because the array is int.
                  results[resultIndex] = 0;
                }
                else
                {
                  results[resultIndex] = hydraulicResults[hydraulicTimeStepIndex];
                }
              }
              return results;
            }
            default:
              // Unknown fields give a NaN double array sized by the scenario, not a bool or int
              // array.
              return NaNDoubleArray(scenarioID);
          }
        }
      }

      return NaNDoubleArray(scenarioID);
    }
  }
}
