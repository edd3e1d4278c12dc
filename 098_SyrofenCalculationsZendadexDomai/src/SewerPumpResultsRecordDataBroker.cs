using System;
using System.Collections;
using System.Globalization;
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Calculations.Zendadex.OutputReader;

namespace Syrofen.Calculations.Zendadex.Domain
{
  /// <summary>
  /// Used to access results on pumps in sewerCAD.
  /// </summary>
  public class SewerPumpResultsRecordDataBroker :
    Syrofen.Calculations.StormSewer.Domain.StormSewerResultRecordDataBrokerBase
  {
    #region constructors

    /// <summary>
    /// The constructor for this class.
    /// </summary>
    public SewerPumpResultsRecordDataBroker(
      IResultDataConnection resultDataConnection)
      : base( resultDataConnection, "PumpResults" )
    { }

    #endregion // constructors

    #region methods
    /// <summary>
    /// Get the value of an element at the given time.
    /// </summary>
    /// <param name="elementID">The ID of the element whose value requested</param>
    /// <param name="scenarioID">The ID of the scenario to use</param>
    /// <param name="fieldTypeName">The field to obtain the value for</param>
    /// <param name="timeStep">The time step</param>
    /// <returns></returns>
    public override object GetValue( int elementID, int scenarioID, String fieldTypeName, int timeStep )
    {
      // Pump values come only from the pressure file; a pump that file does not contain yields NaN
      // for every field.
      Syrofen.Calculations.Pressure.ResultsReader.PressureResultsReader reader =
       ((Syrofen.Calculations.Pressure.NumericalEngine.IPressureResultDataConnection)ResultDataConnection).OutputReader(scenarioID, elementID);
      if (reader != null &&
        reader.LinkIDExists( elementID.ToString(CultureInfo.InvariantCulture) ) )
      {
        // Each pump field is redirected to its matching IdahoPumpResults field, because the pump's
        // own field selection is unreliable here.
        switch ( fieldTypeName )
        {
          // modified to look at IdahoPumpResults versions.  Since we are clobbering current pump to be 
          // flow check valve, the logic used to select the correct field type returns garbage.
          case "PumpResults_DownstreamHead" :

            // the lagging record
            return ResultDataConnection.ResultRecordDataBroker("IdahoPumpResults").GetValue(
              elementID, scenarioID, "IdahoPumpResults_DischargeGrade", timeStep );

          // The pressure record holds discharge in cfs and this field reports gpm; 1 cfs comes out
          // near 448.8 gpm.
          case "PumpResults_PumpDischarge":
            // the lagging record
            double cfs = (double)ResultDataConnection.ResultRecordDataBroker("IdahoPumpResults").GetValue(
              elementID, scenarioID, "IdahoPumpResults_ResultDischarge", timeStep );

            return Unit.CFS.ConvertFrom(cfs, Unit.GPM);

          // Always 1.0 for a pump found in the file, since no running state is available from the
          // engine.
          case "PumpResults_PumpsRunning" :

            // epaswmm doesn't provide this information, so the pump is always reported as running.
            return 1.0;

          case "PumpResults_UpstreamHead" :

            return ResultDataConnection.ResultRecordDataBroker("IdahoPumpResults").GetValue(
              elementID, scenarioID, "IdahoPumpResults_IntakeGrade", timeStep );

          case "PumpResults_PumpHead" :

            return ResultDataConnection.ResultRecordDataBroker("IdahoPumpResults").GetValue(
              elementID, scenarioID, "IdahoPumpResults_ResultPumpHead", timeStep );

          // Fields not mapped above have no pressure equivalent.
          default:
            return double.NaN;
        }
      }
      else
      {
        return double.NaN;
      }
    }
    /// <summary>
    /// Get the values of a particular element over time
    /// </summary>
    /// <param name="elementID">The ID of the element whose value requested</param>
    /// <param name="scenarioID">The ID of the scenario to use</param>
    /// <param name="fieldTypeName">The field to obtain the value for</param>
    /// <returns></returns>
    public override Array GetValuesOverTime(int elementID, int scenarioID, string fieldTypeName)
    {
      Syrofen.Calculations.StormSewer.OutputReader.IGravityOutputReaderWrapper outputFileWrapper =
        ((ZendadexResultDataConnection)
              ResultDataConnection).GetOutputReaderFor(scenarioID) as
              Syrofen.Calculations.StormSewer.OutputReader.IGravityOutputReaderWrapper;

      Syrofen.Calculations.StormSewer.OutputReader.GravityOutputReaderBase gravityReader =
        outputFileWrapper.GetOutputReaderFor(scenarioID);

      SewerGravityEPSOutputReader reader = gravityReader as SewerGravityEPSOutputReader;

      // Steady state: one value at time step 0, wrapped in an array so callers can treat both
      // cases alike.
      if (reader == null)
      {
        // this is ok - just make sure we have a steady state one to return
        double[] returnArray = new double[] { (double)GetValue(elementID, scenarioID, fieldTypeName, 0) };
        return returnArray;
      }
      else
      {
        // ok, need to get matching x
        Syrofen.Calculations.Pressure.ResultsReader.PressureResultsReader fileReader =
          ((Syrofen.Calculations.Pressure.NumericalEngine.IPressureResultDataConnection)ResultDataConnection).OutputReader
              (scenarioID, elementID);

        // matching x file?
        if (fileReader != null &&
          fileReader.LinkIDExists(elementID.ToString()))
        {
          // The series is returned at the pressure record's own length; unlike the battery broker
          // it is not remapped onto the common timeline.
          double[] hydrologicResults = null;

          // need to do some unit coversions to get values correct
          switch (fieldTypeName)
          {
            case "PumpResults_DownstreamHead":

              // the lagging record
              hydrologicResults = (double[])ResultDataConnection.ResultRecordDataBroker("IdahoPumpResults").GetValuesOverTime(
                elementID, scenarioID, "IdahoPumpResults_DischargeGrade");

              break;

            // Each step is converted from cfs to gpm in place, in the array the pressure broker
            // returned.
            case "PumpResults_PumpDischarge":
              // the lagging record
              hydrologicResults = (double[])ResultDataConnection.ResultRecordDataBroker("IdahoPumpResults").GetValuesOverTime(
                elementID, scenarioID, "IdahoPumpResults_ResultDischarge");

              // need to meet units for this
              for (int i = 0; hydrologicResults != null && i < hydrologicResults.Length; i++)
              {
                double cfs = hydrologicResults[i];
                hydrologicResults[i] = Unit.CFS.ConvertFrom(cfs, Unit.GPM);
              }

              break;
            case "PumpResults_UpstreamHead":

              hydrologicResults = (double[])ResultDataConnection.ResultRecordDataBroker("IdahoPumpResults").GetValuesOverTime(
                elementID, scenarioID, "IdahoPumpResults_IntakeGrade");
              break;

            case "PumpResults_PumpHead":

              hydrologicResults = (double[])ResultDataConnection.ResultRecordDataBroker("IdahoPumpResults").GetValuesOverTime(
                elementID, scenarioID, "IdahoPumpResults_ResultPumpHead");
              break;

            default:
              return base.NaNDoubleArray(scenarioID);
          }

          // A null series from the pressure broker becomes NaNs instead of being passed on.
          if (hydrologicResults == null)
          {
            return base.NaNDoubleArray(scenarioID);
          }
          return hydrologicResults;
        }
        else
        {
          return base.NaNDoubleArray(scenarioID);
        }
      }
    } // end GetValuesOverTime

    /// <summary>
    /// Get values of elements for an element type and field at a given time.
    /// Use this method when you need the results for many elements at once
    /// You do not have to call this method again until the scenario is recalculated.
    /// </summary>
    /// <param name="elementIDs">The collection of the elements identifiers whose values are requested</param>
    /// <param name="scenarioID">The ID of the scenario to use</param>
    /// <param name="fieldTypeName">The field to obtain the value for</param>
    /// <param name="timeStep">The time step</param>
    /// <returns></returns>
    public override IDictionary GetValuesForElementIDs(
      HmIDCollection elementIDs, int scenarioID, string fieldTypeName, int timeStep)
    {
      // The bulk path passes values straight through from IdahoPumpResults, with no gpm conversion
      // and no per-pump file check.
      if (ResultDataConnection.HasResults(scenarioID))
      {
        switch (fieldTypeName)
        {
          case "PumpResults_DownstreamHead":
            return ResultDataConnection.ResultRecordDataBroker("IdahoPumpResults").GetValuesForElementIDs(
              elementIDs, scenarioID, "IdahoPumpResults_DischargeGrade", timeStep );

          case "PumpResults_PumpDischarge":
            return ResultDataConnection.ResultRecordDataBroker("IdahoPumpResults").GetValuesForElementIDs(
              elementIDs, scenarioID, "IdahoPumpResults_ResultDischarge", timeStep );

          // Here running state is NaN for all pumps, whereas GetValue reports 1.0 for a single
          // pump.
          case "PumpResults_PumpsRunning":
            return base.NaNDoubleHashtable(elementIDs);

          case "PumpResults_UpstreamHead":
            return ResultDataConnection.ResultRecordDataBroker("IdahoPumpResults").GetValuesForElementIDs(
              elementIDs, scenarioID, "IdahoPumpResults_IntakeGrade", timeStep );

          case "PumpResults_PumpHead":
            return ResultDataConnection.ResultRecordDataBroker("IdahoPumpResults").GetValuesForElementIDs(
              elementIDs, scenarioID, "IdahoPumpResults_ResultPumpHead", timeStep  );

          default:
            return base.NaNDoubleHashtable(elementIDs);
        }
      }
      else
      {
        return base.NaNDoubleHashtable(elementIDs);
      }
    }
    #endregion // methods
  }
}
