/*
 * Turns the lifecycle events of a pressure numerical engine into the progress value, description
 * and start, update and finish notifications of a generic in-progress process. The constructor
 * subscribes one handler to each engine event. Those handlers overwrite the shared progress value
 * and description, then raise ProcessUpdated so listeners can read the new state. A cancel request
 * only sets a flag, which the engine sees the next time one of its step or progress events is
 * handled. When the engine reports that the calculation has finished, the adapter raises
 * ProcessFinished, detaches from the engine and drops its reference to it.
 */
using System.Globalization;
using Syrofen.Calculations.StormSewer;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.User;

namespace Syrofen.StormSewer.Application.Support
{
public class GVFPressureNumericalEngineProgressAdapter : IProcessInProgress, INamable, ILabeled
{
    /// <summary>
    /// Resets the bar to full and shows either the load-finished text or, in validation mode, the
    /// validating text. It also reads the calculation type from the engine, which later selects how
    /// step-progress descriptions are built.
    /// </summary>
    private void NumericalEngine_EngineLoadFinished(object sender, System.EventArgs e)
    {
        ProgressValue = 100;
        if (!IsValidating)
        {
            ProgressDescription = TextManager.Current["zendadex.info.EngineLoadFinished"];
        }
        else
        {
            ProgressDescription = TextManager.Current["zendadex.info.Validating"];
        }
        OnProcessUpdated();

        //Set Calculation type here.
        CalculationType = NumericalEngine.GetCalculationType();
    }
    /// <summary>
    /// Listeners receive ProcessFinished while the engine is still attached. The adapter then
    /// unsubscribes every handler and clears its engine reference, so it reports only one run.
    /// </summary>
    private void NumericalEngine_CalculationFinished(object sender, System.EventArgs e)
    {
        OnProcessFinished();

        // DisposeEvents dereferences NumericalEngine, so it must run before the field is set to
        // null.
        DisposeEvents();
        m_NumericalEngine = null;
    }
    /// <summary>
    /// Subscribes at once, so any engine event raised after construction is reported. The engine
    /// argument must be non-null, because InitializeEvents dereferences it.
    /// </summary>
    public GVFPressureNumericalEngineProgressAdapter(IGVFPressureNumericalEngine zendadexNumericalEngine, bool isValidating, NumericPresentationManager npm)
        : base()
    {
        m_NumericalEngine = zendadexNumericalEngine;
        m_boolIsValidating = isValidating;
        m_npm = npm;
        InitializeEvents();
    }
    private void NumericalEngine_CalculationStarted(object sender, System.EventArgs e)
    {
        OnProcessStarted();
    }
    private void NumericalEngine_CalculationStepStarted(object sender, System.EventArgs e)
    {
    }
    /// <summary>
    /// Sets the progress value, then builds the description in priority order: the cancel notice,
    /// then the curve format, then a format chosen by CalculationType.
    /// </summary>
    private void NumericalEngine_CalculationStepProgress(object sender, CalculationStepProgressEventArgs e)
    {
        // GetProgressValueFromSimulationValue returns 100 for any input, so every step-progress
        // event shows a full bar whatever e.Progress holds.
        ProgressValue = GetProgressValueFromSimulationValue(e.Progress);

        //If the user has chosen to cancel the run, indicate so and cancel the simulation
        if (IsCanceled)
        {
            ProgressDescription = TextManager.Current["zendadex.info.CancelingEngineSimulation"];

            // Setting Cancel on the event args is how the engine learns to stop; the adapter has
            // no other handle on the engine's run.
            e.Cancel = true;
        }
        else if (IsCurveCalculation)
        {
            // Progress is formatted with the invariant culture, so a label "Step" and progress 42
            // give "Step: 42" in every locale.
            ProgressDescription = e.Label + ": " + e.Progress.ToString(CultureInfo.InvariantCulture);
        }
        else
        {
            switch (CalculationType)
            {
                //The calc type is vanilla calculation
                case Syrofen.Domain.StormSewer.GVFPressureCalculationType.Calculation:
                //The calc type is vanilla pre-simulation validation
                case Syrofen.Domain.StormSewer.GVFPressureCalculationType.Validation_Simulation:
                    ProgressDescription = e.Label + ": " + e.Progress.ToString(CultureInfo.InvariantCulture);
                    break;

                // Pure validation steps show only the label, without a progress number.
                case Syrofen.Domain.StormSewer.GVFPressureCalculationType.Validation:
                    ProgressDescription = e.Label;
                    break;

                default:
                    // Any other calculation type clears the description instead of leaving the
                    // previous step's text in place.
                    ProgressDescription = string.Empty;
                    break;
            }
        }

        OnProcessUpdated();
    }
    private void NumericalEngine_CalculationStepFinished(object sender, System.EventArgs e)
    {
    }
    private void NumericalEngine_ScenarioCalculationStarted(object sender, System.EventArgs e)
    {
    }
    private void NumericalEngine_ScenarioCalculationFinished(object sender, System.EventArgs e)
    {
    }
    /// <summary>
    /// This handler and the simulation and persist handlers below follow one pattern: 0 at a stage
    /// start and 100 at its end. The stage's own text is shown, unless the adapter is validating,
    /// in which case every stage shows the same validating text.
    /// </summary>
    private void NumericalEngine_EngineLoadStarted(object sender, System.EventArgs e)
    {
        ProgressValue = 00;
        if (!IsValidating)
        {
            ProgressDescription = TextManager.Current["zendadex.info.EngineLoadStarted"];
        }
        else
        {
            ProgressDescription = TextManager.Current["zendadex.info.Validating"];
        }
        OnProcessUpdated();
    }
    private void NumericalEngine_EngineSimulationStarted(object sender, System.EventArgs e)
    {
        ProgressValue = 00;
        if (!IsValidating)
        {
            ProgressDescription = TextManager.Current["zendadex.info.EngineSimulationStarted"];
        }
        else
        {
            ProgressDescription = TextManager.Current["zendadex.info.Validating"];
        }
        OnProcessUpdated();
    }
    private void NumericalEngine_EngineSimulationFinished(object sender, System.EventArgs e)
    {
        ProgressValue = 100;
        if (!IsValidating)
        {
            ProgressDescription = TextManager.Current["zendadex.info.EngineSimulationFinished"];
        }
        else
        {
            ProgressDescription = TextManager.Current["zendadex.info.Validating"];
        }
        OnProcessUpdated();
    }
    private void NumericalEngine_EngineResultsPersistStarted(object sender, System.EventArgs e)
    {
        ProgressValue = 00;
        if (!IsValidating)
        {
            ProgressDescription = TextManager.Current["zendadex.info.EngineResultsPersistStarted"];
        }
        else
        {
            ProgressDescription = TextManager.Current["zendadex.info.Validating"];
        }
        OnProcessUpdated();
    }
    private void NumericalEngine_EngineResultsPersistFinished(object sender, System.EventArgs e)
    {
        ProgressValue = 100;
        if (!IsValidating)
        {
            ProgressDescription = TextManager.Current["zendadex.info.EngineResultsPersistFinished"];
        }
        else
        {
            ProgressDescription = TextManager.Current["zendadex.info.Validating"];
        }
        OnProcessUpdated();
    }
    /// <summary>
    /// While loading, each step's own description replaces the previous text. Once cancel has been
    /// requested, the step is refused through e.Cancel and a canceling notice (or the validating
    /// text) is shown instead.
    /// </summary>
    private void NumericalEngine_EngineLoadStepStarted(object sender, EngineLoadStepStartedEventArgs e)
    {
        if (IsCanceled)
        {
            if (!IsValidating)
            {
                ProgressDescription = TextManager.Current["zendadex.info.CancelingEngineLoading"];
            }
            else
            {
                ProgressDescription = TextManager.Current["zendadex.info.Validating"];
            }
            e.Cancel = true;
        }
        else
        {
            ProgressDescription = e.Description;
        }
        OnProcessUpdated();
    }
    /// <summary>
    /// Takes the load progress straight from the engine. A pending cancel is passed back by setting
    /// e.IsCanceled, which this handler never clears.
    /// </summary>
    private void NumericalEngine_EngineLoadProgress(object sender, EngineLoadProgressEventArgs e)
    {
        ProgressValue = e.Progress;
        if (IsCanceled)
        {
            e.IsCanceled = true;
        }

        OnProcessUpdated();
    }
    /// <summary>
    /// Shows the engine's percentage and the current simulation time, formatted by GetDisplayTime
    /// and passed as an argument to the "EngineStatus" text lookup.
    /// </summary>
    private void NumericalEngine_EngineSimulationStep(object sender, EngineLoadProgressEventArgs e)
    {
        ProgressValue = e.Progress;
        ProgressDescription = TextManager.Current["EngineStatus", GetDisplayTime(e.EPSTime)];

        OnProcessUpdated();

        //Cancel such that engine knows when to stop
        e.IsCanceled = IsCanceled;
    }


