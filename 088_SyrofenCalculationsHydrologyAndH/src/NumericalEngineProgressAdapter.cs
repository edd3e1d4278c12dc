/*
 * Bridges a numerical engine's calculation events to the IProcessInProgress contract that a
 * progress display listens to. The constructor subscribes to fifteen engine events. Each handler
 * turns an engine phase or progress report into changes of ProgressValue and ProgressDescription,
 * whose setters raise ProcessUpdated when the incoming value differs from the stored one.
 * CalculationStarted and CalculationFinished map to ProcessStarted and ProcessFinished, and
 * finishing also unsubscribes every handler, so an instance follows one run. Cancellation flows
 * the other way: CancelProcess sets a flag here and on the engine, and later step-progress and
 * load-step callbacks answer it by setting Cancel on their event arguments.
 */
using System;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.User;

namespace Syrofen.Calculations.HydrologyAndHydraulics.Domain
{

    public class NumericalEngineProgressAdapter : IProcessInProgress
    {
        #region Constructors

        public NumericalEngineProgressAdapter(IHHNumericalEngine hhNumericalEngine)
        {
            // The engine must be stored before InitializeEvents runs, since subscribing goes
            // through this property; a null engine makes that call throw a NullReferenceException.
            HHNumericalEngine = hhNumericalEngine;

            InitializeEvents();
        }

        #endregion

        #region Public Methods

        public void CancelProcess(object sender, EventArgs e)
        {
            // The local flag is what the progress handlers read to set Cancel on the engine's
            // event arguments, while the engine's own flag is set directly through a cast to the
            // concrete HHNumericalEngine type.
            IsCanceled = true;
            ((HHNumericalEngine) HHNumericalEngine).IsCanceled = true;
        }

        #endregion

        #region Overrides

        public string Name
        {
            get { return TextManager.Current["ppknect.info.CalculationProgress"]; }
        }

        public string Label
        {
            get { return TextManager.Current["ppknect.info.CalculationProgress"]; }
        }

        public bool AllowCancel
        {
            // Always true, so a host may offer cancellation and route it to CancelProcess.
            get { return true; }
        }

        #endregion

        #region Public Properties

        public string ProgressDescription
        {
            // The backing field starts as null, so this returns null until the first assignment or
            // engine event sets a description.
            get { return m_progressDescription; }
            set
            {
                // The comparison uses the raw incoming value, so assigning null while the
                // description is already empty still passes this check, stores empty text again
                // and raises an update.
                if (m_progressDescription != value)
                {
                    m_progressDescription = value;
                    if (value == null)
                    {
                        m_progressDescription = String.Empty;
                    }
                    OnProcessUpdated();
                }
            }
        }

        /// <summary>
        /// Range is capped at 100 but not floored, so a negative value assigned directly is stored
        /// as is.
        /// </summary>
        public int ProgressValue
        {
            get { return m_progressValue; }
            set
            {
                // The check runs against the unclamped value: with 100 stored, assigning 150 still
                // passes, stores 100 again and raises another update.
                if (m_progressValue != value)
                {
                    m_progressValue = value;

                    if (value > 100)
                    {
                        m_progressValue = 100;
                    }

                    OnProcessUpdated();
                }
            }
        }

        #endregion

        #region Implementations of IProcessInProgress

        #region Public Event

        public event ExceptionEventHandler ProcessFailed;
        public event EventHandler ProcessFinished;
        public event EventHandler ProcessStarted;
        public event EventHandler ProcessUpdated;

        #endregion

        #endregion

        #region Private Methods

        /// <summary>
        /// Maps a step progress report to a percentage, keeping the current value for negative
        /// reports: with 40 shown, a report of -1 leaves 40 and a report of 55 gives 55.
        /// </summary>
        private int GetProgressValueFromSimulationValue(int simulationValue)
        {
            if (simulationValue < 0)
            {
                return ProgressValue;
            }

            return simulationValue;
        }

        #endregion

        #region Event Handlers
        /// <summary>
        /// Validates events raised from engine and turns them into events for form
        /// </summary>

        #region Domain Events

