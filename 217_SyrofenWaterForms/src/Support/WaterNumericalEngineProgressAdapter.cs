/*
 * Turns events from a numerical engine into the generic progress interface: a progress value, a
 * text description and ProcessStarted, ProcessUpdated and ProcessFinished events. The constructor
 * subscribes to the engine's calculation events, plus load, simulation, result-persist and
 * load-progress events when the engine also implements IWaterNumericalEngine; the same set is
 * unsubscribed when the calculation finishes. Engine-load completion and scenario or simulation
 * start capture duration, start time, counts, calculation type and curve settings, which
 * step-progress events later use to scale raw step values to percent. Cancellation is a flag set
 * by CancelProcess and handed to the engine through the Cancel property of the next step-progress
 * or load-step event.
 */
using System;
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Calculations.Pressure;
using Syrofen.Calculations.Pressure.Domain;
using System.Globalization;
using Syrofen.Support.Library;

namespace Syrofen.Water.Forms.Support
{
    /// <summary>
    /// After CalculationFinished the instance receives no more engine events, so one instance
    /// reports one calculation run.
    /// </summary>
    public class WaterNumericalEngineProgressAdapter : IProcessInProgress, INamable, ILabeled
    {
        /// <summary>
        /// Subscription happens here, so engine events raised before construction are not seen.
        /// </summary>
        public WaterNumericalEngineProgressAdapter(INumericalEngine waterNumericalEngine)
        {
            m_waterNumericalEngine = waterNumericalEngine;
            InitializeEvents();
        }

        #region IProcessInProgress Members

        public event ExceptionEventHandler ProcessFailed;

        public event EventHandler ProcessUpdated;

        public event EventHandler ProcessFinished;

        public event EventHandler ProcessStarted;

        /// <summary>
        /// Cancel is always allowed; the request set by CancelProcess reaches the engine only at
        /// its next step-progress or load-step event.
        /// </summary>
        public bool AllowCancel
        {
            get
            {
                return true;
            }
        }

        private readonly INumericalEngine m_waterNumericalEngine;

        /// <summary>
        /// Derived from step counts during simulation; during engine loading it is the engine's own
        /// load progress value, copied unchanged.
        /// </summary>
        private int m_progressValue;

        /// <summary>
        /// Progress bar is from 0 to 100
        /// </summary>
        public int ProgressValue
        {
            get { return m_progressValue; }
            set { m_progressValue = value; }
        }


        /// <summary>
        /// Starts empty and is replaced by the handlers before they raise ProcessUpdated.
        /// </summary>
        private string m_progressDescription = String.Empty;

        public string ProgressDescription
        {
            get { return m_progressDescription; }
            set { m_progressDescription = value; }
        }

        /// <summary>
        /// Has the EventHandler signature so it can be attached to any event of that type; it only
        /// sets the flag and does not stop the engine itself.
        /// </summary>
        public void CancelProcess(object sender, EventArgs e)
        {
            IsCanceled = true;
        }

        public string Name
        {
            get
            {
                return TextManager.Current["idaho.info.CalculationProgress"];
            }
        }

        /// <summary>
        /// Returns the same localized text as Name.
        /// </summary>
        public string Label
        {
           get
            {
                return TextManager.Current["idaho.info.CalculationProgress"];
            }
        }

        #endregion

        /// <summary>
        /// Scales a raw step value to percent against the denominator that fits the run: curve time
        /// steps for curve calculations, fire flow node count or flushing event count for those
        /// types, otherwise the simulation duration. The curve check comes first, so it wins over
        /// any calculation type. Example: fire flow with 40 nodes and step value 10 gives 10 / 40 *
        /// 100 = 25.
        /// </summary>
        private int GetProgressValueFromSimulationValue(int simulationValue)
        {
            if (IsCurveCalculation)
            {
                // The cast to float makes the division fractional, so 3 of 4 time steps gives 75
                // rather than 0.
                return Convert.ToInt32(((simulationValue / (float)NumberOfCurveTimeSteps) * 100.0f));
            }
            
            switch (CalculationType)
            {
                case CalculationType.FireFlow:
                    return Convert.ToInt32(((simulationValue / (float)NumberOfFireFlowNodes) * 100.0f));
                case CalculationType.Flushing:
                    return Convert.ToInt32(((simulationValue / (float)NumberOfFlushingEvents) * 100.0f));
                default:
                    // A zero duration reports 100 directly; this is also the value when no engine
                    // load has finished, because the duration then keeps its default of 0.
                    if (SimulationDuration == 0)
                    {
                        return 100;
                    }
                        
                    // Example: step value 3600 with duration 86400 gives about 4.17, which
                    // Convert.ToInt32 rounds to 4.
                    return Convert.ToInt32(((simulationValue / (float)SimulationDuration) * 100.0f));
            }
        }

