namespace Syrofen.StormSewerProduct.Support.Actions.Analysis.Calculations {
  using Syrofen.Calculations.Melrevik.Domain;
  using Syrofen.Domain;
  using Syrofen.Domain.StormSewer;
  using Syrofen.Framework.Manager;
  using Syrofen.Framework.Support;
  using Syrofen.Support.Support;
  using Syrofen.Support.Units;
  using Syrofen.Support.User;
  using System;

  /// <summary>
  /// Process in Progress wrapper around the GVF numerical engine.
  /// </summary>
  public class GVFEngineNumericalEngineProgressAdapter : IProcessInProgress, INamable, ILabeled {
    #region Events
    /// <summary>
    /// Event occurs when the process failed.
    /// </summary>
    public event ExceptionEventHandler ProcessFailed;

    /// <summary>
    /// Event occurs when the process was updated.
    /// </summary>
    public event EventHandler ProcessUpdated;

    /// <summary>
    /// Event occurs when the process was finished.
    /// </summary>
    public event EventHandler ProcessFinished;

    /// <summary>
    /// Event occurs when the process was started.
    /// </summary>
    public event EventHandler ProcessStarted;
    #endregion Events

    #region PublicMembers
    /// <summary>
    /// Flag describing whether the process can be canceled.
    /// </summary>
    public bool AllowCancel { get { return true; } }

    /// <summary>
    /// Gets or sets the progress bar value.
    /// </summary>
    /// <value>The progress value.</value>
    public int ProgressValue {
      get { return m_progressValue; }
      set { m_progressValue = value; }
    }

    /// <summary>
    /// Gets or sets the progress description.
    /// </summary>
    /// <value>The progress description.</value>
    public string ProgressDescription {
      get { return m_progressDescription; }
      set { m_progressDescription = value; }
    }

    /// <summary>
    /// Cancels the process event delegate.
    /// </summary>
    /// <param name="sender">the object that sent the event</param>
    /// <param name="e">event params</param>
    public void CancelProcess(object sender, EventArgs e) {
      IsCanceled = true;
    }

    /// <summary>
    /// Gets the Process Name.
    /// </summary>
    public string Name {
      get { return TextManager.Current["melrevik.info.CalculationProgress"]; }
    }

    /// <summary>
    /// Gets the Process Label.
    /// </summary>
    /// <value>The label.</value>
    public string Label {
      // The label follows the validating flag set at construction, so it stays fixed for the
      // adapter's lifetime.
      get {
        if(IsValidating == false) {
          return TextManager.Current["melrevik.info.CalculationProgress"];
        } else {
          return TextManager.Current["melrevik.info.Validating"];
        }
      }
    }
    #endregion PublicMembers

    #region ProgressCalculations
    /// <summary>
    /// Gets the progress bar value for the given simulation value.
    /// </summary>
    /// <param name="simulationValue">The simulation value.</param>
    /// <returns>An integer representing the progress bar value.</returns>
    private int GetProgressValueFromSimulationValue(int simulationValue) {
      // Every step-progress event sets the bar to 100 whatever the engine's value is; the
      // simulation value passed in is never read.
      return 100;
    }
    #endregion ProgressCalculations

    #region LifeCycle
    /// <summary>
    /// Initializes a new instance of the <see cref="GVFEngineNumericalEngineProgressAdapter"/> class.
    /// </summary>
    /// <param name="numericalEngine">GVF numerical engine.</param>
    /// <param name="isValidating">Is the engine validating.</param>
    /// <param name="npm">NumericPresentationManager - used for reporting status.</param>
    public GVFEngineNumericalEngineProgressAdapter(
        IMelrevikNumericalEngine numericalEngine,
        bool isValidating,
        NumericPresentationManager npm) {
      // The engine must be non-null here, because InitializeEvents subscribes to it straight away.
      m_NumericalEngine = numericalEngine;
      m_boolIsValidating = isValidating;
      m_npm = npm;

      // Subscribing inside the constructor means the adapter stays attached to the engine until
      // CalculationFinished unhooks it.
      InitializeEvents();

      // The description starts as the label so the dialog shows text before the engine raises its
      // first event.
      this.ProgressDescription = this.Label;
    }
    #endregion LifeCycle