    /// <summary>
    /// Looks up a formatter whose key is the lower-cased name of the Time member of
    /// StandardNumericFormatters, and formats the value as a quantity in hours. An EPSTime of 1.5
    /// is therefore formatted as 1.5 hours, in whatever display unit and precision that formatter
    /// applies.
    /// </summary>
    private string GetDisplayTime(double time)
    {
        return NumericPresentationManager[StandardNumericFormatters.Time.ToString().ToLowerInvariant()].StringFromDoubleUnit(time, Unit.Hours);
    }
    /// <summary>
    /// Must detach exactly the handlers that InitializeEvents attached. Any handler left attached
    /// would keep the adapter reachable from the engine and keep it receiving events.
    /// </summary>
    private void DisposeEvents()
    {
        NumericalEngine.CalculationStarted -= NumericalEngine_CalculationStarted;
        NumericalEngine.CalculationFinished -= NumericalEngine_CalculationFinished;
        NumericalEngine.CalculationStepStarted -= NumericalEngine_CalculationStepStarted;
        NumericalEngine.CalculationStepProgress -= NumericalEngine_CalculationStepProgress;
        NumericalEngine.CalculationStepFinished -= NumericalEngine_CalculationStepFinished;
        NumericalEngine.ScenarioCalculationStarted -= NumericalEngine_ScenarioCalculationStarted;
        NumericalEngine.ScenarioCalculationFinished -= NumericalEngine_ScenarioCalculationFinished;

        NumericalEngine.EngineLoadStarted -= NumericalEngine_EngineLoadStarted;
        NumericalEngine.EngineLoadFinished -= NumericalEngine_EngineLoadFinished;
        NumericalEngine.EngineSimulationStarted -= NumericalEngine_EngineSimulationStarted;
        NumericalEngine.EngineSimulationFinished -= NumericalEngine_EngineSimulationFinished;
        NumericalEngine.EngineResultsPersistStarted -= NumericalEngine_EngineResultsPersistStarted;
        NumericalEngine.EngineResultsPersistFinished -= NumericalEngine_EngineResultsPersistFinished;
        NumericalEngine.EngineLoadStepStarted -= NumericalEngine_EngineLoadStepStarted;
        NumericalEngine.EngineLoadProgress -= NumericalEngine_EngineLoadProgress;
        NumericalEngine.EngineSimulationStep -= NumericalEngine_EngineSimulationStep;
    }
    /// <summary>
    /// Each handler added here needs a matching removal in DisposeEvents.
    /// </summary>
    private void InitializeEvents()
    {
        NumericalEngine.CalculationStarted += NumericalEngine_CalculationStarted;
        NumericalEngine.CalculationFinished += NumericalEngine_CalculationFinished;
        NumericalEngine.CalculationStepStarted += NumericalEngine_CalculationStepStarted;
        NumericalEngine.CalculationStepProgress += NumericalEngine_CalculationStepProgress;
        NumericalEngine.CalculationStepFinished += NumericalEngine_CalculationStepFinished;
        NumericalEngine.ScenarioCalculationStarted += NumericalEngine_ScenarioCalculationStarted;
        NumericalEngine.ScenarioCalculationFinished += NumericalEngine_ScenarioCalculationFinished;

        NumericalEngine.EngineLoadStarted += NumericalEngine_EngineLoadStarted;
        NumericalEngine.EngineLoadFinished += NumericalEngine_EngineLoadFinished;
        NumericalEngine.EngineSimulationStarted += NumericalEngine_EngineSimulationStarted;
        NumericalEngine.EngineSimulationFinished += NumericalEngine_EngineSimulationFinished;
        NumericalEngine.EngineResultsPersistStarted += NumericalEngine_EngineResultsPersistStarted;
        NumericalEngine.EngineResultsPersistFinished += NumericalEngine_EngineResultsPersistFinished;
        NumericalEngine.EngineLoadStepStarted += NumericalEngine_EngineLoadStepStarted;
        NumericalEngine.EngineLoadProgress += NumericalEngine_EngineLoadProgress;
        NumericalEngine.EngineSimulationStep += NumericalEngine_EngineSimulationStep;
    }

