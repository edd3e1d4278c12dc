/*
 * Turns a catchment's inflow list into flow time series. Each row is either a fixed load, which
 * becomes a constant-flow series over the simulation, or a reference to an entered time/flow
 * table, which is copied point by point. GetHydrographs returns a fresh list on each call, while
 * Load fills the inherited Hydrographs collection once. ComputeInflowHydrograph sums that
 * collection into one series, so Load is called first if the sum is to include the inflow rows.
 * Increments and durations come from the active scenario's calculation options.
 */
using System;
using System.Collections.Generic;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Domain.Support.Hydrology;
using Syrofen.Calculations.StormSewer.Library;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects.Dynamic;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Calculations.HandH.Support
{
    /// <summary>
    /// Specialized InflowList element capable of converting domain element to hydrographs.
    /// </summary>
    public class InflowListHydrograph : HydrographManager, IInflowListHydrograph
    {

        #region Private Variables

        /// <summary>
        /// Source of the inflow list, field definitions and scenario options; every method reads it
        /// through the DomainDataSet property.
        /// </summary>
        private IDomainDataSet m_domainDataSet;
        /// <summary>
        /// Set true by Load even when loading throws, so the loading body never runs twice on the
        /// same instance.
        /// </summary>
        private bool m_boolIsLoaded;

        #endregion

        #region Public Members

        /// <summary>
        /// Both base arguments receive the element id. OutputIncrement starts as NaN, which the
        /// methods below treat as no override value given.
        /// </summary>
        public InflowListHydrograph(int id, IDomainDataSet domainDataSet) : base(id, id)
        {
            m_domainDataSet = domainDataSet;
            OverrideOutputIncrement = false;
            OutputIncrement = double.NaN;
        }

        /// <summary>
        /// Builds a new list of series without touching the inherited Hydrographs; returns an empty
        /// list, not null, when the element has no inflow rows.
        /// </summary>
        public IList<ITimeSeries> GetHydrographs()
        {
            IField inflowListField = DomainDataSet.FieldManager.DomainElementField("InflowList", "InfiltrationAndInflow", "Catchment");
            ICollectionFieldListManager inflowList = (ICollectionFieldListManager)inflowListField.GetValue(ID);
            if (inflowList.Count == 0)
            {
                return new List<ITimeSeries>();
            }

            IList<ITimeSeries> hydrographs = new List<ITimeSeries>();

            int scenarioID = DomainDataSet.ScenarioManager.ActiveScenarioID;
            ICalculationOptionsManager stormSewerCalcOptionsManager = DomainDataSet.ScenarioManager.CalculationOptionsManager(DynamicDomainHelper.GetCalcOptionEngineName(DomainDataSet));
            // The scenario's calculation options, looked up by the engine name, supply both the
            // simulation duration and the output increment.
            int stormSewerCalcOptionsId = ((IScenario)DomainDataSet.ScenarioManager.Element(scenarioID)).CalculationOptionsID(DynamicDomainHelper.GetCalcOptionEngineName(DomainDataSet));

            // Simulation duration is converted from hours to seconds and rounded to a whole second,
            // away from zero. For example, 1.5 h gives 5400 s.
            double hoursSimulationDuration = Math.Round(Unit.Seconds.ConvertFrom(SimulationDurationLibrary.GetSimulationDuration(stormSewerCalcOptionsManager, stormSewerCalcOptionsId), Unit.Hours), 0, MidpointRounding.AwayFromZero);

            IField inflowTypeField = inflowList.Field("InflowType");
            IUnitizedField fixedLoadField = inflowList.Field("FixedLoadType_FixedLoad") as IUnitizedField;
            // Fixed loads are read in cubic feet per second whatever unit was entered.
            fixedLoadField.WorkingUnitIndex = UnitConversionManager.UnitIndex.CubicFeetPerSecond;
            IField hydrographIndexField = inflowList.Field("HydrographLoadType_HydrographIndex");

            // Time between hydrograph ordinates.  Calculated at simulation time.
            double outputIncrement = Unit.Seconds.ConvertFrom(SimulationDurationLibrary.GetOutputIncrement(stormSewerCalcOptionsManager, stormSewerCalcOptionsId), Unit.Hours);

            // With the override on, OutputIncrement replaces the computed increment unless it is
            // still NaN, and Increment is left unchanged; with it off, Increment takes the
            // computed value. For example, an output increment of 0.1 h gives 360 s.
            if (OverrideOutputIncrement)
            {
                outputIncrement = double.IsNaN(OutputIncrement) ? outputIncrement : OutputIncrement;
            }
            else
            {
                Increment = outputIncrement;
            }

            IField hydrographLoadField = null;
            ICollectionFieldListManager hydrographLoad = null;
            IUnitizedField hydrographLoadTimeField = null;
            IUnitizedField hydrographLoadFlowField = null;

            // Rows are processed in list order and their series come out in the same order; a row
            // of any other type leaves loadHydrograph null and yields no series.
            for (int inflowListIndex = 0; inflowListIndex < inflowList.Count; inflowListIndex++)
            {
                InflowTypeEnum inflowType = (InflowTypeEnum)inflowTypeField.GetValue(inflowListIndex);
                // The hydrograph index is read for every row, fixed-load rows included, but used
                // only in the hydrograph case.
                int hydrographIndex = (int)hydrographIndexField.GetValue(inflowListIndex);

                ITimeSeries loadHydrograph = null;

                switch (inflowType)
                {
                    case InflowTypeEnum.FixedLoadType:
                      
                        loadHydrograph = NewFixedLoadTimeSeries(fixedLoadField.GetDoubleValue(inflowListIndex),outputIncrement,hoursSimulationDuration);
                        break;

                    case InflowTypeEnum.HydrographLoadType:
                        // The hydrograph table is looked up for each hydrograph-type row, using
                        // that row's index. The time/flow fields are reloaded whenever the table
                        // differs from the previous one.
                        IField rowHydrographLoadField = ((InflowListCollectionField)inflowListField).GetHydrographFieldFor(ID, hydrographIndex);
                        if (hydrographLoadField != rowHydrographLoadField)
                        {
                            hydrographLoadField = rowHydrographLoadField;
                            hydrographLoad = (ICollectionFieldListManager)hydrographLoadField.GetValue(ID);
                            hydrographLoadTimeField = hydrographLoad.Field("InflowHydrographList_HydrographTime") as IUnitizedField;
                            hydrographLoadFlowField = hydrographLoad.Field("InflowHydrographList_HydrographFlow") as IUnitizedField;

                            hydrographLoadTimeField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Hours;
                            hydrographLoadFlowField.WorkingUnitIndex = UnitConversionManager.UnitIndex.CubicFeetPerSecond;
                        }

                        // An empty table yields no series, which also keeps
                        // NewHydrographLoadTimeSeries from being handed a table with no first
                        // point.
                        if (hydrographLoad.Count > 0)
                        {
                            // Padding is off here, so the increment argument has no effect and the
                            // series holds exactly the entered points, with times read in hours.
                            loadHydrograph = NewHydrographLoadTimeSeries(hydrographLoad, hydrographLoadTimeField, hydrographLoadFlowField, outputIncrement, false);
                        }

                        break;
                }
            
                if (loadHydrograph != null)
                {
                    hydrographs.Add(loadHydrograph);
                }
            }

            return hydrographs;
        }
        
        /// <summary>
        /// Fills the inherited Hydrographs collection once per instance. Unlike GetHydrographs, it
        /// rounds the increment to a whole second, sets End, and pads the entered hydrographs out to
        /// the simulation end.
        /// </summary>
        public bool Load()
        {
            IField inflowListField = DomainDataSet.FieldManager.DomainElementField("InflowList", "InfiltrationAndInflow", "Catchment");
            ICollectionFieldListManager inflowList = (ICollectionFieldListManager)inflowListField.GetValue(ID);
            // An empty list returns false before IsLoaded is set, so a later call checks the list
            // again.
            if (inflowList.Count == 0)
            {
                return false;
            }

            try
            {
                // A second call skips this body and only reports whether earlier loading produced
                // any series.
                if (!IsLoaded)
                {
                    int scenarioID = DomainDataSet.ScenarioManager.ActiveScenarioID;
                    ICalculationOptionsManager stormSewerCalcOptionsManager = DomainDataSet.ScenarioManager.CalculationOptionsManager(DynamicDomainHelper.GetCalcOptionEngineName(DomainDataSet));
                    int stormSewerCalcOptionsId = ((IScenario)DomainDataSet.ScenarioManager.Element(scenarioID)).CalculationOptionsID(DynamicDomainHelper.GetCalcOptionEngineName(DomainDataSet));

                    // Increment is the output increment in seconds, rounded to a whole second.
                    Increment = Math.Round(Unit.Seconds.ConvertFrom(SimulationDurationLibrary.GetOutputIncrement(stormSewerCalcOptionsManager, stormSewerCalcOptionsId), Unit.Hours), 0, MidpointRounding.AwayFromZero);

                    // End is the simulation duration in seconds, rounded the same way; it bounds
                    // both the fixed-load series and the padding of entered tables.
                    double hoursSimulationDuration = Math.Round(Unit.Seconds.ConvertFrom(SimulationDurationLibrary.GetSimulationDuration(stormSewerCalcOptionsManager, stormSewerCalcOptionsId), Unit.Hours), 0, MidpointRounding.AwayFromZero);
                    End = hoursSimulationDuration;

                    IField inflowTypeField = inflowList.Field("InflowType");
                    IUnitizedField fixedLoadField = inflowList.Field("FixedLoadType_FixedLoad") as IUnitizedField;
                    fixedLoadField.WorkingUnitIndex = UnitConversionManager.UnitIndex.CubicFeetPerSecond;
                    IField hydrographIndexField = inflowList.Field("HydrographLoadType_HydrographIndex");

                    IField hydrographLoadField = null;
                    ICollectionFieldListManager hydrographLoad = null;
                    IUnitizedField hydrographLoadTimeField = null;
                    IUnitizedField hydrographLoadFlowField = null;

                    for (int inflowListIndex = 0; inflowListIndex < inflowList.Count; inflowListIndex++)
                    {
                        InflowTypeEnum inflowType = (InflowTypeEnum)inflowTypeField.GetValue(inflowListIndex);
                        int hydrographIndex = (int)hydrographIndexField.GetValue(inflowListIndex);
                        ITimeSeries loadHydrograph = null;
                        switch (inflowType)
                        {
                            case InflowTypeEnum.FixedLoadType:

                                // Fixed loads use the rounded Increment and End, the same values
                                // ComputeInflowHydrograph uses for its row count.
                                loadHydrograph = NewFixedLoadTimeSeries(fixedLoadField.GetDoubleValue(inflowListIndex), Increment, End);
                                break;

                            case InflowTypeEnum.HydrographLoadType:

                                // The cast requires the inflow-list field to be an
                                // InflowListCollectionField. The cache compares field references;
                                // hydrographLoadField starts null, so the first hydrograph row
                                // always loads its table, and consecutive rows resolving to the
                                // same field reuse it.
                                IField rowHydrographLoadField = ((InflowListCollectionField)inflowListField).GetHydrographFieldFor(ID, hydrographIndex);
                                if (hydrographLoadField != rowHydrographLoadField)
                                {
                                    hydrographLoadField = rowHydrographLoadField;
                                    hydrographLoad = (ICollectionFieldListManager)hydrographLoadField.GetValue(ID);
                                    hydrographLoadTimeField = hydrographLoad.Field("InflowHydrographList_HydrographTime") as IUnitizedField;
                                    hydrographLoadFlowField = hydrographLoad.Field("InflowHydrographList_HydrographFlow") as IUnitizedField;

                                    hydrographLoadTimeField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Hours;
                                    hydrographLoadFlowField.WorkingUnitIndex = UnitConversionManager.UnitIndex.CubicFeetPerSecond;
                                }

                                if (hydrographLoad.Count > 0)
                                {
                                    // The raw output increment in hours, the unit of the table
                                    // times, is passed here, not Increment. It sets the spacing of
                                    // the zero-flow padding points.
                                    loadHydrograph = NewHydrographLoadTimeSeries(hydrographLoad, hydrographLoadTimeField, hydrographLoadFlowField, SimulationDurationLibrary.GetOutputIncrement(stormSewerCalcOptionsManager, stormSewerCalcOptionsId), true);
                                }

                                break;

                        }

                        if (loadHydrograph != null)
                        {
                            // Series are appended to the inherited collection, which is not
                            // cleared first.
                            Hydrographs.Add(loadHydrograph);
                        }
                    }
                }
            }
            finally
            {
                IsLoaded = true;
            }

            // The list count is known to be positive here, so the result depends only on whether
            // any series was added, on this call or an earlier one.
            return (inflowList.Count > 0 && Hydrographs.Count > 0);
        }

        #endregion
        
        /// <summary>
        /// Sums the loaded Hydrographs into one series on the grid set by Increment and End,
        /// filling either from the scenario options only when it is NaN or zero.
        /// </summary>
        public override ITimeSeries ComputeInflowHydrograph(bool normalize)
        {
            int scenarioID = DomainDataSet.ScenarioManager.ActiveScenarioID;
            ICalculationOptionsManager stormSewerCalcOptionsManager = DomainDataSet.ScenarioManager.CalculationOptionsManager(DynamicDomainHelper.GetCalcOptionEngineName(DomainDataSet));
            int stormSewerCalcOptionsId = ((IScenario)DomainDataSet.ScenarioManager.Element(scenarioID)).CalculationOptionsID(DynamicDomainHelper.GetCalcOptionEngineName(DomainDataSet));

            double outputInc = Math.Round(Unit.Seconds.ConvertFrom(SimulationDurationLibrary.GetOutputIncrement(stormSewerCalcOptionsManager, stormSewerCalcOptionsId), Unit.Hours), 0, MidpointRounding.AwayFromZero);
            double simDur = Math.Round(Unit.Seconds.ConvertFrom(SimulationDurationLibrary.GetSimulationDuration(stormSewerCalcOptionsManager, stormSewerCalcOptionsId), Unit.Hours), 0, MidpointRounding.AwayFromZero);

            // With the override on, a non-NaN OutputIncrement replaces Increment, even one set by
            // Load; with it off, any nonzero Increment already set, such as Load's, is kept.
            if (OverrideOutputIncrement)
            {
                if (!double.IsNaN(OutputIncrement))
                {
                    Increment = OutputIncrement;
                }
            }
            else if (double.IsNaN(Increment) || Increment == 0)
            {
                Increment = outputInc;
            }
            // End is likewise kept if already set; simDur is still what normalization uses below,
            // even when End differs from it.
            if (Double.IsNaN(End) || this.End == 0.0)
            {
                End = simDur;
            }

            ITimeSeries hydrographResult = new TimeSeries();
            // A count of zero skips the summing, so the result stays an empty series.
            int hydrographLength = MathLibrary.GetRowCount(0, Increment, End, 0);

            // Inherited setup, called with the row count even when that count is zero.
            Initialize(hydrographLength);
            if (hydrographLength > 0)
            {
                for (int hydIndex = 0; hydIndex < Hydrographs.Count; hydIndex++) 
                {
                    // Series are combined pairwise with the TimeSeries addition operator, starting
                    // from an empty series; the casts require every stored series to be a
                    // TimeSeries.
                    hydrographResult = (TimeSeries)hydrographResult + (TimeSeries)Hydrographs[hydIndex];
                }
            }
            // Normalization takes the result by reference and may replace it, using the current
            // Increment and the option-derived duration.
            if (normalize) HydrographAdditionLibrary.NormalizeHydrographIncrement(ref hydrographResult, Increment, simDur);

            return hydrographResult;
        }

        #region Public Properties

        /// <summary>
        /// When true, OutputIncrement, if not NaN, takes precedence over the scenario's output
        /// increment.
        /// </summary>
        public bool OverrideOutputIncrement
        {
            get
            {
                return m_boolOverrideOutputIncrement;
            }
            set
            {
                m_boolOverrideOutputIncrement = value;
            }
        }
        bool m_boolOverrideOutputIncrement;

        /// <summary>
        /// NaN means no value; the constructor starts it there.
        /// </summary>
        public double OutputIncrement { get; set; }

        #endregion

        #region Private Procedures

        /// <summary>
        /// Builds a constant series: each point carries fixedLoad, the first at the inherited Start
        /// and each later one outputIncrement on. The point count is the row count from 0 to
        /// simulationDuration, so a nonzero Start shifts the series later without shortening it.
        /// </summary>
        private ITimeSeries NewFixedLoadTimeSeries(double fixedLoad, double outputIncrement, double simulationDuration)
        {
            ITimeSeries fixedLoadHydrograph = new TimeSeries();

            // Hydrographs always start at t = 0.
            int loadHydrographLength = MathLibrary.GetRowCount(0, outputIncrement, simulationDuration, 0);

            double time = this.Start;
            for (int index = 0; index < loadHydrographLength; index++)
            {
                fixedLoadHydrograph.Add(time, fixedLoad);
                
                time += outputIncrement;
            }
            return fixedLoadHydrograph;
        }


        /// <summary>
        /// Copies the table rows in order as time/flow points; with adjust on it adds zero-flow
        /// points before and after the entered data. The table must hold at least one row, since
        /// the first and last points are read.
        /// </summary>
        private ITimeSeries NewHydrographLoadTimeSeries(ICollectionFieldListManager hydrographLoad, IUnitizedField hydrographLoadTimeField, IUnitizedField hydrographLoadFlowField, double outputIncrement, bool adjust)
        {
            ITimeSeries loadHydrograph = new TimeSeries();

            for (int index = 0; index < hydrographLoad.Count; index++)
            {
                loadHydrograph.Add(hydrographLoadTimeField.GetDoubleValue(index), hydrographLoadFlowField.GetDoubleValue(index));
            }

            if (adjust)
            {
                // Example with outputIncrement 0.25: a first time of 2.0 gets points at 1.75 and
                // then 0; a first time of 0.1 gets only a point at -0.15, since that is not above
                // 0.
                if (loadHydrograph[0].Time > 0)
                {
                    // Insert a point just before beginning of hydrograph to ensure we are not missing any flow on output.
                    loadHydrograph.Insert(0, new TimeFlowPoint(loadHydrograph[0].Time - outputIncrement, 0));

                    if (loadHydrograph[0].Time > 0)
                    {
                        loadHydrograph.Insert(0, new TimeFlowPoint(0, 0));
                    }
                }

                // Example with outputIncrement 0.25 and End 24: a last time of 6.0 gets zero
                // points at 6.25 and 24; a last time of 23.9 gets only 24.15, which already passes
                // End.
                if (loadHydrograph[loadHydrograph.Count - 1].Time < End)
                {
                    // Add zero flow points so that the hydrograph extends to the end of the simulation.
                    double timeOfLast = loadHydrograph[loadHydrograph.Count - 1].Time;
                    loadHydrograph.Add(timeOfLast + outputIncrement, 0);

                    timeOfLast = loadHydrograph[loadHydrograph.Count - 1].Time;
                    if (timeOfLast < End)
                    {
                        loadHydrograph.Add(End, 0);
                    }
                }
            }

            return loadHydrograph;
        }

        /// <summary>
        /// Takes the increment and duration in hours and converts them to seconds only for the row
        /// count, whose last argument is 8; points start at the inherited Start and are spaced by
        /// the hour value itself.
        /// </summary>
        private ITimeSeries NewFixedLoadTimeSeries(double startTime, double fixedLoad, double outputIncrement, double simulationDuration)
        {
            ITimeSeries fixedLoadHydrograph = new TimeSeries();

            // Hydrographs always start at t = 0.
            int loadHydrographLength = MathLibrary.GetRowCount(0, Unit.Seconds.ConvertFrom(outputIncrement, Unit.Hours), Unit.Seconds.ConvertFrom(simulationDuration, Unit.Hours), 8);

            double time = this.Start;
            for (int index = 0; index < loadHydrographLength; index++)
            {
                fixedLoadHydrograph.Add(time, fixedLoad);

                time += outputIncrement;
            }

            return fixedLoadHydrograph;
        }

        #endregion

        #region Private Properties

        private IDomainDataSet DomainDataSet
        {
            get { return m_domainDataSet; }
        }

        private bool IsLoaded
        {
            get { return m_boolIsLoaded; }
            set { m_boolIsLoaded = value; }
        }

        #endregion
    }
}