    #region Interface Events
    /// <summary>
    /// Numerical Engine has started its calculations.
    /// </summary>
    /// <param name="sender">The sender.</param>
    /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
    private void NumericalEngine_CalculationStarted(object sender, EventArgs e) {
      OnProcessStarted();
    }

    /// <summary>
    /// Numerical engine has finished its calculations.
    /// </summary>
    /// <param name="sender">The sender.</param>
    /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
    private void NumericalEngine_CalculationFinished(object sender, EventArgs e) {
      // Listeners hear ProcessFinished while the engine is still attached; only afterwards are the
      // handlers removed.
      OnProcessFinished();
      // Unhooking has to happen before the engine reference is cleared, because DisposeEvents
      // reaches the engine through the NumericalEngine property.
      DisposeEvents();
      // Once the reference is cleared, the adapter cannot be reused, and a second
      // CalculationFinished would fail inside DisposeEvents.
      m_NumericalEngine = null;
    }

    /// <summary>
    /// Calculation step has started.
    /// </summary>
    /// <param name="sender">The sender.</param>
    /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
    private void NumericalEngine_CalculationStepStarted(object sender, EventArgs e) {
    }

    /// <summary>
    /// Calculation step has made some progress.
    /// </summary>
    /// <param name="sender">The sender.</param>
    /// <param name="e">The <see cref="Syrofen.Domain.CalculationStepProgressEventArgs"/> instance containing the event data.</param>
    private void NumericalEngine_CalculationStepProgress(object sender, CalculationStepProgressEventArgs e) {
      // The bar is set before the cancel check, so a cancelled step still updates the progress
      // value.
      ProgressValue = GetProgressValueFromSimulationValue(e.Progress);


      // Cancellation is cooperative: CancelProcess only sets a flag, and the engine is told to
      // stop through e.Cancel on its next step event.
      if (IsCanceled) {
        ProgressDescription = TextManager.Current["melrevik.info.CancelingEngineSimulation"];
        e.Cancel = true;
      } else if (IsCurveCalculation) {
        // The invariant culture keeps the number format stable regardless of the user's regional
        // settings.
        ProgressDescription = e.Label + ": " + e.Progress.ToString(System.Globalization.CultureInfo.InvariantCulture);
      } else {
        switch (CalculationType) {
          case GVFPressureCalculationType.ActualMinPressure:
          case GVFPressureCalculationType.OptimalPressureSeries:
            ProgressDescription = e.Label + ": " + e.Progress.ToString(System.Globalization.CultureInfo.InvariantCulture);
            break;
          case GVFPressureCalculationType.OptimalMinPressure:
            ProgressDescription = e.Label;
            break;
          default:
            // Unlisted calculation types clear the text rather than leave the previous step's
            // description on screen.
            ProgressDescription = string.Empty;
            break;
        }
      }

      // Listeners are notified once per event after both value and text are set, so they never
      // read a half-updated state.
      OnProcessUpdated();
    }

    /// <summary>
    /// Calculation step is completed.
    /// </summary>
    /// <param name="sender">The sender.</param>
    /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
    private void NumericalEngine_CalculationStepFinished(object sender, EventArgs e) {
    }

    /// <summary>
    /// Scenario calculations have started.  Will be called mutliple
    /// times if calculated using multiple scenarios.
    /// </summary>
    /// <param name="sender">The sender.</param>
    /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
    private void NumericalEngine_ScenarioCalculationStarted(object sender, EventArgs e) {
    }

    /// <summary>
    /// Scenario calculations have finished.  Will be called mutliple
    /// times if calculated using multiple scenarios.
    /// </summary>
    /// <param name="sender">The sender.</param>
    /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
    private void NumericalEngine_ScenarioCalculationFinished(object sender, EventArgs e) {
    }

