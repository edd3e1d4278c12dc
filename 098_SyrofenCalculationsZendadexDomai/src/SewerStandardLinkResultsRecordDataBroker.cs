using System;
using Syrofen.Domain;
using Syrofen.Network;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Calculations.Pressure.ResultsReader;
using Syrofen.Calculations.Zendadex.OutputReader;

namespace Syrofen.Calculations.Zendadex.Domain
{
  /// <summary>
  ///  Data broker for standard links, used from sewerCAD
  /// </summary>
  public class SewerStandardLinkResultsRecordDataBroker : 
    Syrofen.Calculations.StormSewer.Domain.StormSewerResultRecordDataBrokerBase
  {
    #region constructors

    /// <summary>
    /// The constructor for this class.
    /// </summary>
    public SewerStandardLinkResultsRecordDataBroker(
      IResultDataConnection resultDataConnection)
      : base( resultDataConnection, "StandardLinkDepthResults" )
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
    public override object GetValue( 
      int elementID, int scenarioID, string fieldTypeName, int timeStep )
    {
      Syrofen.Calculations.StormSewer.OutputReader.IGravityOutputReaderWrapper gravityReaderWrapper =
        StormSewerResultDataConnection.GetOutputReaderFor(scenarioID) as
        Syrofen.Calculations.StormSewer.OutputReader.IGravityOutputReaderWrapper;
      Calculations.StormSewer.OutputReader.GravityOutputReaderBase reader =
        gravityReaderWrapper.GetOutputReaderFor(scenarioID);
      // The caller's step is translated onto the hydraulic timeline only to check that it exists;
      // the depths below still read the untranslated step.
      int activeTimeStep = ((ZendadexResultDataConnection)StormSewerResultDataConnection).GetTranslatedHydraulicTimeStepIndex
        (scenarioID, timeStep);

      // The header checks that follow assume the reader is open.
      if (!reader.IsOpen())
      {
        return double.NaN;
      }

      // check for no-connect pipe and such.
      if (reader.Header != null &&
        !reader.Header.ConduitIdToIndexMap.Contains(elementID))
      {
        return double.NaN;
      }

      if (reader == null)
      {
        return double.NaN;
      }

      if (reader != null &&
        reader.Header == null)
      {
        return double.NaN;
      }

      // -1 means no hydraulic step corresponds to the requested time.
      if (activeTimeStep == -1)
      {
        return double.NaN;
      }

      switch (fieldTypeName)
      {
        case "StandardLinkDepthResults_StandardLinkDepth":
          return this.GetAverageEndDepth(elementID, timeStep, scenarioID);

        case "StandardLinkDepthResults_StandardLinkDepthRiseRatio":

          Syrofen.Domain.IResultNonTimeVariantField unifiedRiseField =
            CurrentDataSet.FieldManager.ResultField( "DerivedPhysicalLinkResults_UnifiedRise",
            "GravityDerivedEngine", "DerivedPhysicalLinkResults") as
            Syrofen.Domain.IResultNonTimeVariantField;

          double conduitRise = (double)unifiedRiseField.GetValue(elementID, scenarioID);

          double averageEndDepth = GetAverageEndDepth(elementID, timeStep, scenarioID);

          // Percent full: average end depth over rise, e.g. 1.5 ft depth in a 3 ft pipe gives 50;
          // a zero rise gives infinity or NaN.
          return (100.0 * (averageEndDepth / conduitRise));

        default:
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
      Syrofen.Calculations.StormSewer.OutputReader.IGravityOutputReaderWrapper gravityReaderWrapper =
      StormSewerResultDataConnection.GetOutputReaderFor(scenarioID) as
      Syrofen.Calculations.StormSewer.OutputReader.IGravityOutputReaderWrapper;
      Syrofen.Calculations.StormSewer.OutputReader.GravityOutputReaderBase gravityReader =
        gravityReaderWrapper.GetOutputReaderFor(scenarioID);

      if (gravityReader.IsOpen())
      {
        SewerGravityEPSOutputReader reader = gravityReader as SewerGravityEPSOutputReader;

        if (reader == null)
        {
          // this is ok - just make sure we have a steady state one to return
          double[] returnArray = new double[] { (double)GetValue(elementID, scenarioID, fieldTypeName, 0) };
          return returnArray;
        }
        else
        {
          ZendadexResultDataConnection sewerCadRDC = base.ResultDataConnection as ZendadexResultDataConnection;

          // loop and get hydraulic time
          double[] uberTimes = sewerCadRDC.UberTimeStepsInSeconds(scenarioID);
          int numberOfHydraulicTimeSteps = uberTimes.Length;

          double[] theValues = new double[numberOfHydraulicTimeSteps];

          // the DepthIn data
          double[] depthInResults = 
            ResultDataConnection.ResultRecordDataBroker("BoundingDepthResults").GetValuesOverTime( 
            elementID, scenarioID, "BoundingDepthResults_DepthIn") as double[];

          // the DepthOut data
          double[] depthOutResults = 
            ResultDataConnection.ResultRecordDataBroker("BoundingDepthResults").GetValuesOverTime( 
            elementID, scenarioID, "BoundingDepthResults_DepthOut") as double[];

          switch (fieldTypeName)
          {
            case "StandardLinkDepthResults_StandardLinkDepth":
              // A NaN entry-end depth marks a step with no result; the exit-end depth is not
              // checked and is assumed to share its gaps.
              for (int i = 0; i < numberOfHydraulicTimeSteps; i++)
              {
                if (double.IsNaN(depthInResults[i] ))
                  theValues[i] = double.NaN;
                else
                  theValues[i] = (depthInResults[i] + depthOutResults[i]) * 0.5 ;
              }

              break;
            case "StandardLinkDepthResults_StandardLinkDepthRiseRatio":
              // The rise is constant over time, so it is read once and then used at every step.
              double conduitRise = GetConduitRiseInFeet(scenarioID, elementID);

              for (int i = 0; i < numberOfHydraulicTimeSteps; i++)
              {
                if (double.IsNaN(depthInResults[i]))
                  theValues[i] = double.NaN;
                else
                  theValues[i] = ((depthInResults[i] + depthOutResults[i]) / 2.0) / conduitRise * 100.0;
              }

              break;

            default: return base.NaNDoubleArray(scenarioID);
          } // end switch
          return theValues;
        }
      } // end if we have result file
      else
      {
        return base.NaNDoubleArray(scenarioID);
      }
    } // end GetValuesOverTime

    /// <summary>
    /// Method determines a conduit rise (max) used when determining
    /// a conduit rise ratio.
    /// </summary>
    /// <param name="scenarioId"></param>
    /// <param name="conduitId"></param>
    /// <returns></returns>
    protected double GetConduitRiseInFeet( int scenarioId, int conduitId)
    {
      // The scenario and save mode are looked up here but play no part in the rise that is
      // returned.
      Syrofen.Domain.IScenario scenario = ((Syrofen.Domain.IScenario)ResultDataConnection.DomainDataSet.ScenarioManager.Element(scenarioId));
      int saveMode  = scenario.AlternativeID( ( int ) AlternativeType.SanitaryLoadingAlternative );
      
      Syrofen.Domain.IResultNonTimeVariantField unifiedRiseField = 
        ResultDataConnection.DomainDataSet.FieldManager.ResultField( "DerivedPhysicalLinkResults_UnifiedRise", "GravityDerivedEngine", "DerivedPhysicalLinkResults" )
        as Syrofen.Domain.IResultNonTimeVariantField;

      // The unified rise is a derived result that does not vary with time, so it needs no time
      // step.
      return (double)unifiedRiseField.GetValue( conduitId, scenarioId );
    }

    /// <summary>
    /// Extract the depth, which is the midpoint of "depth at in" and "depth at out"
    /// </summary>
    /// <param name="elementID"></param>
    /// <param name="activeTimeStep"></param>
    /// <param name="scenarioID"></param>
    /// <returns></returns>
    private double GetAverageEndDepth(int elementID, int activeTimeStep, int scenarioID)
    {
      Syrofen.Domain.IResultRecordDataBroker broker = ResultDataConnection.ResultRecordDataBroker("BoundingDepthResults");

      double depthIn = (double)broker.GetValue(elementID, scenarioID, 
        "BoundingDepthResults_DepthIn", activeTimeStep);
      double depthOut = (double)broker.GetValue(elementID, scenarioID,
        "BoundingDepthResults_DepthOut", activeTimeStep);

      // Midpoint of the two end depths, e.g. 2 and 4 give 3.
      return (depthIn + depthOut) / 2d;
    }
    #endregion // methods
  }
}
