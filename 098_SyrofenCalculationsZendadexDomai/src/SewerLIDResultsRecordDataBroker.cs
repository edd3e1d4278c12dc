/*
 * Adapts the inherited LID results broker to this connection's time axis. Each caller's step index
 * is translated to the matching hydrologic step before the base class reads it, and the LID reader
 * comes from the connection's DMW hydrograph output. When the gravity reader is not the EPS
 * reader, a series request becomes a single value at step 0. Steps with no hydrologic match give
 * an empty table or NaN per element instead of reaching the base class.
 */
using System;
using System.Collections;
using Syrofen.Calculations.StormSewer;
using Syrofen.Calculations.StormSewer.Domain;
using Syrofen.CivilStorm.Calculations;
using Syrofen.CivilStorm.Calculations.SWMM5.Domain;
using Syrofen.Calculations.Zendadex.OutputReader;
using Syrofen.Calculations.StormSewer.OutputReader;
using Syrofen.Support.Support;

namespace Syrofen.Calculations.Zendadex.Domain
{
  public class SewerLIDResultsRecordDataBroker : LIDResultsRecordDataBroker
  {
    public SewerLIDResultsRecordDataBroker(ILIDResultsDataConnection resultDataConnection) : base(resultDataConnection)
    { }

    public override object GetValue(int elementID, int scenarioID, string fieldTypeName, int timeStepIndex)
    {
      // The translated index goes to the base class even when it is -1. How that index is handled
      // is left to the base GetValue.
      int newTimeStepIndex = ((ZendadexResultDataConnection)ResultDataConnection).GetTranslatedHydrologicTimeStepIndex(scenarioID, timeStepIndex);
      return base.GetValue(elementID, scenarioID, fieldTypeName, newTimeStepIndex);
    }

    public override Array GetValuesOverTime(int elementID, int scenarioID, string fieldTypeName)
    {
      IGravityOutputReaderWrapper outputReaderWrapper = (IGravityOutputReaderWrapper)((GravityResultDataConnectionBase)ResultDataConnection).GetOutputReaderFor(scenarioID);
      GravityOutputReaderBase outputReader = outputReaderWrapper.GetOutputReaderFor(scenarioID);

      if (!(outputReader is SewerGravityEPSOutputReader))
      {
        // A non-EPS run keeps one result, so the series is one element from GetValue at step 0.
        return new double[] {(double)GetValue(elementID, scenarioID, fieldTypeName, 0)};
      }

      return base.GetValuesOverTime(elementID, scenarioID, fieldTypeName);
    }

    public override IDictionary GetValues(HmIDCollection domainElementTypeIDs, int scenarioID, string fieldTypeName, int timeStepIndex)
    {
      ILIDOutputReader outputReader = GetLIDOutputReader(scenarioID);

      // The index is only translated when a LID reader exists. Without one, the caller's index
      // goes to the base class unchanged.
      int newTimeStepIndex = timeStepIndex;
      if (outputReader != null)
      {
        newTimeStepIndex = ((ZendadexResultDataConnection)ResultDataConnection).GetTranslatedHydrologicTimeStepIndex(scenarioID, timeStepIndex);
      }

      if (newTimeStepIndex == -1)
      {
        // A step with no hydrologic match returns an empty table, not NaN entries, unlike
        // GetValuesForElementIDs.
        return new HmIDToDoubleHashtable();
      }

      return base.GetValues(domainElementTypeIDs, scenarioID, fieldTypeName, newTimeStepIndex);
    }

    public override IDictionary GetValuesForElementIDs(HmIDCollection elementIDs, int scenarioID, string fieldTypeName, int timeStepIndex)
    {
      IHmIDToDoubleDictionary results = null;

      ILIDOutputReader outputReader = GetLIDOutputReader(scenarioID);

      if (outputReader == null)
      {
        // Without a LID reader, every requested ID still gets an entry, set to NaN, so callers can
        // index the result by any ID they asked for.
        results = new HmIDToDoubleHashtable();
        for (int i = 0; i < elementIDs.Count; i++)
        {
          results.Add(elementIDs[i], double.NaN);
        }

        return results;
      }

      int newTimeStepIndex = timeStepIndex;
      if (outputReader != null)
      {
        newTimeStepIndex = ((ZendadexResultDataConnection)ResultDataConnection).GetTranslatedHydrologicTimeStepIndex(scenarioID, timeStepIndex);
      }
      if (newTimeStepIndex == -1)
      {
        // An unmapped step is answered the same way as a missing reader: one NaN per requested ID.
        results = new HmIDToDoubleHashtable();
        for (int i = 0; i < elementIDs.Count; i++)
        {
          results.Add(elementIDs[i], double.NaN);
        }

        return results;
      }

      return base.GetValuesForElementIDs(elementIDs, scenarioID, fieldTypeName, newTimeStepIndex);
    }

    protected override ILIDOutputReader GetLIDOutputReader(int scenarioID)
    {
      // Supplies the LID reader to the inherited methods. It assumes the connection is a
      // CSDResultDataConnectionBase and returns whatever that connection gives for the scenario,
      // which may be null.
      return ((CSDResultDataConnectionBase)ResultDataConnection).DMWHydrographOutputReader(scenarioID);
    }
  }
}
