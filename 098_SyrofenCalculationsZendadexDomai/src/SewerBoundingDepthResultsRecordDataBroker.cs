using System;

using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Support.Support;
using Syrofen.Calculations.StormSewer.OutputReader;
using Syrofen.Support.Library;
using Syrofen.Calculations.Zendadex.OutputReader;

namespace Syrofen.Calculations.Zendadex.Domain
{
  /// <summary>
  /// Serves upstream and downstream depths ("BoundingDepthResults") for gravity nodes, conduits and
  /// boundary nodes. Lookups with no result return NaN.
  /// </summary>
  public class SewerBoundingDepthResultsRecordDataBroker : Calculations.StormSewer.Domain.StormSewerResultRecordDataBrokerBase
  {
    #region Constructors

    public SewerBoundingDepthResultsRecordDataBroker(Calculations.StormSewer.Domain.GravityResultDataConnectionBase resultDataConnection)
      : base(resultDataConnection, "BoundingDepthResults")
    {
    }

    #endregion //Constructors

    #region Public Methods

	/// <summary>
	/// Return the value of the requested element field.
	/// </summary>
	/// <param name="elementID">The ID of the element whose result will be retrieved.</param>
	/// <param name="scenarioID">The ID of the scenario being queried.</param>
	/// <param name="fieldTypeName">The name of the field to be queried.</param>
	/// <param name="timeStep">Numerical value that represents the query input timestep (second) number.
	/// </param>
	/// <returns> Result value.</returns>
    public override object GetValue(int elementID, int scenarioID, string fieldTypeName, int timeStep)
    {
      IGravityOutputReaderWrapper ogrw = (IGravityOutputReaderWrapper)StormSewerResultDataConnection.GetOutputReaderFor(scenarioID);
      GravityOutputReaderBase ogr = ogrw.GetOutputReaderFor(scenarioID);
      if(ogr.IsOpen())
      {
        // The incoming time step is replaced by its hydraulic index. The pressure source and
        // recursive outfall lookups below pass the original time step on, where it is translated
        // once.
        int requestedTimeStep = timeStep;
        timeStep = ((ZendadexResultDataConnection)StormSewerResultDataConnection).GetTranslatedHydraulicTimeStepIndex(scenarioID, timeStep);
        if(-1 == timeStep)
          return double.NaN;
        int domainElementTypeID = StormSewerResultDataConnection.DomainDataSet.DomainElementTypeID(elementID);
        // Only the DepthIn and DepthOut fields are served. Any other field name gives NaN.
        if(fieldTypeName == "BoundingDepthResults_DepthIn" || fieldTypeName == "BoundingDepthResults_DepthOut")
        {
          if(ogr.IsGravityNodeValid(elementID))
          //Pipe has to be connected for results to exist for nodes, This must occur due to the fact that nodes can float in a pipe with no connectivity.
          {
            if(!((Calculations.StormSewer.Domain.GravityResultDataConnectionBase)ResultDataConnection).HasGravityPipeConnection(elementID))
              return double.NaN;
            return ogr.GetDoubleResult(timeStep, ElementResultType.GravityNode, elementID, fieldTypeName);
          }
          else if(ogr.IsConduitValid(elementID))
            return ogr.GetDoubleResult(timeStep, ElementResultType.Conduit, elementID, fieldTypeName);
          else if(ogr.IsBoundaryValid(elementID) && StormSewerResultDataConnection.DomainDataSet.DomainElementTypeID(elementID) == (int)DomainElementType.PressureSource)
          {
            // Pressure sources keep no bounding depths of their own. Their single basic depth is
            // reported for both DepthIn and DepthOut.
            IResultRecordDataBroker rrDataBroker = ResultDataConnection.ResultRecordDataBroker("BasicDepthResults");
            return rrDataBroker.GetValue(elementID, scenarioID, "BasicDepthResults_Depth", requestedTimeStep);
          }
          else  if(domainElementTypeID == (int)DomainElementType.OutfallElementManager || domainElementTypeID == (int)DomainElementType.PressureSource)
          {
            // A free outfall takes the downstream depth of its first incoming gravity pipe. With
            // no incoming pipe the result is NaN.
            if(IsBoundaryElementOutfall(elementID, domainElementTypeID))
            {
              Syrofen.Support.Support.HmIDCollection collection = ((ZendadexResultDataConnection)ResultDataConnection).GetIncomingGravityPipes(elementID, scenarioID);
              if(collection.Count > 0)
                return GetValue(collection[0], scenarioID, "BoundingDepthResults_DepthOut", requestedTimeStep);
              else
                return double.NaN;
            }
            else
              return double.NaN;
          }
          else
            return double.NaN;
        }
        else
          return double.NaN;
      }
      else
        return double.NaN;
    }

