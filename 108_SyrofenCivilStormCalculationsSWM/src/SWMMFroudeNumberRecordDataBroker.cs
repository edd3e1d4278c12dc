/*
 * Reads a link's Froude number from SWMM binary output, either at one time step or as a whole
 * series. Both methods take the scenario's output reader from the connection and map the element
 * ID to the link's index in that output. Results come back as doubles. When the reader is closed
 * or the element is not a mapped link, GetValue gives NaN and GetValuesOverTime gives null.
 */
using System;
using System.Globalization;
using Syrofen.Support.Support;
using Syrofen.Domain;

namespace Syrofen.CivilStorm.Calculations.SWMM5.Domain
{
  public class SWMMFroudeNumberRecordDataBroker : SWMMResultRecordDataBrokerBase
  {
    public override object GetValue(int elementID, int scenarioID, string fieldTypeName, int timeStep)
    {
      Syrofen.Calculations.SWMMResultReader.SWMMResultReader reader = SWMMResultDataConnection.OutputReader(scenarioID);

      // Both checks must pass before LinkIndex is asked for, so an unmapped element never reaches
      // the reader.
      if (reader.IsOpen() && SWMMResultDataConnection.IsMappedLink(elementID, scenarioID))
      {
        int connectedLinkIndex = SWMMResultDataConnection.LinkIndex(elementID, scenarioID);

        float average;
        float minimum;
        float maximum;
        float standardDeviation;
        float val;
        float routed;
        float[] vals;
        // GetValues fills seven outputs from one call, but only the per-step value in val is used;
        // the statistics and the vals array are discarded.
        reader.DynamicResults.LinkResult.GetValues(connectedLinkIndex, timeStep, out average, out minimum, out maximum, out val, out routed, out standardDeviation, out vals);

        return Convert.ToDouble(val);
      }
      return double.NaN;
    }

    public override Array GetValuesOverTime(int elementID, int scenarioID, string fieldTypeName)
    {
      double[] vals = null;
      float[] floatVals = null;
      Syrofen.Calculations.SWMMResultReader.SWMMResultReader reader = SWMMResultDataConnection.OutputReader(scenarioID);

      if (reader.IsOpen() && SWMMResultDataConnection.IsMappedLink(elementID, scenarioID))
      {
        int connectedLinkIndex = SWMMResultDataConnection.LinkIndex(elementID, scenarioID);
        floatVals = reader.DynamicResults.LinkResult.GetFroudeNumberOverTime(connectedLinkIndex);
      }

      // floatVals stays null when either check failed, so null passes through as the result rather
      // than an empty or NaN array.
      if (floatVals != null)
      {
        vals = new double[floatVals.Length];
        for (int i = 0; i < floatVals.Length; i++)
          vals[i] = Convert.ToDouble(floatVals[i], CultureInfo.InstalledUICulture);
      }

      return vals;
    }

    public SWMMFroudeNumberRecordDataBroker(SWMMResultDataConnection resultDataConnection)
      : base (resultDataConnection, "FroudeNumberResults")
    {
    }
  }
}