    /// <summary>
    /// Listeners subscribe to these events and read ProgressValue and ProgressDescription when
    /// ProcessUpdated fires.
    /// </summary>
    public event Syrofen.Support.User.ExceptionEventHandler ProcessFailed;
    public event System.EventHandler ProcessUpdated;
    public event System.EventHandler ProcessFinished;
    public event System.EventHandler ProcessStarted;

    private string m_progressDescription = string.Empty;

    /// <summary>
    /// Cancellation is always offered. Whether it takes effect depends on the engine raising
    /// another step or progress event after CancelProcess.
    /// </summary>
    public bool AllowCancel { get { return true; } }
    public int ProgressValue { get { return m_progressValue; } set { m_progressValue = value; } }
    public string ProgressDescription { get { return m_progressDescription; } set { m_progressDescription = value; } }

    /// <summary>
    /// Has an event-handler signature so it can be wired directly to a UI cancel event. It only
    /// sets the flag; the engine is told on its next checked event.
    /// </summary>
    public void CancelProcess(object sender, System.EventArgs e)
    {
        IsCanceled = true;
    }
    /// <summary>
    /// Each raiser checks for null first, so raising with no subscribers does nothing.
    /// </summary>
    private void OnProcessStarted() { if (ProcessStarted != null) ProcessStarted(this, System.EventArgs.Empty); }
    private void OnProcessFinished() { if (ProcessFinished != null) ProcessFinished(this, System.EventArgs.Empty); }
    private void OnProcessFailed() { if (ProcessFailed != null) ProcessFailed(this, null); }
    private void OnProcessUpdated() { if (ProcessUpdated != null) ProcessUpdated(this, System.EventArgs.Empty); }
    private IGVFPressureNumericalEngine m_NumericalEngine;
    private IGVFPressureNumericalEngine NumericalEngine { get { return m_NumericalEngine; } }

