/*
 * Maps result field requests for sewer conduits, pumps, catchments and lateral links to values
 * from gravity, pressure and catchment output readers. Each broker gets the gravity reader for the
 * scenario through the shared connection and checks that the reader is open and the element is a
 * valid conduit. Where needed, it translates the caller's time step to an output index. It returns
 * NaN when a check fails or the field name is not handled. The flow statistics broker picks its
 * source by element type, and for laterals that end at an outlet it briefly changes the time-step
 * flags on the shared connection while it calls the flow-out broker.
 */
namespace Syrofen.Calculations.Zendadex.Domain
{
  using Syrofen.Calculations.Zendadex.OutputReader;
  using Syrofen.Calculations.HandH.OutputReader.Hydrology;
  using Syrofen.Calculations.Pressure.NumericalEngine;
  using Syrofen.Calculations.Pressure.ResultsReader;
  using Syrofen.Calculations.StormSewer.Domain;
  using Syrofen.Calculations.StormSewer.OutputReader;
  using Syrofen.Domain;
  using Syrofen.Domain.ModelingObjects;
  using Syrofen.Network;
  using Syrofen.Support.Support;
  using Syrofen.Support.Units;
  using System;

  #region Conduit Results

  /// <summary>
  /// Supplies the depth ratio statistic for conduits, read from the scenario's statistics rather
  /// than from a time step, so the timeStep argument is ignored.
  /// </summary>
  public class SewerGravityLinkStatisticsResultsDataBroker : StormSewerResultRecordDataBrokerBase
  {
    public SewerGravityLinkStatisticsResultsDataBroker(GravityResultDataConnectionBase resultDataConnection)
      : base(resultDataConnection, "DepthRatioResults") { }

    /// <summary>
    /// Only "DepthRatioResults_MaxDepthRiseRatio" is handled; any other field name, a closed reader
    /// or an invalid conduit gives NaN.
    /// </summary>
    public override object GetValue(int elementID, int scenarioID, string fieldTypeName, int timeStep)
    {
      // The connection's reader is cast to the wrapper, which then gives the gravity reader for
      // the same scenario; either cast throws if the connection supplies another type.
      IGravityOutputReaderWrapper outputReader = (IGravityOutputReaderWrapper)StormSewerResultDataConnection.GetOutputReaderFor(scenarioID);
      GravityOutputReaderBase gravityReader = outputReader.GetOutputReaderFor(scenarioID);

      if (gravityReader.IsOpen() && gravityReader.IsConduitValid(elementID))
      {
        switch (fieldTypeName)
        {
          case "DepthRatioResults_MaxDepthRiseRatio":
            double val = (double)((GravityOutputStatisticsReaderBase)gravityReader.Statistics).StatisticsDoubleResultFor(ElementResultType.Conduit, elementID, fieldTypeName);
            // Caps the ratio at 1, so a statistic of 1.3 is reported as 1 while 0.8 passes through
            // unchanged.
            return Math.Min(val, 1);
        }
      }
      return Double.NaN;
    }
  }

  /// <summary>
  /// Returns per-time-step infiltration results for conduits from the gravity output.
  /// </summary>
  public class SewerGravityConduitInfiltrationResultsDataBroker : StormSewerResultRecordDataBrokerBase
  {
    public SewerGravityConduitInfiltrationResultsDataBroker(IResultDataConnection resultDataConnection)
      : base(resultDataConnection, "GVFConduitInfiltrationResults") { }

    public override object GetValue(int elementID, int scenarioID, string fieldTypeName, int timeStep)
    {
      IGravityOutputReaderWrapper outputReader = (IGravityOutputReaderWrapper)StormSewerResultDataConnection.GetOutputReaderFor(scenarioID);
      GravityOutputReaderBase gravityReader = outputReader.GetOutputReaderFor(scenarioID);

      if (gravityReader.IsOpen() && gravityReader.IsConduitValid(elementID))
      {
        // The caller's time step is translated to an index in the hydraulic output, and -1 means
        // no matching hydraulic step exists.
        timeStep = ((ZendadexResultDataConnection)StormSewerResultDataConnection).GetTranslatedHydraulicTimeStepIndex(scenarioID, timeStep);
        if (timeStep == -1)
        {
          return Double.NaN;
        }
        // The field name is passed through unchanged, so any conduit field the reader knows can be
        // returned.
        return gravityReader.GetDoubleResult(timeStep, ElementResultType.Conduit, elementID, fieldTypeName);
      }
      return Double.NaN;
    }
  }