        private void InitializeEvents()
        {
            // Subscribing in the constructor means the engine must not start raising events before
            // the adapter exists if the start is to be seen.
            HHNumericalEngine.CalculationStarted += HHNumericalEngine_CalculationStarted;
            HHNumericalEngine.CalculationFinished += HHNumericalEngine_CalculationFinished;
            HHNumericalEngine.CalculationStepStarted += HHNumericalEngine_CalculationStepStarted;
            HHNumericalEngine.CalculationStepProgress += HHNumericalEngine_CalculationStepProgress;
            HHNumericalEngine.CalculationStepFinished += HHNumericalEngine_CalculationStepFinished;
            HHNumericalEngine.ScenarioCalculationStarted += HHNumericalEngine_ScenarioCalculationStarted;
            HHNumericalEngine.ScenarioCalculationFinished += HHNumericalEngine_ScenarioCalculationFinished;
            HHNumericalEngine.EngineLoadStarted += HHNumericalEngine_EngineLoadStarted;
            HHNumericalEngine.EngineLoadFinished += HHNumericalEngine_EngineLoadFinished;
            HHNumericalEngine.EngineSimulationStarted += HHNumericalEngine_EngineSimulationStarted;
            HHNumericalEngine.EngineSimulationFinished += HHNumericalEngine_EngineSimulationFinished;
            HHNumericalEngine.EngineResultsPersistStarted += HHNumericalEngine_EngineResultsPersistStarted;
            HHNumericalEngine.EngineResultsPersistFinished += HHNumericalEngine_EngineResultsPersistFinished;
            HHNumericalEngine.EngineLoadStepStarted += HHNumericalEngine_EngineLoadStepStarted;
            HHNumericalEngine.EngineLoadProgress += HHNumericalEngine_EngineLoadProgress;
        }

        /// <summary>
        /// Mirrors InitializeEvents handler for handler, so every subscription made there is
        /// removed here.
        /// </summary>
        private void DisposeEvents()
        {
            HHNumericalEngine.CalculationStarted -= HHNumericalEngine_CalculationStarted;
            HHNumericalEngine.CalculationFinished -= HHNumericalEngine_CalculationFinished;
            HHNumericalEngine.CalculationStepStarted -= HHNumericalEngine_CalculationStepStarted;
            HHNumericalEngine.CalculationStepProgress -= HHNumericalEngine_CalculationStepProgress;
            HHNumericalEngine.CalculationStepFinished -= HHNumericalEngine_CalculationStepFinished;
            HHNumericalEngine.ScenarioCalculationStarted -= HHNumericalEngine_ScenarioCalculationStarted;
            HHNumericalEngine.ScenarioCalculationFinished -= HHNumericalEngine_ScenarioCalculationFinished;
            HHNumericalEngine.EngineLoadStarted -= HHNumericalEngine_EngineLoadStarted;
            HHNumericalEngine.EngineLoadFinished -= HHNumericalEngine_EngineLoadFinished;
            HHNumericalEngine.EngineSimulationStarted -= HHNumericalEngine_EngineSimulationStarted;
            HHNumericalEngine.EngineSimulationFinished -= HHNumericalEngine_EngineSimulationFinished;
            HHNumericalEngine.EngineResultsPersistStarted -= HHNumericalEngine_EngineResultsPersistStarted;
            HHNumericalEngine.EngineResultsPersistFinished -= HHNumericalEngine_EngineResultsPersistFinished;
            HHNumericalEngine.EngineLoadStepStarted -= HHNumericalEngine_EngineLoadStepStarted;
            HHNumericalEngine.EngineLoadProgress -= HHNumericalEngine_EngineLoadProgress;
        }

        #endregion

        #region Private Event Raisers

        /// <summary>
        /// Each raiser checks for subscribers first, because invoking an event with no handlers
        /// would throw.
        /// </summary>
        private void OnProcessStarted()
        {
            if (ProcessStarted != null)
                ProcessStarted(this, EventArgs.Empty);
        }

        private void OnProcessFinished()
        {
            if (ProcessFinished != null)
                ProcessFinished(this, EventArgs.Empty);
        }

        private void OnProcessFailed()
        {
            if (ProcessFailed != null)
                ProcessFailed(this, null);
        }

        private void OnProcessUpdated()
        {
                if (ProcessUpdated != null)
                    ProcessUpdated(this, EventArgs.Empty);
        }

        #endregion

        
        #region handlers        
        private void HHNumericalEngine_CalculationStarted(object sender, EventArgs e)
        {
            OnProcessStarted();
        }