        /// <summary>
        /// Subscribes to all the events.
        /// </summary>
        private void InitializeEvents()
        {
            // These events exist on every INumericalEngine, so with any engine the adapter reports
            // start, step progress and finish.
            WaterNumericalEngine.CalculationStarted += new EventHandler(WaterNumericalEngine_CalculationStarted);
            WaterNumericalEngine.CalculationFinished += new EventHandler(WaterNumericalEngine_CalculationFinished);

            WaterNumericalEngine.CalculationStepStarted += new EventHandler(WaterNumericalEngine_CalculationStepStarted);
            WaterNumericalEngine.CalculationStepProgress += new CalculationStepProgressEventHandler(WaterNumericalEngine_CalculationStepProgress);
            WaterNumericalEngine.CalculationStepFinished += new EventHandler(WaterNumericalEngine_CalculationStepFinished);

            WaterNumericalEngine.ScenarioCalculationStarted += new EventHandler(WaterNumericalEngine_ScenarioCalculationStarted);
            WaterNumericalEngine.ScenarioCalculationFinished += new EventHandler(WaterNumericalEngine_ScenarioCalculationFinished);

            // Load, simulation, persist and load-progress events are attached only when the engine
            // also implements IWaterNumericalEngine; that interface is also the only source of the
            // run parameters read after loading.
            if (WaterNumericalEngine is IWaterNumericalEngine)
            {
                ((IWaterNumericalEngine)WaterNumericalEngine).EngineLoadStarted += new EventHandler(WaterNumericalEngine_EngineLoadStarted);
                ((IWaterNumericalEngine)WaterNumericalEngine).EngineLoadFinished += new EventHandler(WaterNumericalEngine_EngineLoadFinished);

                ((IWaterNumericalEngine)WaterNumericalEngine).EngineSimulationStarted += new EventHandler(WaterNumericalEngine_EngineSimulationStarted);
                ((IWaterNumericalEngine)WaterNumericalEngine).EngineSimulationFinished += new EventHandler(WaterNumericalEngine_EngineSimulationFinished);

                ((IWaterNumericalEngine)WaterNumericalEngine).EngineResultsPersistStarted += new EventHandler(WaterNumericalEngine_EngineResultsPersistStarted);
                ((IWaterNumericalEngine)WaterNumericalEngine).EngineResultsPersistFinished += new EventHandler(WaterNumericalEngine_EngineResultsPersistFinished);

                ((IWaterNumericalEngine)WaterNumericalEngine).EngineLoadStepStarted += new EngineLoadStepStartedEventHandler(WaterNumericalEngine_EngineLoadStepStarted);
                ((IWaterNumericalEngine)WaterNumericalEngine).EngineLoadProgress += new EngineLoadProgressEventHandler(WaterNumericalEngine_EngineLoadProgress);
            }
        }

        /// <summary>
        /// Calculation start is forwarded as ProcessStarted without changing the value or the
        /// description.
        /// </summary>
        private void WaterNumericalEngine_CalculationStarted(object sender, EventArgs e)
        {
            OnProcessStarted();
        }

        private void WaterNumericalEngine_CalculationFinished(object sender, EventArgs e)
        {
            OnProcessFinished();
            // Unsubscribing right after ProcessFinished detaches the adapter, so a later run on
            // the same engine needs a new instance.
            DisposeEvents();
        }