    private bool m_boolIsValidating;

    private NumericPresentationManager m_npm;

    private int m_progressValue;
    private int m_simulationDuration;
    private int m_simulationStartTime;
    private int m_numberOfFireFlowNodes;
    private int m_numberOfCurveTimeSteps;
    private GVFPressureCalculationType m_calculationType;
    private bool m_isCurveCalculation;
    private bool m_isCanceled;

    /// <summary>
    /// Name always returns the calculation-progress text, while Label switches to the validating
    /// text when the adapter was built for validation.
    /// </summary>
    public string Name { get { return TextManager.Current["zendadex.info.CalculationProgress"]; } }
    public string Label { get { return IsValidating? TextManager.Current["zendadex.info.Validating"] : TextManager.Current["zendadex.info.CalculationProgress"]; } }
    private int GetProgressValueFromSimulationValue(int simulationValue)
    {
        return 100;
    }
    private int SimulationDuration { get { return m_simulationDuration; } set { m_simulationDuration = value; } }
    private int SimulationStartTime { get { return m_simulationStartTime; } set { m_simulationStartTime = value; } }
    private int NumberOfFireFlowNodes { get { return m_numberOfFireFlowNodes; } set { m_numberOfFireFlowNodes = value; } }
    private GVFPressureCalculationType CalculationType { get { return m_calculationType; } set { m_calculationType = value; } }
    private int NumberOfCurveTimeSteps { get { return m_numberOfCurveTimeSteps; } set { m_numberOfCurveTimeSteps = value; } }
    private bool IsCurveCalculation { get { return m_isCurveCalculation; } set { m_isCurveCalculation = value; } }
    private bool IsCanceled { get { return m_isCanceled; } set { m_isCanceled = value; } }
    private bool IsValidating { get { return m_boolIsValidating; } }
    private NumericPresentationManager NumericPresentationManager { get { return m_npm; } }
}
}