        /// <summary>
        /// Finished is raised before unsubscribing, so listeners get it even though the adapter
        /// then stops hearing from the engine.
        /// </summary>
        private void HHNumericalEngine_CalculationFinished(object sender, EventArgs e)
        {
            OnProcessFinished();
            DisposeEvents();
        }

        private void HHNumericalEngine_CalculationStepStarted(object sender, EventArgs e)
        {
        }

        private void HHNumericalEngine_CalculationStepProgress(object sender, CalculationStepProgressEventArgs e)
        {
            // Progress is updated before the cancel check, so the last reported value is still
            // shown while a cancel is being signalled.
            ProgressValue = GetProgressValueFromSimulationValue(e.Progress);
            if (IsCanceled)
            {
                // Setting Cancel on the arguments is how the request reaches the engine from
                // within its own callback; the label is shown in both branches.
                e.Cancel = true;
                ProgressDescription = e.Label;
            }
            else
            {
                ProgressDescription = e.Label;
            }
        }

        private void HHNumericalEngine_CalculationStepFinished(object sender, EventArgs e)
        {
            OnProcessUpdated();
        }

        private void HHNumericalEngine_ScenarioCalculationStarted(object sender, EventArgs e)
        {
            OnProcessUpdated();
        }

        private void HHNumericalEngine_ScenarioCalculationFinished(object sender, EventArgs e)
        {
            OnProcessUpdated();
        }

        /// <summary>
        /// Unlike the other phase handlers, this one raises an update explicitly as well, so
        /// listeners hear about the load even when the value is already 0 and the text unchanged.
        /// </summary>
        private void HHNumericalEngine_EngineLoadStarted(object sender, EventArgs e)
        {
            ProgressValue = 0;
            ProgressDescription = TextManager.Current["ppknect.info.EngineLoadStarted"];
            OnProcessUpdated();
        }

        /// <summary>
        /// The remaining phase handlers rely only on the setters, so they raise no update when both
        /// value and text already match.
        /// </summary>
        private void HHNumericalEngine_EngineLoadFinished(object sender, EventArgs e)
        {
            ProgressValue = 100;
            ProgressDescription = TextManager.Current["idaho.info.EngineLoadFinished"];
        }

        private void HHNumericalEngine_EngineSimulationStarted(object sender, EventArgs e)
        {
            ProgressValue = 0;
            ProgressDescription = TextManager.Current["idaho.info.EngineSimulationStarted"];
        }

        private void HHNumericalEngine_EngineSimulationFinished(object sender, EventArgs e)
        {
            ProgressValue = 100;
            ProgressDescription = TextManager.Current["ppknect.info.EngineSimulationFinished"];
        }

        private void HHNumericalEngine_EngineResultsPersistStarted(object sender, EventArgs e)
        {
            ProgressValue = 0;
            ProgressDescription = TextManager.Current["ppknect.info.EngineResultsPersistStarted"];
        }

        private void HHNumericalEngine_EngineResultsPersistFinished(object sender, EventArgs e)
        {
            ProgressValue = 100;
            ProgressDescription = TextManager.Current["ppknect.info.EngineResultsPersistFinished"];
        }

        /// <summary>
        /// While canceled, the engine's step text is replaced by a canceling message and Cancel is
        /// set so the engine can stop loading.
        /// </summary>
        private void HHNumericalEngine_EngineLoadStepStarted(object sender, EngineLoadStepStartedEventArgs e)
        {
            if (IsCanceled)
            {
                ProgressDescription = TextManager.Current["ppknect.info.CancelingEngineLoading"];
                e.Cancel = true;
            }
            else
            {
                ProgressDescription = e.Description;
            }
        }

        /// <summary>
        /// The load progress is assigned unfiltered, so unlike step progress a negative value is
        /// stored as is, while values above 100 are still capped by the setter.
        /// </summary>
        private void HHNumericalEngine_EngineLoadProgress(object sender, EngineLoadProgressEventArgs e)
        {
            ProgressValue = e.Progress;
        }
        #endregion
        #endregion

        #region Properties

        #region Private
        private IHHNumericalEngine HHNumericalEngine { get; set; }       
        /// <summary>
        /// Set only by CancelProcess and never reset here, so once canceled every later
        /// step-progress or load-step callback asks the engine to cancel.
        /// </summary>
        private bool IsCanceled { get; set; }
            #endregion
            #region Fields

            private int m_progressValue;
            private string m_progressDescription;
            #endregion

        #endregion

    }
}