    /// <summary>
    /// Handles the EngineLoadStarted event of the NumericalEngine object.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
    private void NumericalEngine_EngineLoadStarted(object sender, System.EventArgs e) {
      // Each stage (load, simulation, results persist) resets the bar to 0 on start and fills it
      // to 100 on finish, so the bar shows per-stage progress, not overall progress.
      ProgressValue = 0;
      // While validating, every stage shows the same Validating text instead of the stage names.
      if(IsValidating == false) {
        ProgressDescription = TextManager.Current["melrevik.info.EngineLoadStarted"];
      } else {
        ProgressDescription = TextManager.Current["melrevik.info.Validating"];
      }

      OnProcessUpdated();
    }

    /// <summary>
    /// Handles the EngineLoadFinished event of the NumericalEngine object.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
    private void NumericalEngine_EngineLoadFinished(object sender, System.EventArgs e) {
      ProgressValue = 100;
      if(IsValidating == false) {
        ProgressDescription = TextManager.Current["melrevik.info.EngineLoadFinished"];
      } else {
        ProgressDescription = TextManager.Current["melrevik.info.Validating"];
      }

      OnProcessUpdated();
    }

    /// <summary>
    /// Handles the EngineSimulationStarted event of the NumericalEngine object.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
    private void NumericalEngine_EngineSimulationStarted(object sender, System.EventArgs e) {
      ProgressValue = 0;
      if(IsValidating == false) {
        ProgressDescription = TextManager.Current["melrevik.info.EngineSimulationStarted"];
      } else {
        ProgressDescription = TextManager.Current["melrevik.info.Validating"];
      }

      OnProcessUpdated();
    }
    /// <summary>
    /// Handles the EngineSimulationFinished event of the NumericalEngine object.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
    private void NumericalEngine_EngineSimulationFinished(object sender, System.EventArgs e) {
      ProgressValue = 100;
      if(IsValidating == false) {
        ProgressDescription = TextManager.Current["melrevik.info.EngineSimulationFinished"];
      } else {
        ProgressDescription = TextManager.Current["melrevik.info.Validating"];
      }

      OnProcessUpdated();
    }

    /// <summary>
    /// Handles the EngineResultsPersistStarted event of the NumericalEngine object.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
    private void NumericalEngine_EngineResultsPersistStarted(object sender, System.EventArgs e) {
      ProgressValue = 0;
      if(IsValidating == false) {
        ProgressDescription = TextManager.Current["melrevik.info.EngineResultsPersistStarted"];
      } else {
        ProgressDescription = TextManager.Current["melrevik.info.Validating"];
      }

      OnProcessUpdated();
    }

    /// <summary>
    /// Handles the EngineResultsPersistFinished event of the NumericalEngine object.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
    private void NumericalEngine_EngineResultsPersistFinished(object sender, System.EventArgs e) {
      ProgressValue = 100;
      if(IsValidating == false) {
        ProgressDescription = TextManager.Current["melrevik.info.EngineResultsPersistFinished"];
      } else {
        ProgressDescription = TextManager.Current["melrevik.info.Validating"];
      }

      OnProcessUpdated();
    }

    /// <summary>
    /// Handles the EngineLoadStepStarted event of the NumericalEngine object.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="Syrofen.Calculations.Melrevik.Domain.EngineLoadStepStartedEventArgs"/> instance containing the event data.</param>
    private void NumericalEngine_EngineLoadStepStarted(object sender, EngineLoadStepStartedEventArgs e) {
      // The cancel request reaches the loader at the start of the next load step; the text changes
      // to the canceling message before the engine stops.
      if(IsCanceled == true) {
        if(IsValidating == false) {
          ProgressDescription = TextManager.Current["melrevik.info.CancelingEngineLoading"];
        } else {
          ProgressDescription = TextManager.Current["melrevik.info.Validating"];
        }

        e.Cancel = true;
      } else {
        // When not cancelled, the engine supplies its own step text, shown as is.
        ProgressDescription = e.Description;
      }

      OnProcessUpdated();
    }