	/// <summary>
	/// This method returns all values for every time step for a given element.
	/// </summary>
	/// <param name="elementID">The ID of the element whose timeseries will be retrieved.</param>
	/// <param name="scenarioID">The ID of the scenario being queried.</param>
	/// <param name="fieldTypeName">The name of the field being computed.</param>
	/// <returns>Computed value for all time steps.</returns>
    public override Array GetValuesOverTime(int elementID, int scenarioID, string fieldTypeName)
    {
      IGravityOutputReaderWrapper ogrw = (IGravityOutputReaderWrapper)StormSewerResultDataConnection.GetOutputReaderFor(scenarioID);
      GravityOutputReaderBase ogr = ogrw.GetOutputReaderFor(scenarioID);
      if(ogr.IsOpen())
      {
        if(fieldTypeName == "BoundingDepthResults_DepthIn" || fieldTypeName == "BoundingDepthResults_DepthOut")
        {
          // A non-EPS reader holds one result set, so a one-element array from step 0 is returned.
          if(!(ogr is SewerGravityEPSOutputReader))
            return new double[1]{(double)GetValue(elementID, scenarioID, fieldTypeName, 0)};
          double[] uberTimesInSeconds = ((ZendadexResultDataConnection)ResultDataConnection).UberTimeStepsInSeconds(scenarioID);
          int length = uberTimesInSeconds.Length;
          // This array is sized to the uber time axis. Each entry is mapped back onto a hydraulic
          // step below.
          double[] depthValues = base.NewValuesOverTimeArray(length);

          int numberOfHydraulicTimeSteps = ((SewerGravityEPSOutputHeaderReader)ogr.Header).NumberOfHydraulicTimeSteps;
          double[] depths = null;
          int domainElementTypeID = StormSewerResultDataConnection.DomainDataSet.DomainElementTypeID(elementID);
          if(ogr.IsGravityNodeValid(elementID))
          {
            if(!((Calculations.StormSewer.Domain.GravityResultDataConnectionBase)ResultDataConnection).HasGravityPipeConnection(elementID))
              return NaNDoubleArray(scenarioID);
            depths = ogr.GetDoublesOverTime(ElementResultType.GravityNode, elementID, fieldTypeName);
          }
          else if(ogr.IsConduitValid(elementID))
            depths = ogr.GetDoublesOverTime(ElementResultType.Conduit, elementID, fieldTypeName);
          else if(ogr.IsBoundaryValid(elementID) && StormSewerResultDataConnection.DomainDataSet.DomainElementTypeID(elementID) == (int)DomainElementType.PressureSource)
          {
            IResultRecordDataBroker rrDataBroker = ResultDataConnection.ResultRecordDataBroker("BasicDepthResults");
            return rrDataBroker.GetValuesOverTime(elementID, scenarioID, "BasicDepthResults_Depth");
          }
          else if(IsBoundaryElementOutfall(elementID, domainElementTypeID))
          {
            IResultRecordDataBroker rrDataBroker = ResultDataConnection.ResultRecordDataBroker("BasicDepthResults");
            return rrDataBroker.GetValuesOverTime(elementID, scenarioID, "BasicDepthResults_Depth");
          }

          // Elements that match no branch arrive here with null depths, which gives an all-NaN
          // series.
          if(depths == null)
            return base.NaNDoubleArray(scenarioID);
          for(int i = 0; i < length; i++)
          {
            int hydraulicTimeStep = ((ZendadexResultDataConnection)StormSewerResultDataConnection).GetHydraulicTimeStepIndexFromUberTimeStepIndex(scenarioID, i);
            if(-1 == hydraulicTimeStep)
              depthValues[i] = double.NaN;
            else
              depthValues[i] = depths[hydraulicTimeStep];
          }
          return depthValues;
        }
      }
      return NaNDoubleArray(scenarioID);
    }

    #endregion //Public Methods

    #region Private Methods

    /// <summary>
    /// True only for FreeOutfall or PressureSource elements whose boundary condition is set to free
    /// outfall.
    /// </summary>
    private bool IsBoundaryElementOutfall(int nodeID, int domainElementType)
    {
      bool isCorrectDomainType = (domainElementType == (int)DomainElementType.OutfallElementManager || domainElementType == (int)DomainElementType.PressureSource);
      if(isCorrectDomainType)
      {
        IField boundaryConditionTypeField = ResultDataConnection.DomainDataSet.DomainElementManager(domainElementType).DomainElementField("BoundaryConditionType", "BoundaryCondition");
        if((int)boundaryConditionTypeField.GetValue(nodeID) == (int)BoundaryConditionTypeEnum.FreeOutfallType)
          return true;
      }
      return false;
    }

    #endregion 
 }
}