        /// <summary>
        /// Takes no action; step text comes from the step-progress handler instead.
        /// </summary>
        private void WaterNumericalEngine_CalculationStepStarted(object sender, EventArgs e)
        {

        }
        /// <summary>
        /// Called per engine step: updates the percent first, then picks the description and raises
        /// ProcessUpdated. A pending cancel sets e.Cancel to true, which is how the request reaches
        /// the engine during simulation; the percent is still updated in that case.
        /// </summary>
        private void WaterNumericalEngine_CalculationStepProgress(object sender, CalculationStepProgressEventArgs e)
        {
            ProgressValue = GetProgressValueFromSimulationValue(e.Progress);

            if (IsCanceled)
            {
                ProgressDescription = TextManager.Current["idaho.info.CancelingEngineSimulation"];
                e.Cancel = true;
            }
            else if (IsCurveCalculation)
            {
               // Curve, fire flow and flushing runs show the step label followed by the raw step
               // number, such as label: 10, using invariant culture digits.
               ProgressDescription = e.Label + ": " + e.Progress.ToString(CultureInfo.InvariantCulture);
            }
            else
            {
                switch (CalculationType)
                {
                    case CalculationType.FireFlow:
                        ProgressDescription = e.Label + ": " + e.Progress.ToString(CultureInfo.InvariantCulture);
                        break;
                    case CalculationType.Flushing:
                        ProgressDescription = e.Label + ": " + e.Progress.ToString(CultureInfo.InvariantCulture);
                        break;
                    default:
                        // Time-based runs show the step value offset by the simulation start time,
                        // formatted as hours, minutes and seconds; for example start 3600 plus
                        // step 1800 gives 5400 seconds to format.
                        ProgressDescription = TextManager.Current["idaho.format.SimulationProgressFormat", e.Label, StringLibrary.ConvertSecondsToHourMinuteSecondString((e.Progress + SimulationStartTime))];
                        break;
                }
            }

            OnProcessUpdated();
        }

        
        private void WaterNumericalEngine_CalculationStepFinished(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Curve flag and time-step count are read at scenario start from engines that implement
        /// IWaterCurveGenerator, because the percent calculation checks the curve case before the
        /// calculation type.
        /// </summary>
        private void WaterNumericalEngine_ScenarioCalculationStarted(object sender, EventArgs e)
        {
            if (WaterNumericalEngine is IWaterCurveGenerator)
            {
                IsCurveCalculation = ((IWaterCurveGenerator)WaterNumericalEngine).IsCurveCalculation;
                NumberOfCurveTimeSteps = ((IWaterCurveGenerator)WaterNumericalEngine).NumberOfCurveTimeSteps;
            }
            else if (IsCurveCalculation)
            {
                NumberOfCurveTimeSteps = 1;
            }
        }

        private void WaterNumericalEngine_ScenarioCalculationFinished(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Each engine phase (load, simulation, results persist) resets the value to 0 at its start
        /// and sets it to 100 at its end, so the bar restarts per phase rather than spanning the
        /// whole run.
        /// </summary>
        private void WaterNumericalEngine_EngineLoadStarted(object sender, EventArgs e)
        {
            ProgressValue = 0;
            ProgressDescription = TextManager.Current["idaho.info.EngineLoadStarted"];

            OnProcessUpdated();
        }

        private void WaterNumericalEngine_EngineLoadFinished(object sender, EventArgs e)
        {
            ProgressValue = 100;
            ProgressDescription = TextManager.Current["idaho.info.EngineLoadFinished"];

            OnProcessUpdated();

            // Run parameters are captured only here, after loading, so step scaling uses the
            // values from the most recent load; before the first load they all keep their defaults
            // of zero.
            if (WaterNumericalEngine is IWaterNumericalEngine)
            {
                SimulationDuration = ((IWaterNumericalEngine)WaterNumericalEngine).SimulationDuration;
                SimulationStartTime = ((IWaterNumericalEngine)WaterNumericalEngine).SimulationStartTime;
                NumberOfFireFlowNodes = ((IWaterNumericalEngine)WaterNumericalEngine).NumberOfFireFlowNodes;
                NumberOfFlushingEvents = ((IWaterNumericalEngine)WaterNumericalEngine).NumberOfFlushingEvents;
                // Converted to the local CalculationType enum that the switch statements in this
                // class use.
                CalculationType = (CalculationType)((IWaterNumericalEngine)WaterNumericalEngine).CalculationType;
            }
        }

        private void WaterNumericalEngine_EngineSimulationStarted(object sender, EventArgs e)
        {
            ProgressValue = 0;

            // Curve settings are read again here, just before simulation steps begin, in the same
            // way as at scenario start.
            if (WaterNumericalEngine is IWaterCurveGenerator)
            {
                IsCurveCalculation = ((IWaterCurveGenerator)WaterNumericalEngine).IsCurveCalculation;
                NumberOfCurveTimeSteps = ((IWaterCurveGenerator)WaterNumericalEngine).NumberOfCurveTimeSteps;
            }
            else if (IsCurveCalculation)
            {
                NumberOfCurveTimeSteps = 1;
            }

            ProgressDescription = TextManager.Current["idaho.info.EngineSimulationStarted"];

            OnProcessUpdated();
        }

        private void WaterNumericalEngine_EngineSimulationFinished(object sender, EventArgs e)
        {
            ProgressValue = 100;
            ProgressDescription = TextManager.Current["idaho.info.EngineSimulationFinished"];

            OnProcessUpdated();
        }

        private void WaterNumericalEngine_EngineResultsPersistStarted(object sender, EventArgs e)
        {
            ProgressValue = 0;
            ProgressDescription = TextManager.Current["idaho.info.EngineResultsPersistStarted"];

            OnProcessUpdated();
        }

        private void WaterNumericalEngine_EngineResultsPersistFinished(object sender, EventArgs e)
        {
            ProgressValue = 100;
            ProgressDescription = TextManager.Current["idaho.info.EngineResultsPersistFinished"];

            OnProcessUpdated();
        }


        /// <summary>
        /// Cancellation during loading reaches the engine only here, at each load step;
        /// load-progress events carry no cancel.
        /// </summary>
        private void WaterNumericalEngine_EngineLoadStepStarted(object sender, EngineLoadStepStartedEventArgs e)
        {
            if (IsCanceled)
            {
                ProgressDescription = TextManager.Current["idaho.info.CancelingEngineLoading"];
                e.Cancel = true;
            }
            else
            {
                ProgressDescription = e.Description;
            }

            OnProcessUpdated();
        } 

        private void WaterNumericalEngine_EngineLoadProgress(object sender, EngineLoadProgressEventArgs e)
        {
            // The engine's load progress is used as is, without scaling.
            ProgressValue = e.Progress;

            OnProcessUpdated();
        } 

        /// <summary>
        /// Unsuscribes from all the events.
        /// </summary>
        private void DisposeEvents()
        {
            // Each removal builds a new delegate for the same instance method; delegates with the
            // same target and method compare equal, so this detaches the handler added in
            // InitializeEvents.
            WaterNumericalEngine.CalculationStarted -= new EventHandler(WaterNumericalEngine_CalculationStarted);
            WaterNumericalEngine.CalculationFinished -= new EventHandler(WaterNumericalEngine_CalculationFinished);

            WaterNumericalEngine.CalculationStepStarted -= new EventHandler(WaterNumericalEngine_CalculationStepStarted);
            WaterNumericalEngine.CalculationStepProgress -= new CalculationStepProgressEventHandler(WaterNumericalEngine_CalculationStepProgress);
            WaterNumericalEngine.CalculationStepFinished -= new EventHandler(WaterNumericalEngine_CalculationStepFinished);

            WaterNumericalEngine.ScenarioCalculationStarted -= new EventHandler(WaterNumericalEngine_ScenarioCalculationStarted);
            WaterNumericalEngine.ScenarioCalculationFinished -= new EventHandler(WaterNumericalEngine_ScenarioCalculationFinished);

            // Mirrors the subscription condition so only events that were attached are removed.
            if (WaterNumericalEngine is IWaterNumericalEngine)
            {
                ((IWaterNumericalEngine)WaterNumericalEngine).EngineLoadStarted -= new EventHandler(WaterNumericalEngine_EngineLoadStarted);
                ((IWaterNumericalEngine)WaterNumericalEngine).EngineLoadFinished -= new EventHandler(WaterNumericalEngine_EngineLoadFinished);

                ((IWaterNumericalEngine)WaterNumericalEngine).EngineSimulationStarted -= new EventHandler(WaterNumericalEngine_EngineSimulationStarted);
                ((IWaterNumericalEngine)WaterNumericalEngine).EngineSimulationFinished -= new EventHandler(WaterNumericalEngine_EngineSimulationFinished);

                ((IWaterNumericalEngine)WaterNumericalEngine).EngineResultsPersistStarted -= new EventHandler(WaterNumericalEngine_EngineResultsPersistStarted);
                ((IWaterNumericalEngine)WaterNumericalEngine).EngineResultsPersistFinished -= new EventHandler(WaterNumericalEngine_EngineResultsPersistFinished);

                ((IWaterNumericalEngine)WaterNumericalEngine).EngineLoadStepStarted -= new EngineLoadStepStartedEventHandler(WaterNumericalEngine_EngineLoadStepStarted);
                ((IWaterNumericalEngine)WaterNumericalEngine).EngineLoadProgress -= new EngineLoadProgressEventHandler(WaterNumericalEngine_EngineLoadProgress);
            }
        }

        private void OnProcessStarted()
        {
            if (this.ProcessStarted != null)
            {
                this.ProcessStarted(this, EventArgs.Empty);
            }
        }

        private void OnProcessFinished()
        {
            if (this.ProcessFinished != null)
            {
                this.ProcessFinished(this, EventArgs.Empty);
            }
        }

        private void OnProcessFailed()
        {
            if (this.ProcessFailed != null)
            {
                this.ProcessFailed(this, null);
            }
        }

        private void OnProcessUpdated()
        {
            if (this.ProcessUpdated != null)
            {
                this.ProcessUpdated(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Single access point to the engine passed to the constructor; it cannot change because
        /// the field is readonly.
        /// </summary>
        private INumericalEngine WaterNumericalEngine
        {
            get
            {
                return m_waterNumericalEngine;
            }
        }

        /// <summary>
        /// These run parameters are filled by the engine-load and start handlers and read by the
        /// percent scaling and the description text.
        /// </summary>
        private int m_simulationDuration;
        
        private int SimulationDuration
        {
            get
            {
                return m_simulationDuration;
            }
            set
            {
                m_simulationDuration = value;
            }
        }

        /// <summary>
        /// Seconds added to each step value before it is formatted as time of day in the
        /// description.
        /// </summary>
        private int m_simulationStartTime;
        
        private int SimulationStartTime
        {
            get
            {
                return m_simulationStartTime;
            }
            set
            {
                m_simulationStartTime = value;
            }
        }

        private int m_numberOfFireFlowNodes;
        
        private int NumberOfFireFlowNodes
        {
            get
            {
                return m_numberOfFireFlowNodes;
            }
            set
            {
                m_numberOfFireFlowNodes = value;
            }
        }

        private int m_numberOfFlushingEvents;
        
        private int NumberOfFlushingEvents
        {
            get
            {
                return m_numberOfFlushingEvents;
            }
            set
            {
                m_numberOfFlushingEvents = value;
            }
        }

        /// <summary>
        /// Holds the default enum value until an engine load finishes, so earlier steps take the
        /// time-based branch.
        /// </summary>
        private CalculationType m_calculationType;
        
        private CalculationType CalculationType
        {
            get
            {
                return m_calculationType;
            }
            set
            {
                m_calculationType = value;
            }
        }

        private int m_numberOfCurveTimeSteps;
        
        private int NumberOfCurveTimeSteps
        {
            get
            {
                return m_numberOfCurveTimeSteps;
            }
            set
            {
                m_numberOfCurveTimeSteps = value;
            }
        }

        /// <summary>
        /// Starts false and is set only from an engine that implements IWaterCurveGenerator.
        /// </summary>
        private bool m_isCurveCalculation;
        
        private bool IsCurveCalculation
        {
            get
            {
                return m_isCurveCalculation;
            }
            set
            {
                m_isCurveCalculation = value;
            }
        }

        /// <summary>
        /// Set by CancelProcess and never reset, so once cancelled every later step or load-step
        /// event asks the engine to cancel.
        /// </summary>
        private bool m_isCanceled;

        private bool IsCanceled
        {
            get
            {
                return m_isCanceled;
            }
            set
            {
                m_isCanceled = value;
            }
        }
    }
}
