/*
 * Computes a conduit's total lateral inflow by summing the "BasicFlowResults_Flow" values of the
 * laterals the connection reports as joined to it. GetValue sums at one step. GetValuesOverTime
 * returns a single value for a non-EPS reader and otherwise builds a series through
 * GetTotalLateralInflowOverTimeForConduit. Elements other than conduits, unknown fields and closed
 * readers give NaN.
 */
using System;
using Syrofen.Calculations.StormSewer.Domain;
using Syrofen.Calculations.StormSewer.OutputReader;
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Calculations.Zendadex.OutputReader;

namespace Syrofen.Calculations.Zendadex.Domain
{
  public class SewerLateralInflowResultDataBroker : StormSewerResultRecordDataBrokerBase
  {
    public SewerLateralInflowResultDataBroker(GravityResultDataConnectionBase resultDataConnection) : base(resultDataConnection, "LateralInflowResults")
    { }

    public override object GetValue(int elementID, int scenarioID, string fieldTypeName, int timeStep)
    {
      IGravityOutputReaderWrapper staticGravityOutputReaderWrapper = (IGravityOutputReaderWrapper)StormSewerResultDataConnection.GetOutputReaderFor(scenarioID);
      GravityOutputReaderBase outputReader = staticGravityOutputReaderWrapper.GetOutputReaderFor(scenarioID);

      if (outputReader.IsOpen())
      {
        // The translation only decides whether the step exists on the hydrologic axis. The flow
        // lookups below still get the caller's original timeStep.
        int translatedTimeStepIndex = ((ZendadexResultDataConnection)StormSewerResultDataConnection).GetTranslatedHydrologicTimeStepIndex(scenarioID, timeStep);
        if (translatedTimeStepIndex == -1)
        {
          return double.NaN;
        }

        if (fieldTypeName == "LateralInflowResults_TotalLateralInflow")
        {
          if (outputReader.IsConduitValid(elementID))
          {
            HmIDCollection laterals = ((GravityResultDataConnectionBase)ResultDataConnection).GetConnectedLateralsForConduit(elementID);
            if (laterals.Count == 0)
            {
              // A conduit with no laterals has a real total of zero, not a missing value.
              return 0.0;
            }

            IResultRecordDataBroker basicFlowResultRecordDataBroker = ResultDataConnection.ResultRecordDataBroker("BasicFlowResults");
            double resultValue = 0.0;

            // NaN flows are skipped. For example, lateral flows of 1.5, NaN and 2.0 sum to 3.5. If
            // every flow is NaN, the sum is 0.0, not NaN.
            foreach (int lateralID in laterals)
            {
              double flow = (double)basicFlowResultRecordDataBroker.GetValue(lateralID, scenarioID, "BasicFlowResults_Flow", timeStep);
              if (!double.IsNaN(flow))
              {
                resultValue += flow;
              }
            }

            return resultValue;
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
          // A non-EPS reader has one result, so GetValue at step 0 fills the single element.
          return new double[] {(double)GetValue(elementID, scenarioID, fieldTypeName, 0)};
        }
        if (outputReader.IsConduitValid(elementID))
        {
          return GetTotalLateralInflowOverTimeForConduit(elementID, scenarioID, outputReader);
        }
      }

      return NaNDoubleArray(scenarioID);
    }

    /// <summary>
    /// Returns the summed inflow series for a conduit. An unlaterally connected conduit gets an
    /// empty array, a single lateral gets its own series, and several laterals are summed step by
    /// step.
    /// </summary>
    private double[] GetTotalLateralInflowOverTimeForConduit(int conduitID, int scenarioID, IGravityOutputReader outputReader)
    {
      HmIDCollection laterals = ((GravityResultDataConnectionBase)ResultDataConnection).GetConnectedLateralsForConduit(conduitID);
      if (laterals.Count == 0)
      {
        // With no laterals the result is the scenario's empty array, not the NaN array used for
        // invalid elements.
        return NewEmptyDoubleArray(scenarioID);
      }

      // The result is seeded with NaN and sized by the scenario. In the loop below, the length of
      // this seed sets how many steps are summed.
      double[] results = NaNDoubleArray(scenarioID);

      if (laterals.Count == 1)
      {
        HmIDCollection.IHmIDCollectionEnumerator y = laterals.GetEnumerator();
        y.MoveNext();
        int lateralID = y.Current;
        IResultRecordDataBroker basicFlowResultRecordDataBroker = ResultDataConnection.ResultRecordDataBroker("BasicFlowResults");
        // A single lateral's series replaces the seed as returned by the flow broker, so its NaN
        // entries are kept rather than skipped.
        results = (double[])basicFlowResultRecordDataBroker.GetValuesOverTime(lateralID, scenarioID, "BasicFlowResults_Flow");
      }
      else
      {
        HmIDCollection.IHmIDCollectionEnumerator y = laterals.GetEnumerator();
        while (y.MoveNext())
        {
          int lateralID = y.Current;
          IResultRecordDataBroker basicFlowResultRecordDataBroker = ResultDataConnection.ResultRecordDataBroker("BasicFlowResults");
          for (int resultIndex = 0; resultIndex < results.Length; resultIndex++)
          {
            // The NaN seed is turned into 0 on the first lateral; NaN lateral flows are skipped
            // below, as in GetValue.
            if (double.IsNaN(results[resultIndex]))
            {
              results[resultIndex] = 0.0;
            }
            // The loop index is passed as the time step, so the flow broker's GetValue is expected
            // to take uber step indices.
            double flow = (double)basicFlowResultRecordDataBroker.GetValue(lateralID, scenarioID, "BasicFlowResults_Flow", resultIndex);
            if (!double.IsNaN(flow))
            {
              results[resultIndex] += flow;
            }
          }
        }
      }

      return results;
    }
  }
}
