using System;
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Calculations.Zendadex.OutputReader; // for EPS Surface Inflow... : ElementResultType
using Syrofen.Calculations.Zendadex.Domain; // for ZendadexResultDataConnection

namespace Syrofen.Calculations.Zendadex.Domain
{
  /// <summary>
  /// Used to acesss results on surface inflow nodes that are used by sewerCAD
  /// storm sewer EPS.  These results are stored in IDF files, not the x file.
  /// </summary>
  public class SewerSurfaceInflowNodeResultRecordDataBroker : 
    Syrofen.Calculations.StormSewer.Domain.StormSewerResultRecordDataBrokerBase
  {
    #region constructors

    /// <summary>
    /// The constructor for this class.
    /// </summary>
    public SewerSurfaceInflowNodeResultRecordDataBroker(
      Syrofen.Calculations.StormSewer.Domain.GravityResultDataConnectionBase resultDataConnection)
      : base( resultDataConnection, "SurfaceInflowNodeResult" )
    { }

    #endregion // constructors

    #region methods

    /// <summary>
    /// Gets the value of a particular element (field type) at a particular
    /// timestep for a particular scenario.
    /// </summary>
    /// <param name="elementID">The requested element identifier.</param>
    /// <param name="scenarioID">The scenario identifier.</param>
    /// <param name="fieldTypeName">The requested result type name to retrieve.</param>
    /// <param name="timeStep">The time step index (in terms of the calculated timesteps, not translated).</param>
    /// <returns>The data value, or double.NaN if an error occurs accessing the data.</returns>
    public override object GetValue(
      Int32 elementID, Int32 scenarioID, String fieldTypeName, Int32 timeStep)
    {
      Syrofen.Calculations.StormSewer.OutputReader.IGravityOutputReaderWrapper gravityReaderWrapper =
      StormSewerResultDataConnection.GetOutputReaderFor(scenarioID) as
      Syrofen.Calculations.StormSewer.OutputReader.IGravityOutputReaderWrapper;
      Calculations.StormSewer.OutputReader.GravityOutputReaderBase reader =
        gravityReaderWrapper.GetOutputReaderFor(scenarioID);

      if (!reader.IsOpen())
      {
        return double.NaN;
      }

      if (reader.IsGravityNodeValid(elementID))
      {

        // The index is the node's position in the hydrologic result rows, not its element ID.
        int index =
          (int)reader.Header.GravityNodeIdToIndexMap[elementID];

        if (fieldTypeName == "SurfaceInflowNodeResult_TotalSurfaceInflow")
        {
          SewerGravityEPSOutputReader epsReader = reader as SewerGravityEPSOutputReader;
          if (epsReader != null)
          {
            // at each timestep given, use that time step to look at hydrologic timesteps
            // hyrological timesteps and uber timesteps are different!!!
            ZendadexResultDataConnection resultDataConnection = base.ResultDataConnection as ZendadexResultDataConnection;

            // The caller's step is on the common timeline, while surface inflow is stored per
            // hydrologic step; -1 means no hydrologic step matches.
            int activeTimeStep = resultDataConnection.GetTranslatedHydrologicTimeStepIndex(scenarioID, timeStep);
            if (activeTimeStep == -1)
            {
              return double.NaN;
            }
            return ((Calculations.Zendadex.OutputReader.SewerGravityEPSOutputReader)reader).DynamicHydrologic.
              GravityNodeDoubleResultAt(activeTimeStep, index, reader.CalculateResultFieldIndex(
              StormSewer.OutputReader.ElementResultType.GravityNode,
              "SurfaceInflowNodeResult_TotalSurfaceInflow"), false);
          }
          else
          {
            // Steady-state readers hold a single step, so index 0 is read, by element ID instead
            // of row index.
            return ((Calculations.Zendadex.OutputReader.SewerGravityOutputReader)reader).
              GetDoubleResult(0, StormSewer.OutputReader.ElementResultType.GravityNode,
              elementID, fieldTypeName);
          }
        }
        else
        {
          return double.NaN;
        }
      }
      else
      {
        return double.NaN;
      }
    }

    /// <summary>
    /// Gets an array of values for this particular element (field type) and scenario.
    /// </summary>
    /// <param name="elementID">The requested element identifier.</param>
    /// <param name="scenarioID">The scenario identifier.</param>
    /// <param name="fieldTypeName">The requested result type name to retrieve.</param>
    /// <returns>An array of double results, or also possiby strings or integers (based upon the result field data type).</returns>
    public override Array GetValuesOverTime(int elementID, int scenarioID, string fieldTypeName)
    {
      Syrofen.Calculations.StormSewer.OutputReader.IGravityOutputReaderWrapper gravityReaderWrapper =
      StormSewerResultDataConnection.GetOutputReaderFor(scenarioID) as
      Syrofen.Calculations.StormSewer.OutputReader.IGravityOutputReaderWrapper;
      Calculations.StormSewer.OutputReader.GravityOutputReaderBase reader =
        gravityReaderWrapper.GetOutputReaderFor(scenarioID);

      if (reader.IsOpen())
      {
        SewerGravityEPSOutputReader epsReader = reader as SewerGravityEPSOutputReader;

        if (epsReader == null)
        {
          // this is ok - just make sure we have a steady state one to return
          double[] returnArray = new double[] { ((double)GetValue(elementID, scenarioID, fieldTypeName, 0)) };
          return returnArray;
        }
        else
        {
          ZendadexResultDataConnection sewerCADRDC = base.ResultDataConnection as ZendadexResultDataConnection;

          // loop and get hydraulic time
          double[] uberTimes = sewerCADRDC.UberTimeStepsInSeconds(scenarioID);
          // The output follows the common timeline; the hydrologic step count read next is not
          // used to size it.
          int numberOfHydraulicTimeSteps = uberTimes.Length;

          double[] theValues = new double[numberOfHydraulicTimeSteps];
          int numberOfHydrologicTimeSteps =
            ((Syrofen.Calculations.Zendadex.OutputReader.SewerGravityEPSOutputHeaderReader)reader.Header).NumberOfHydrologicTimeSteps;

          double[] results = null;

          if (reader.IsGravityNodeValid(elementID))
          {

            int index =
              (int)reader.Header.GravityNodeIdToIndexMap[elementID];

            if (fieldTypeName == "SurfaceInflowNodeResult_TotalSurfaceInflow")
            {
              results = ((Calculations.Zendadex.OutputReader.SewerGravityEPSOutputReader)reader).DynamicHydrologic.
                GravityNodeDoubleResults(index, reader.CalculateResultFieldIndex(
                StormSewer.OutputReader.ElementResultType.GravityNode,
                "SurfaceInflowNodeResult_TotalSurfaceInflow"), false);
            }
          }

          // Nodes that are not gravity nodes, and fields other than total surface inflow, both end
          // here as a NaN array.
          if (results == null)
          {
            return base.NaNDoubleArray(scenarioID);
          }

          // we transform
          for (int i = 0; i < numberOfHydraulicTimeSteps; i++)
          {
            // Each common step is mapped to its hydrologic step; unmatched steps become NaN rather
            // than repeating a neighbour.
            int translatedTimeStep =
              ((ZendadexResultDataConnection)(base.StormSewerResultDataConnection)).GetHydrologicTimeStepIndexFromUberTimeStepIndex(scenarioID, i);

            if (translatedTimeStep == -1)
            {
              theValues[i] = double.NaN;
            }
            else
            {
              theValues[i] = results[translatedTimeStep];
            }
          }

          return theValues;
        }
      }
      else
      {
        return base.NaNDoubleArray(scenarioID);
      }
    }

    #endregion // methods
  }
}