    /// <summary>
    /// Handles the EngineLoadProgress event of the NumericalEngine object.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="Syrofen.Calculations.Melrevik.Domain.EngineLoadProgressEventArgs"/> instance containing the event data.</param>
    private void NumericalEngine_EngineLoadProgress(object sender, EngineLoadProgressEventArgs e) {
      // The engine's progress value is passed through unscaled, so it is expected to already be on
      // the bar's scale.
      ProgressValue = e.Progress;
      // The flag is only ever set, never cleared here, so a cancel already requested by another
      // handler is not undone.
      if(IsCanceled == true) {
        e.IsCanceled = true;
      }

      OnProcessUpdated();
    }
    #endregion Interface Events

    #region Accessors
    /// <summary>
    /// Gets the numerical engine being processed.
    /// </summary>
    /// <value>The numerical engine.</value>
    private IMelrevikNumericalEngine NumericalEngine {
      get { return m_NumericalEngine; }
    }

    /// <summary>
    /// Gets or sets the duration of the simulation.
    /// </summary>
    /// <value>The duration of the simulation.</value>
    private int SimulationDuration {
      get { return m_simulationDuration; }
      set { m_simulationDuration = value; }
    }

    /// <summary>
    /// Gets or sets the simulation start time.
    /// </summary>
    /// <value>The start time of the simulation.</value>
    private int SimulationStartTime {
      get { return m_simulationStartTime; }
      set { m_simulationStartTime = value; }
    }

    /// <summary>
    /// Gets or sets the number of fire flow nodes.
    /// </summary>
    /// <value>The number of fire flow nodes.</value>
    private int NumberOfFireFlowNodes {
      get { return m_numberOfFireFlowNodes; }
      set { m_numberOfFireFlowNodes = value; }
    }

    /// <summary>
    /// Gets or sets the type of the calculations.
    /// </summary>
    /// <value>The type of the calculation.</value>
    private GVFPressureCalculationType CalculationType {
      get { return m_calculationType; }
      set { m_calculationType = value; }
    }

    /// <summary>
    /// Gets or sets the number of curve time steps.
    /// </summary>
    /// <value>The number of curve time steps.</value>
    private int NumberOfCurveTimeSteps {
      get { return m_numberOfCurveTimeSteps; }
      set { m_numberOfCurveTimeSteps = value; }
    }

    /// <summary>
    /// Gets or sets a value indicating whether this instance is a curve calculation.
    /// </summary>
    /// <value><c>true</c> if this instance is a curve calculation; otherwise, <c>false</c>.</value>
    private bool IsCurveCalculation {
      get { return m_isCurveCalculation; }
      set { m_isCurveCalculation = value; }
    }

    /// <summary>
    /// Gets or sets a value indicating whether this instance is canceled.
    /// </summary>
    /// <value><c>true</c> if this instance is canceled; otherwise, <c>false</c>.</value>
    private bool IsCanceled {
      get { return m_isCanceled; }
      set { m_isCanceled = value; }
    }

    /// <summary>
    /// Gets a value indicating whether the engine is validating.
    /// </summary>
    /// <value><c>true</c> if this instance is Validating; otherwise, <c>false</c>.</value>
    private bool IsValidating {
      get { return m_boolIsValidating; }
    }

    /// <summary>
    /// Gets the NumericPresentationManager, which is used for reporting status.
    /// </summary>
    /// <value>The NumericPresentationManager.</value>
    private NumericPresentationManager NumericPresentationManager {
      get { return m_npm; }
    }
    #endregion Accessors