  /// <summary>
  /// Returns total pumped flow for conduits; single values come only from a
  /// SewerGravityOutputReader, and EPS readers get an all-zero series over time.
  /// </summary>
  public class SewerGravityConduitPumpedFlowResultsDataBroker : StormSewerResultRecordDataBrokerBase
  {
    public SewerGravityConduitPumpedFlowResultsDataBroker(IResultDataConnection resultDataConnection)
      : base(resultDataConnection, "GVFPressureConduitResults") { }

    public override object GetValue(int elementID, int scenarioID, string fieldTypeName, int timeStep)
    {
      IGravityOutputReaderWrapper outputReader = (IGravityOutputReaderWrapper)this.StormSewerResultDataConnection.GetOutputReaderFor(scenarioID);
      GravityOutputReaderBase gravityReader = outputReader.GetOutputReaderFor(scenarioID);

      if (gravityReader.IsOpen() && gravityReader.IsConduitValid(elementID))
      {
        // Any other reader type falls through to NaN.
        if (gravityReader is SewerGravityOutputReader)
        {          
          // This translation is per element, unlike the hydraulic-step translation in the other
          // brokers, and -1 again means no matching output step.
          timeStep = ((ZendadexResultDataConnection)this.StormSewerResultDataConnection).GetTranslatedTimeStepIndex(scenarioID, elementID, timeStep, false);
          if (timeStep == -1)
          {
            return Double.NaN;
          }
          switch (fieldTypeName)
          {
            case "GVFPressureNodeResults_TotalPumpedFlow":
              return gravityReader.GetDoubleResult(timeStep, ElementResultType.Conduit, elementID, fieldTypeName);
          }
        }
      }

      return Double.NaN;
    }

    /// <summary>
    /// The reader type picks the branch. An EPS reader gives zeros for the pumped flow field, any
    /// other reader gives a one-element array, and every remaining case goes to the base
    /// implementation.
    /// </summary>
    public override System.Array GetValuesOverTime(int elementID, int scenarioID, string fieldTypeName)
    {
      IGravityOutputReaderWrapper outputReader = (IGravityOutputReaderWrapper)this.StormSewerResultDataConnection.GetOutputReaderFor(scenarioID);
      GravityOutputReaderBase gravityReader = outputReader.GetOutputReaderFor(scenarioID);

      if (gravityReader.IsOpen() && gravityReader.IsConduitValid(elementID))
      {
        if (gravityReader is SewerGravityEPSOutputReader)
        {
          if ((fieldTypeName == "GVFPressureNodeResults_TotalPumpedFlow") &&
              gravityReader is SewerGravityEPSOutputReader)
          {
            // ZeroDoubleArray sizes the array to the element's number of time steps, so the series
            // lines up with other time-based results.
            return this.ZeroDoubleArray(scenarioID, elementID);
          }
        }
        else
        {
          // A non-EPS result has one value, read through GetValue at step 0; the cast works
          // because GetValue here always returns a double.
          double[] arr = new double[] { ((double)this.GetValue(elementID, scenarioID, fieldTypeName, 0)) };
          return arr;
        }        
      }
      return base.GetValuesOverTime(elementID, scenarioID, fieldTypeName);
    }


    private double[] ZeroDoubleArray(int scenarioID, int elementID)
    {
      double[] arr = null;
      int timeSteps = 0;

      // Pump elements take the step count from their pressure result reader. All others use the
      // hydraulic step count in the EPS header, and that cast throws for another header type.
      int typeID = this.ResultDataConnection.DomainDataSet.DomainElementTypeID(elementID);
      if (typeID ==
          (int)DomainElementType.PumpElementManager)
      {
        PressureResultsReader reader =
          (((IPressureResultDataConnection)this.ResultDataConnection)).OutputReader(scenarioID, elementID);
        timeSteps = reader.TimeSteps.Length;
      }
      else
      {
        IGravityOutputReaderWrapper outputReader = (IGravityOutputReaderWrapper)this.StormSewerResultDataConnection.GetOutputReaderFor(scenarioID);
        GravityOutputReaderBase gravityReader = outputReader.GetOutputReaderFor(scenarioID);
        timeSteps = ((SewerGravityEPSOutputHeaderReader)gravityReader.Header).NumberOfHydraulicTimeSteps;
      }

      // A new double array holds zero in every slot, so five time steps give five zeros.
      arr = new double[timeSteps];
      return arr;
    }
  }

  #endregion

  #region Node Results

  /// <summary>
  /// Supplies time to max flow and max flow for catchments, lateral links, gravity conduits and
  /// pressure links, and the element type decides the source.
  /// </summary>
  public class SewerFlowStatisticsResultsRecordDataBroker : StormSewerResultRecordDataBrokerBase
  {
    /// <summary>
    /// Topology fields of lateral links, looked up once in the constructor and read per element in
    /// GetValue.
    /// </summary>
    private IField m_lateralStartNodeIDField;
    private IField m_lateralStopNodeIDField;