    #region private methods
    /// <summary>
    /// Initializes the events.
    /// </summary>
    private void InitializeEvents() {
      // Each handler here must have a matching removal in DisposeEvents, or the engine keeps the
      // adapter alive and later calls it.
      NumericalEngine.CalculationStarted += new EventHandler(NumericalEngine_CalculationStarted);
      NumericalEngine.CalculationFinished += new EventHandler(NumericalEngine_CalculationFinished);
      NumericalEngine.CalculationStepStarted += new EventHandler(NumericalEngine_CalculationStepStarted);
      NumericalEngine.CalculationStepProgress += new CalculationStepProgressEventHandler(NumericalEngine_CalculationStepProgress);
      NumericalEngine.CalculationStepFinished += new EventHandler(NumericalEngine_CalculationStepFinished);
      NumericalEngine.ScenarioCalculationStarted += new EventHandler(NumericalEngine_ScenarioCalculationStarted);
      NumericalEngine.ScenarioCalculationFinished += new EventHandler(NumericalEngine_ScenarioCalculationFinished);

      NumericalEngine.EngineLoadStarted += new EventHandler(NumericalEngine_EngineLoadStarted);
      NumericalEngine.EngineLoadFinished += new EventHandler(NumericalEngine_EngineLoadFinished);
      NumericalEngine.EngineSimulationStarted += new EventHandler(NumericalEngine_EngineSimulationStarted);
      NumericalEngine.EngineSimulationFinished += new EventHandler(NumericalEngine_EngineSimulationFinished);
      NumericalEngine.EngineResultsPersistStarted += new EventHandler(NumericalEngine_EngineResultsPersistStarted);
      NumericalEngine.EngineResultsPersistFinished += new EventHandler(NumericalEngine_EngineResultsPersistFinished);
      NumericalEngine.EngineLoadStepStarted += new EngineLoadStepStartedEventHandler(NumericalEngine_EngineLoadStepStarted);
      NumericalEngine.EngineLoadProgress += new EngineLoadProgressEventHandler(NumericalEngine_EngineLoadProgress);
    }

    /// <summary>
    /// Unhooks the events from the numerical event handles.
    /// </summary>
    private void DisposeEvents() {
      // Removal with a new delegate works because delegates to the same method on the same target
      // compare equal.
      NumericalEngine.CalculationStarted -= new EventHandler(NumericalEngine_CalculationStarted);
      NumericalEngine.CalculationFinished -= new EventHandler(NumericalEngine_CalculationFinished);
      NumericalEngine.CalculationStepStarted -= new EventHandler(NumericalEngine_CalculationStepStarted);
      NumericalEngine.CalculationStepProgress -= new CalculationStepProgressEventHandler(NumericalEngine_CalculationStepProgress);
      NumericalEngine.CalculationStepFinished -= new EventHandler(NumericalEngine_CalculationStepFinished);
      NumericalEngine.ScenarioCalculationStarted -= new EventHandler(NumericalEngine_ScenarioCalculationStarted);
      NumericalEngine.ScenarioCalculationFinished -= new EventHandler(NumericalEngine_ScenarioCalculationFinished);

      NumericalEngine.EngineLoadStarted -= new EventHandler(NumericalEngine_EngineLoadStarted);
      NumericalEngine.EngineLoadFinished -= new EventHandler(NumericalEngine_EngineLoadFinished);
      NumericalEngine.EngineSimulationStarted -= new EventHandler(NumericalEngine_EngineSimulationStarted);
      NumericalEngine.EngineSimulationFinished -= new EventHandler(NumericalEngine_EngineSimulationFinished);
      NumericalEngine.EngineResultsPersistStarted -= new EventHandler(NumericalEngine_EngineResultsPersistStarted);
      NumericalEngine.EngineResultsPersistFinished -= new EventHandler(NumericalEngine_EngineResultsPersistFinished);
      NumericalEngine.EngineLoadStepStarted -= new EngineLoadStepStartedEventHandler(NumericalEngine_EngineLoadStepStarted);
      NumericalEngine.EngineLoadProgress -= new EngineLoadProgressEventHandler(NumericalEngine_EngineLoadProgress);

    }