    public SewerFlowStatisticsResultsRecordDataBroker(IResultDataConnection resultDataConnection)
      : base(resultDataConnection, "FlowStatisticsResults")
    {
      m_lateralStartNodeIDField = resultDataConnection.DomainDataSet.DomainElementManager((int)DomainElementType.LateralLinkElementManager).DomainElementField("HMITopologyStartNodeID", "HMIDataSetTopology");
      m_lateralStopNodeIDField = resultDataConnection.DomainDataSet.DomainElementManager((int)DomainElementType.LateralLinkElementManager).DomainElementField("HMITopologyStopNodeID", "HMIDataSetTopology");
    }

    public override object GetValue(int elementID, int scenarioID, string fieldTypeName, int timeStep)
    {
      int typeID = this.ResultDataConnection.DomainDataSet.DomainElementTypeID(elementID);

      // Catchments are read from hydrograph peaks, with a reader created and disposed on each
      // call; any other field returns NaN.
      if (typeID == (int)DomainElementType.CatchmentElementManager)
      {
        using (CatchmentOutputReader catReader = new CatchmentOutputReader(this.ResultDataConnection.DomainDataSet))
        {
          switch (fieldTypeName)
          {
            case "FlowStatisticsResults_TimeToMaxFlow":
              return catReader.GetHydrographPeakTime(elementID, scenarioID);
            case "FlowStatisticsResults_MaxFlow":
              return catReader.GetHydrographPeakFlow(elementID, scenarioID);
          }
        }
        return Double.NaN;
      }
      else if (typeID == (int)DomainElementType.LateralLinkElementManager)
      {
        // A lateral has results only when it ends at an outlet that has a positive reference ID;
        // otherwise NaN is returned.
        int stopNodeID = (int)this.m_lateralStopNodeIDField.GetValue(elementID);
        int stopNodeTypeID = this.ResultDataConnection.DomainDataSet.DomainElementTypeID(stopNodeID);

        if (stopNodeTypeID == (int)DomainElementType.Outlet)
        {
          IField refIDfield = this.ResultDataConnection.DomainDataSet.FieldManager.DomainElementField("HMITopologyReferenceNodeLinkID", 2, (int)DomainElementType.Outlet);
          int refID = 0;
          object refIDvalue = refIDfield.GetValue(stopNodeID);
          // A value that is not an int leaves refID at 0, which skips the branch below.
          if (refIDvalue is int) { refID = (int)refIDvalue; }

          if (refID > 0)
          {
            // Recursive call on the reference element, whose element type picks the branch that
            // supplies the time; the result is cast to double.
            double d2PeakFlow = (double)this.GetValue(refID, scenarioID, "FlowStatisticsResults_TimeToMaxFlow", timeStep);

            // The output increment is read from the calculation options of the scenario given by
            // scenarioID, which need not be the active one.
            IScenario scenario = this.ResultDataConnection.DomainDataSet.ScenarioManager.Element(scenarioID) as IScenario;
            int calculationOptionsID = scenario.CalculationOptionsID("IxsalioProductEngine");
            ICalculationOptionsManager com = this.ResultDataConnection.DomainDataSet.ScenarioManager.CalculationOptionsManager("IxsalioProductEngine");
            double dTSStandardOutputReportinginterval = Syrofen.Calculations.StormSewer.Library.SimulationDurationLibrary.GetOutputIncrement(com, calculationOptionsID);
            // Turns the time into a zero-based output ordinate. A time of 3.0 with an interval of
            // 0.5 gives 6 - 1 = 5, and 3.2 truncates to 6 before the subtraction.
            int timeToMaxFlowOrdinate = (int)(d2PeakFlow / dTSStandardOutputReportinginterval) - 1;

            // The time field returns here, before the connection's flags are touched.
            if (fieldTypeName == "FlowStatisticsResults_TimeToMaxFlow")
            {
              return d2PeakFlow;
            }

            // Both flags live on the shared connection, so their current values are saved here and
            // restored after the flow-out read. Other readers of the connection then see the
            // settings they had before.
            bool previousHydrologicValue = ((ZendadexResultDataConnection)this.ResultDataConnection).UseHydrologicTimeSteps;
            bool previousReportingValue = ((ZendadexResultDataConnection)this.ResultDataConnection).UseReportingHydraulicTimeSteps;

            ((ZendadexResultDataConnection)this.ResultDataConnection).UseHydrologicTimeSteps = true;
            ((ZendadexResultDataConnection)this.ResultDataConnection).UseReportingHydraulicTimeSteps = false;

            // Stays NaN if the start node type is not in the list below.
            double lateralStartQ = Double.NaN;
            //get peak flow value
            int startNodeID = (int)this.m_lateralStartNodeIDField.GetValue(elementID);
            int startNodeTypeID = this.ResultDataConnection.DomainDataSet.DomainElementTypeID(startNodeID);

            #region Supported Start Node Types
            if ((startNodeTypeID == (int)DomainElementType.ManholeElementManager) ||
                (startNodeTypeID == (int)DomainElementType.CatchBasinElementManager) ||
                (startNodeTypeID == (int)DomainElementType.PondElementManager) ||
                (startNodeTypeID == (int)DomainElementType.CatchmentElementManager) ||
                (startNodeTypeID == (int)DomainElementType.WetWellElementManager) ||
                (startNodeTypeID == (int)DomainElementType.PressureJunctionElementManager) ||
                (startNodeTypeID == (int)DomainElementType.PumpElementManager) ||
                (startNodeTypeID == (int)DomainElementType.JunctionChamberElementManager) ||
                (startNodeTypeID == (int)DomainElementType.IdahoTankElementManager) ||
                (startNodeTypeID == (int)DomainElementType.CustomNode) ||
                (startNodeTypeID == (int)DomainElementType.PropertyConnectionElementManager))
            {
              // Reads total flow out of the start node through the "FlowOutResults" broker at the
              // computed ordinate, while the connection has hydrologic steps on and reporting
              // hydraulic steps off.
              lateralStartQ = (double)this.ResultDataConnection.ResultRecordDataBroker("FlowOutResults").GetValue(startNodeID, scenarioID, "FlowOutResults_TotalFlowOut", timeToMaxFlowOrdinate);
            }
            #endregion Supported Start Node Types

            ((ZendadexResultDataConnection)this.ResultDataConnection).UseHydrologicTimeSteps = previousHydrologicValue;
            ((ZendadexResultDataConnection)this.ResultDataConnection).UseReportingHydraulicTimeSteps = previousReportingValue;

            return lateralStartQ;
          }
        }

        return Double.NaN;
      }

      // All remaining elements use the gravity output; if it is not open, NaN is returned.
      IGravityOutputReaderWrapper outputReader = (IGravityOutputReaderWrapper)this.StormSewerResultDataConnection.GetOutputReaderFor(scenarioID);
      GravityOutputReaderBase gravityReader = outputReader.GetOutputReaderFor(scenarioID);

      if (gravityReader.IsOpen())
      {
        // Translated for every element but checked only for conduits, where -1 returns NaN.
        int outputTimeIndex = ((ZendadexResultDataConnection)this.StormSewerResultDataConnection).GetTranslatedHydraulicTimeStepIndex(scenarioID, timeStep);

        if (gravityReader.IsConduitValid(elementID))
        {
          if (outputTimeIndex == -1)
          {
            return Double.NaN;
          }

          switch (fieldTypeName)
          {
            case "FlowStatisticsResults_TimeToMaxFlow":
            case "FlowStatisticsResults_MaxFlow":
              // Conduit statistics cover the whole run, so the translated index serves only as the
              // existence check above.
              return ((GravityOutputStatisticsReaderBase)gravityReader.Statistics).StatisticsDoubleResultFor(ElementResultType.Conduit, elementID, fieldTypeName);
          }
        }
        else 
        {
          // Elements that are not gravity conduits need a pressure result file; -1 means there is
          // none and gives NaN.
          int outputPressureIndex = ((ZendadexResultDataConnection)this.StormSewerResultDataConnection).GetPressureResultFileIndexGivenElementID(scenarioID, elementID);

          if (outputPressureIndex == -1)
          {
            return Double.NaN;
          }
          PressureResultsReader pressureReader = ((IPressureResultDataConnection)this.ResultDataConnection).OutputReader(scenarioID, elementID);
          {
            string eleID = elementID.ToString();
            // Pressure links are looked up by the element ID as a string; a null reader or an
            // unknown link falls through to NaN.
            if ((pressureReader != null) && (pressureReader.LinkIDExists(eleID)))
            {

              switch (fieldTypeName)
              {
                case "FlowStatisticsResults_TimeToMaxFlow":
                  // The reader's time of max flow is divided by 3600, so 7200 becomes 2.
                  return (pressureReader.GetTimeOfMaxFlow(eleID)) / 3600;
                case "FlowStatisticsResults_MaxFlow":
                  double flow = pressureReader.GetMaxFlow(eleID);
                  // Max flow is converted from GPM to CFS; other fields fall through to NaN.
                  double flowInCFS = Unit.CFS.ConvertFrom(flow, Unit.GPM);
                  return flowInCFS;
              }
            }
          }

        }
      }
      return Double.NaN;

    }
  }

  #endregion
}