    /// <summary>
    /// Called when [process started].
    /// </summary>
    private void OnProcessStarted() {
      if(ProcessStarted != null) {
        ProcessStarted(this, EventArgs.Empty);
      }
    }

    /// <summary>
    /// Called when [process finished].
    /// </summary>
    private void OnProcessFinished() {
      if(ProcessFinished != null) {
        ProcessFinished(this, EventArgs.Empty);
      }
    }

    /// <summary>
    /// Called when [process failed].
    /// </summary>
    private void OnProcessFailed() {
      if(ProcessFailed != null) {
        // Failure is raised with null event data, so handlers must not dereference the argument.
        ProcessFailed(this, null);
      }
    }

    /// <summary>
    /// Called when [process updated].
    /// </summary>
    private void OnProcessUpdated() {
      if(ProcessUpdated != null) {
        ProcessUpdated(this, EventArgs.Empty);
      }
    }

    /// <summary>
    /// Handles the EngineSimulationStep event of the NumericalEngine object.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="Syrofen.Calculations.Melrevik.Domain.EngineLoadProgressEventArgs"/> instance containing the event data.</param>
    private void NumericalEngine_EngineSimulationStep(object sender, EngineLoadProgressEventArgs e) {
      // This handler is not subscribed in InitializeEvents, so it only runs if attached elsewhere.
      ProgressValue = e.Progress;
      ProgressDescription = this.Label;

      OnProcessUpdated();

      // The cancel flag is copied out after listeners are notified, so a cancel made during that
      // notification takes effect on this step.
      e.IsCanceled = IsCanceled;
    }

    /// <summary>
    /// Gets the display time.
    /// </summary>
    /// <param name="time">The time in seconds.</param>
    /// <returns>A string in the current system's time format.</returns>
    private string GetDisplayTime(double time) {
      // The formatter is looked up by the lower-case name of the Time formatter, so the key relies
      // on the manager using lower-case names.
      NumericFormatter nf = NumericPresentationManager[StandardNumericFormatters.Time.ToString().ToLowerInvariant()];
      // The value is formatted as hours even though the parameter comment calls it seconds.
      return nf.StringFromDoubleUnit(time, Unit.Hours);
    }
    #endregion private methods

    #region Member Variables
    /// <summary>
    /// Numerical engine.
    /// </summary>
    private IMelrevikNumericalEngine m_NumericalEngine;

    /// <summary>
    /// Flag indicating whether the Numeric Engine is validating.
    /// </summary>
    private bool m_boolIsValidating;

    /// <summary>
    /// Numeric Presentation Manager.
    /// The npm is used when formatting report output values that
    /// are a part of the status messages (eg. Running simulation
    /// at 3 hours of 24, J1 pressure was 14.3...).
    /// </summary>
    private NumericPresentationManager m_npm;

    /// <summary>
    /// ProcessInProgress progress status
    /// </summary>
    private int m_progressValue;

    /// <summary>
    /// ProcessInProgress progress message
    /// </summary>
    private string m_progressDescription = string.Empty;

    /// <summary>
    /// Simulation duration.
    /// </summary>
    private int m_simulationDuration;

    /// <summary>
    /// Simulation start time.
    /// </summary>
    private int m_simulationStartTime;

    /// <summary>
    /// Number of fire flow nodes.
    /// </summary>
    private int m_numberOfFireFlowNodes;

    /// <summary>
    /// Type of calculation.
    /// </summary>
    private GVFPressureCalculationType m_calculationType;

    /// <summary>
    /// Number of curve time steps.
    /// </summary>
    private int m_numberOfCurveTimeSteps;

    /// <summary>
    /// Curve calculation flag.
    /// </summary>
    private bool m_isCurveCalculation;

    /// <summary>
    /// Was process cancelled flag
    /// </summary>
    private bool m_isCanceled;
    #endregion Member Variables

  }

}
