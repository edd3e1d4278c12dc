/*
 * Drives a scenario time-step animation by keeping its settings in edit fields on a single element
 * and tying them to the active scenario's results. The constructor binds each field by attribute
 * name, keeps the option manager and both event channels, and subscribes to project and scenario
 * events. When a project opens or changes, the time steps are read from the active scenario's
 * result manager, and animation is enabled only if there is more than one step. Increment lists
 * and the maximum time position come from the engine's result data connection and share the cached
 * increment factors. Dispose unsubscribes the handlers and clears the channel references, so
 * members that need CurrentProject fail after it.
 */
namespace Syrofen.Framework.EditorModel
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using Syrofen.Framework.Adapting;
    using Syrofen.Framework.Application;
    using Syrofen.Framework.Library;
    using Syrofen.Framework.Manager;
    using Syrofen.Framework.Support;
    using Syrofen.Domain;
    using Syrofen.Support.Support;
    using Syrofen.Support.Units;
    using System.Globalization;

    /// <summary>
    /// Editor model for the scenario animation options.
    /// </summary>
    public class ScenarioAnimationOptionsEditorModel : DisconnectedObjectEditorModelBase
    {
        #region Fields
        /// <summary>
        /// Like the other IEditField members below, it is bound by attribute name in
        /// InitializeFieldDefinitions and always read and written for ElementID.
        /// </summary>
        private IEditField m_TimePositionField;

        private IEditField m_TimeLabelField;

        private IEditField m_TimeMaximumPositionField;

        private IEditField m_IncrementPositionField;

        private IEditField m_IncrementLabelField;

        private IEditField m_DelayPositionField;

        private IEditField m_DelayLabelField;

        private IEditField m_DelayMaximumPosition;

        private IEditField m_DelayField;

        private IEditField m_EnabledField;

        private IEditField m_PlayingStatus;

        private IEditField m_PlayingType;

        private IEditField m_TimeIncrement;

        /// <summary>
        /// Never reassigned in this class, so every field accessor reads and writes element 0.
        /// </summary>
        private int m_ElementID = 0;

        private ScenarioAnimationOptionsManager m_ScenarioAnimationOptionsManager;
        private IProjectEventChannel projecteventchannel;
        private ScenarioEventChannel scenarioeventchannel;
        /// <summary>
        /// Time-increment factors cached by GetIncrementList(int) and emptied by
        /// ResetMaximumTimePosition. Starts as null until one of those runs.
        /// </summary>
        private double[] m_doubleFactors;
        #endregion Fields

        #region Constructors

        /// <summary>
        /// The manager must be a ScenarioAnimationOptionsManager and the scenario channel a
        /// concrete ScenarioEventChannel, or the casts throw InvalidCastException.
        /// </summary>
        public ScenarioAnimationOptionsEditorModel(string astringName, IObjectListManager amanager, NumericPresentationManager anpm, IProjectEventChannel projecteventchannel, IScenarioEventChannel scenarioeventchannel)
            : base(astringName, amanager, anpm)
        {
            // The fields are bound before the manager and channels are assigned, so this step may
            // only use the attribute map and FieldDefinitions.
            InitializeFieldDefinitions();

            Manager = (ScenarioAnimationOptionsManager)amanager;
            this.projecteventchannel = projecteventchannel;

            this.scenarioeventchannel = (ScenarioEventChannel)scenarioeventchannel;
            // Subscribes only after both channel fields are set, because InitializeEvents reads
            // them through their properties.
            InitializeEvents();
        }
        #endregion Constructors

        #region Properties

        private IEditField TimePositionField
        {
            get { return m_TimePositionField; }
        }

        private IEditField TimeLabelField
        {
            get { return m_TimeLabelField; }
        }

        private IEditField TimeMaximumPositionField
        {
            get { return m_TimeMaximumPositionField; }
        }

        private IEditField IncrementPositionField
        {
            get { return m_IncrementPositionField; }
        }

        private IEditField IncrementLabelField
        {
            get { return m_IncrementLabelField; }
        }

        private IEditField DelayPositionField
        {
            get { return m_DelayPositionField; }
        }

        private IEditField DelayLabelField
        {
            get { return m_DelayLabelField; }
        }

        private IEditField DelayMaximumPositionField
        {
            get { return m_DelayMaximumPosition; }
        }

        private Int32 ElementID
        {
            get { return m_ElementID; }
        }

        private IEditField EnabledField
        {
            get { return m_EnabledField; }
        }

        private IEditField DelayField
        {
            get { return m_DelayField; }
        }

        private IEditField PlayingStatusField
        {
            get { return m_PlayingStatus; }
        }

        private IEditField PlayingTypeField
        {
            get { return m_PlayingType; }
        }
        private IEditField TimeIncrementField
        {
            get { return m_TimeIncrement; }
        }

        /// <summary>
        /// Yields null instead of throwing when no project is current, so callers can test it
        /// before use.
        /// </summary>
        private IScenarioManager ScenarioManager
        {
            get
            {
                if (CurrentProject != null)
                {
                    return CurrentProject.ScenarioManager;
                }
                else
                {
                    return null;
                }
            }
        }

        private IDomainProject CurrentProject
        {
            // The project event channel object must also implement IProjectManager. After
            // DisposeEvents the channel is null, and reading this throws a NullReferenceException.
            get { return (IDomainProject)((IProjectManager)ProjectEventChannel).CurrentProject; }
        }

        private ScenarioAnimationOptionsManager Manager
        {
            get { return m_ScenarioAnimationOptionsManager; }
            set { m_ScenarioAnimationOptionsManager = value; }
        }

        private IProjectEventChannel ProjectEventChannel
        {
            get { return projecteventchannel; }
        }

        private ScenarioEventChannel ScenarioEventChannel
        {
            get { return scenarioeventchannel; }
        }

        private double[] Factors
        {
            get { return m_doubleFactors; }
        }
        #endregion Properties


        #region Methods

        public override void Dispose()
        {
            // Handlers are detached before base disposal, so the channels hold no callbacks into a
            // disposed model.
            DisposeEvents();
            base.Dispose();
        }

        /// <summary>
        /// Changes the scenarioID timestep.
        /// </summary>
        /// <param name="CurrentTimeStepIndex">Index of the current time step.</param>
        public void ChangeScenarioTimeStep(int CurrentTimeStepIndex)
        {
            // Short form: not an opening, and minimum and maximum are -1. The adjusted index
            // equals the requested index, so listeners are notified.
            ChangeScenarioTimeStep(CurrentTimeStepIndex, false);
        }

        public void ChangeScenarioTimeStep(int CurrentTimeStepIndex, int minimum, int maximum, int adjustedIndex)
        {
            // Passes isOpening as false, so a real change always raises the notification with the
            // caller's range and adjusted index.
            ChangeScenarioTimeStep(CurrentTimeStepIndex, false, minimum, maximum, adjustedIndex);
        }

        public void ChangeScenarioTimeStep(int CurrentTimeStepIndex, bool isOpening)
        {
            // Uses -1 as the minimum and maximum and the requested index as the adjusted index.
            // For example, index 7 becomes (7, isOpening, -1, -1, 7).
            ChangeScenarioTimeStep(CurrentTimeStepIndex, isOpening, -1, -1, CurrentTimeStepIndex);
        }

        public void ChangeScenarioTimeStep(int CurrentTimeStepIndex, bool isOpening, int minimum, int maximum, int adjustedIndex)
        {
            // Does nothing when no project is open, or when the scenario manager is unavailable.
            if (CurrentProject != null && CurrentProject.IsOpen)
            {
                if (ScenarioManager != null)
                {
                    IScenario scenario = (IScenario)ScenarioManager.Element(ScenarioManager.ActiveScenarioID);
                    // Setting the same step again is a no-op, so no duplicate TimeStepChanged
                    // event is raised.
                    if (scenario.ActiveTimeStep != CurrentTimeStepIndex)
                    {
                        scenario.ActiveTimeStep = CurrentTimeStepIndex;
                        // While opening, the step is stored but listeners are not told. This lets
                        // initial state load without starting change handling.
                        if (!(isOpening))
                        {
                            ScenarioEventChannel.NotifyTimeStepChanged(this, ScenarioManager.ActiveScenarioID, scenario.ActiveTimeStep, minimum, maximum, adjustedIndex);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Changes the scenario index on an increment change.
        /// </summary>
        /// <param name="currentTimeStepIndex">Index of the current time step.</param>
        public void ChangeScenarioTimeIncrement(int currentTimeStepIndex, bool isOpening, int minimum, int maximum, int adjustedIndex)
        {
            // Unlike ChangeScenarioTimeStep, it checks neither whether the project is open nor
            // whether the step changed. The step is always assigned, and the notification is
            // raised whenever isOpening is false.
            if (ScenarioManager != null)
            {
                IScenario scenario = (IScenario)ScenarioManager.Element(ScenarioManager.ActiveScenarioID);
                scenario.ActiveTimeStep = currentTimeStepIndex;
                if (!(isOpening))
                {
                    ScenarioEventChannel.NotifyTimeIncrementChanged(this, ScenarioManager.ActiveScenarioID, scenario.ActiveTimeStep, minimum, maximum, adjustedIndex);
                }
            }
        }

        public void ResetMaximumTimePosition()
        {
            // Requires an open project. The presentation manager is set lazily here in case no
            // project event has supplied it yet.
            if (CurrentProject != null && CurrentProject.IsOpen)
            {
                if (NumericPresentationManager == null)
                {
                    SetNumericPresentationManager(CurrentProject.NumericPresentationManager);
                }

                IDomainProject project = this.CurrentProject;
                int scenarioID = project.ScenarioManager.ActiveScenarioID;
                IResultDataConnection resultDataConnection = GetResultDataConnection(scenarioID);
                double[] timeSteps = new double[0];

                // The factor cache is emptied even when there are no results. A later
                // GetIncrementList call with a non-positive ID then lists no factor entries.
                m_doubleFactors = new double[0];
                if (resultDataConnection.HasResults(scenarioID))
                {
                    if (!resultDataConnection.IsActive(scenarioID))
                    {
                        // The connection must be open before time steps can be read from it.
                        resultDataConnection.Open(scenarioID);
                    }
                    timeSteps = resultDataConnection.TimeStepsInSeconds(scenarioID);
                    // The maximum is the last valid index. For example, 25 time steps give a
                    // maximum position of 24. Without results the maximum is left unchanged.
                    this.MaximumTimePosition = timeSteps.Length - 1;
                }
            }
        }

        public void ResetTimeLabel(int timeStepIndex)
        {
            // Delegates label text for the given step to the manager's current element.
            Manager.CurrentElement.CreateTimeLabel(timeStepIndex);
        }

        public IList GetIncrementList()
        {
            if (CurrentProject != null && CurrentProject.IsOpen)
            {
                // With an open project the active scenario's ID is passed on. Otherwise 0 is
                // passed, which skips the factor refresh.
                return GetIncrementList(CurrentProject.DomainDataSet.ScenarioManager.ActiveScenarioID);
            }
            else
            {
                return GetIncrementList(0);
            }
        }

        public IList GetIncrementList(int scenarioID)
        {
            // The scenario ID only decides whether the factors are recomputed. The time steps are
            // always read for the project's active scenario.
            if (scenarioID > 0)
            {
                if (NumericPresentationManager == null)
                {
                    SetNumericPresentationManager(CurrentProject.NumericPresentationManager);
                }

                IDomainProject project = this.CurrentProject;
                int currentScenarioID = project.ScenarioManager.ActiveScenarioID;
                IResultDataConnection resultDataConnection = GetResultDataConnection(currentScenarioID);
                double[] timeSteps = new double[0];

                m_doubleFactors = new double[0];
                if (resultDataConnection.HasResults(currentScenarioID))
                {
                    if (!resultDataConnection.IsActive(currentScenarioID))
                    {
                        resultDataConnection.Open(currentScenarioID);
                    }
                    // Reads the untranslated time steps, normalizes them, and derives one
                    // increment factor per entry. These factors become the list entries added
                    // below.
                    timeSteps = GetAllTimeStepsInSeconds(resultDataConnection, currentScenarioID);
                    double[] normalizedTimeSteps = FrameworkHelperLibrary.NormalizeTimestepArray(timeSteps);
                    m_doubleFactors = FrameworkHelperLibrary.GetTimeIncrementFactors(normalizedTimeSteps);
                }
            }
            // The list starts with the custom entries, by default a single "all increments" entry
            // with value -1. For example, with three factors the values are -1, 0, 1, 2.
            ArrayList incrementList = InitializeCustomIncrementListImpl();

            if (CurrentProject != null && CurrentProject.IsOpen)
            {
                // Increments are shown with the extended time formatter and converted from seconds
                // to its display unit.
                NumericFormatter formatter = NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Time_Extended)];
                NumericConversionHandler converter = new NumericConversionHandler(Unit.Seconds, formatter);
                for (int i = 0; i < Factors.Length; i++)
                {
                    // Each entry pairs the readable increment with its factor index. The index,
                    // not the factor, is the value returned to callers.
                    incrementList.Add(new DictionaryEntryEx(GetIncrementString(Factors[i], formatter, converter), i));
                }
            }
            return incrementList;
        }

        /// <summary>
        /// Returns the connection's time steps with any time-step translation switched off for the
        /// read. Connections that don't translate are read directly.
        /// </summary>
        private double[] GetAllTimeStepsInSeconds(IResultDataConnection resultDataConnection, int activeScenarioID)
        {
            bool oldUseReportingHydraulicTimeSteps = false;
            bool oldUseHydrologicTimeSteps = false;

            if (resultDataConnection is ITranslatingTimeStepsResultDataConnection)
            {
                ITranslatingTimeStepsResultDataConnection translatingTimestepsResultDataConnection = resultDataConnection as ITranslatingTimeStepsResultDataConnection;
                // The previous flag values are saved so the finally block can restore them
                // exactly.
                oldUseReportingHydraulicTimeSteps = translatingTimestepsResultDataConnection.UseReportingHydraulicTimeSteps;
                oldUseHydrologicTimeSteps = translatingTimestepsResultDataConnection.UseHydrologicTimeSteps;

                // For animation time steps, reset the translation flags to return the actual time steps (if set). 
                // We want the animation to give the user the actual time step list
                translatingTimestepsResultDataConnection.UseReportingHydraulicTimeSteps = false;
                translatingTimestepsResultDataConnection.UseHydrologicTimeSteps = false;
            }

            // Retrieve the desired times steps:
            double[] activeScenarioTimeSteps = new double[0];
            try
            {
                // The read sits in try/finally so the connection's flags are restored even if the
                // read throws.
                activeScenarioTimeSteps = resultDataConnection.TimeStepsInSeconds(activeScenarioID);
            }
            finally
            {
                // Reset the translation flags to their previous states
                if (resultDataConnection is ITranslatingTimeStepsResultDataConnection)
                {
                    ITranslatingTimeStepsResultDataConnection translatingTimestepsResultDataConnection = resultDataConnection as ITranslatingTimeStepsResultDataConnection;
                    translatingTimestepsResultDataConnection.UseReportingHydraulicTimeSteps = oldUseReportingHydraulicTimeSteps;
                    translatingTimestepsResultDataConnection.UseHydrologicTimeSteps = oldUseHydrologicTimeSteps;
                }
            }

            return activeScenarioTimeSteps;
        }

        public int SizeOfCustomIncrementList
        {
            get
            {
                // Builds a fresh custom list on each call and counts it. This is 1 unless a
                // subclass adds entries.
                return this.InitializeCustomIncrementListImpl().Count;
            }
        }

        #region Field Handling

        public Int32 IncrementPosition
        {
            get
            {
                // Like the other accessors in this region, it reads or writes the edit field for
                // element ID 0 and unboxes with a direct cast. A stored value of another type
                // throws.
                return (Int32)IncrementPositionField.GetValue(ElementID);
            }
            set
            {
                IncrementPositionField.SetValue(ElementID, value);
            }
        }

        public PlayType PlayType
        {
            get
            {
                return (PlayType)PlayingTypeField.GetValue(ElementID);
            }
            set
            {
                PlayingTypeField.SetValue(ElementID, value);
            }
        }

        /// <summary>
        /// Read-only. The maximum delay position is set elsewhere through the field.
        /// </summary>
        public int MaximumSpeedPosition
        {
            get
            {
                return (Int32)DelayMaximumPositionField.GetValue(ElementID);
            }
        }

        public int MaximumTimePosition
        {
            get
            {
                // Its setter is used by ResetMaximumTimePosition to store the last time-step
                // index.
                return (Int32)TimeMaximumPositionField.GetValue(ElementID);
            }
            set { TimeMaximumPositionField.SetValue(ElementID, value); }
        }

        public string TimeLabel
        {
            get
            {
                // Returns an empty string when there are no time steps or no presentation manager,
                // for example after a project closes. Otherwise it formats the step at
                // TimePosition as a date and time.
                if (Manager.CurrentElement.TimeSteps != null && NumericPresentationManager != null)
                {
                    NumericFormatter formatter = NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.DateTime)];
                    // TimePosition must be a valid index into TimeSteps, or the array access
                    // throws.
                    return formatter.StringFromDoubleUnit(Manager.CurrentElement.TimeSteps[TimePosition], Unit.Seconds);
                }
                return string.Empty;
            }
        }

        public string SpeedLabel
        {
            get
            {
                return (string)DelayLabelField.GetValue(ElementID);
            }
        }

        public string IncrementLabel
        {
            get
            {
                return (string)IncrementLabelField.GetValue(ElementID);
            }
        }

        public bool Enabled
        {
            get
            {
                return (Boolean)EnabledField.GetValue(ElementID);
            }
            set
            {
                EnabledField.SetValue(ElementID, value);
            }
        }

        /// <summary>
        /// The current delay value, taken from the Delay field, so speed settings map straight onto
        /// the interval.
        /// </summary>
        public Int32 TimerInterval
        {
            get
            {
                return (Int32)DelayField.GetValue(ElementID);
            }
        }

        public PlayState PlayingStatus
        {
            get
            {
                return (PlayState)PlayingStatusField.GetValue(ElementID);
            }
            set
            {
                PlayingStatusField.SetValue(ElementID, value);
            }
        }

        public Int32 TimePosition
        {
            get
            {
                return (Int32)TimePositionField.GetValue(ElementID);
            }
            set
            {
                TimePositionField.SetValue(ElementID, value);
            }
        }

        public Int32 SpeedPosition
        {
            get
            {
                return (Int32)DelayPositionField.GetValue(ElementID);
            }
            set
            {
                DelayPositionField.SetValue(ElementID, value);
            }
        }


        public int TimeIncrementPosition
        {
            get
            {
                return (Int32)TimeIncrementField.GetValue(ElementID);
            }
            set
            {
                TimeIncrementField.SetValue(ElementID, value);
            }
        }
        #endregion Field Handling


        public bool HasTimeSteps(HmIDCollection scenarioIDs)
        {
            bool hasSteps = false;
            // The scenario ID collection is not consulted. The check covers only the active
            // scenario, and is true only when its results contain more than one time step.
            IScenario scenario = ScenarioManager.Element(ScenarioManager.ActiveScenarioID) as IScenario;
            IResultManager resultManager = GetResultManager(ScenarioManager.ActiveScenarioID);
            if (resultManager.HasResults)
            {
                if (!resultManager.IsActive)
                {
                    // The result manager must be active before TimeSteps can be read.
                    resultManager.Open();
                }
                hasSteps = (resultManager.TimeSteps(TimeUnit.Seconds).Length > 1);
            }
            return hasSteps;
        }

        public int ScenarioWithTimeSteps(HmIDCollection scenarioIDs)
        {
            // A -1 in the collection is treated like the active scenario's ID, so either one
            // triggers the check.
            if (scenarioIDs.Contains(-1) || scenarioIDs.Contains(ScenarioManager.ActiveScenarioID))
            {
                // Stays -1 unless the active scenario has results with at least two time steps.
                // For example, one step returns -1.
                int IDOfStepScenario = -1;
                int activeScenarioID = ScenarioManager.ActiveScenarioID;
                IScenario scenario = ScenarioManager.Element(activeScenarioID) as IScenario;
                IResultManager resultManager = GetResultManager(activeScenarioID);
                if (resultManager.HasResults)
                {
                    if (!resultManager.IsActive)
                    {
                        resultManager.Open();
                    }
                    if (resultManager.TimeSteps(TimeUnit.Seconds).Length > 1)
                    {
                        IDOfStepScenario = activeScenarioID;
                    }
                }
                return IDOfStepScenario;
            }
            return -1;
        }

        public ScenarioAnimationTimeStepElementManager ScenarioAnimationTimeStepManager
        {
            // Forwards to the manager's current element, so it reflects whichever element is
            // current when read.
            get { return Manager.CurrentElement.ScenarioAnimationTimeStepManager; }
        }

        /// <summary>
        /// Initializes the custom increment list impl.
        /// </summary>
        protected virtual ArrayList InitializeCustomIncrementListImpl()
        {
            ArrayList list = new ArrayList();
            // The default first entry has the value -1 and stands apart from the 0-based factor
            // indices that follow it.
            list.Add(new DictionaryEntryEx(TextManager.Current["AllIncrements"], -1));
            return list;
        }

        /// <summary>
        /// Clears and rebuilds the field definitions, one per attribute, in a fixed order. Each
        /// field is taken from the supported attribute map and cached in its member for the
        /// accessors.
        /// </summary>
        protected override void InitializeFieldDefinitions()
        {
            FieldDefinitions.Clear();
            FieldDefinition aFieldDefinition;
            IDictionary attributeMap = SupportedAttributeMap();

            // Each key must exist in the attribute map with an IEditField value, or the cast fails
            // and the accessor for that field cannot be used.
            this.m_TimePositionField = (IEditField)attributeMap["TimePosition"];
            aFieldDefinition = FieldDefinition.NewFieldDefinition(this, m_TimePositionField);
            FieldDefinitions.Add(aFieldDefinition);

            this.m_TimeLabelField = (IEditField)attributeMap["TimeLabel"];
            aFieldDefinition = FieldDefinition.NewFieldDefinition(this, m_TimeLabelField);
            FieldDefinitions.Add(aFieldDefinition);

            this.m_TimeMaximumPositionField = (IEditField)attributeMap["TimeMaximumPosition"];
            aFieldDefinition = FieldDefinition.NewFieldDefinition(this, m_TimeMaximumPositionField);
            FieldDefinitions.Add(aFieldDefinition);

            this.m_IncrementPositionField = (IEditField)attributeMap["IncrementPosition"];
            aFieldDefinition = FieldDefinition.NewFieldDefinition(this, m_IncrementPositionField);
            FieldDefinitions.Add(aFieldDefinition);

            this.m_IncrementLabelField = (IEditField)attributeMap["IncrementLabel"];
            aFieldDefinition = FieldDefinition.NewFieldDefinition(this, m_IncrementLabelField);
            FieldDefinitions.Add(aFieldDefinition);

            this.m_DelayPositionField = (IEditField)attributeMap["DelayPosition"];
            aFieldDefinition = FieldDefinition.NewFieldDefinition(this, m_DelayPositionField);
            FieldDefinitions.Add(aFieldDefinition);

            this.m_DelayLabelField = (IEditField)attributeMap["DelayLabel"];
            aFieldDefinition = FieldDefinition.NewFieldDefinition(this, m_DelayLabelField);
            FieldDefinitions.Add(aFieldDefinition);

            this.m_DelayMaximumPosition = (IEditField)attributeMap["DelayMaximumPosition"];
            aFieldDefinition = FieldDefinition.NewFieldDefinition(this, m_DelayMaximumPosition);
            FieldDefinitions.Add(aFieldDefinition);

            this.m_EnabledField = (IEditField)attributeMap["Enabled"];
            aFieldDefinition = FieldDefinition.NewFieldDefinition(this, m_EnabledField);
            FieldDefinitions.Add(aFieldDefinition);

            this.m_DelayField = (IEditField)attributeMap["Delay"];
            aFieldDefinition = FieldDefinition.NewFieldDefinition(this, m_DelayField);
            FieldDefinitions.Add(aFieldDefinition);

            this.m_PlayingStatus = (IEditField)attributeMap["PlayingStatus"];
            aFieldDefinition = FieldDefinition.NewFieldDefinition(this, m_PlayingStatus);
            FieldDefinitions.Add(aFieldDefinition);

            this.m_PlayingType = (IEditField)attributeMap["PlayingType"];
            aFieldDefinition = FieldDefinition.NewFieldDefinition(this, m_PlayingType);
            FieldDefinitions.Add(aFieldDefinition);

            this.m_TimeIncrement = (IEditField)attributeMap["TimeIncrement"];
            aFieldDefinition = FieldDefinition.NewFieldDefinition(this, m_TimeIncrement);
            FieldDefinitions.Add(aFieldDefinition);
        }
        #region Events and Event Handling

        private void InitializeEvents()
        {
            // All four handlers are instance methods of this model. They stay attached until
            // DisposeEvents removes them.
            ScenarioEventChannel.ScenarioChanged += new ScenarioManagerChangeHandler(ScenarioEventChannel_ScenarioChanged);
            ProjectEventChannel.ProjectOpened += new ProjectEventHandler(ProjectEventChannel_ProjectOpened);
            ProjectEventChannel.ProjectClosed += new ProjectEventHandler(ProjectEventChannel_ProjectClosed);
            ProjectEventChannel.ProjectChanged += new ProjectEventHandler(ProjectEventChannel_ProjectChanged);
        }

        private void DisposeEvents()
        {
            // Removal uses new delegate instances. This works because delegates with the same
            // target and method compare equal.
            if (ScenarioEventChannel != null && ProjectEventChannel != null)
            {
                ScenarioEventChannel.ScenarioChanged -= new ScenarioManagerChangeHandler(ScenarioEventChannel_ScenarioChanged);
                ProjectEventChannel.ProjectOpened -= new ProjectEventHandler(ProjectEventChannel_ProjectOpened);
                ProjectEventChannel.ProjectClosed -= new ProjectEventHandler(ProjectEventChannel_ProjectClosed);
                ProjectEventChannel.ProjectChanged -= new ProjectEventHandler(ProjectEventChannel_ProjectChanged);
            }

            // The references are dropped even if unsubscribing was skipped, so later access
            // through these channels fails.
            projecteventchannel = null;
            scenarioeventchannel = null;
        }

        /// <param name="aobject">The object.</param>
        /// <param name="apea">The ProjectEventArgs.</param>
        protected virtual void ProjectEventChannel_ProjectOpened(Object aobject, ProjectEventArgs apea)
        {
            // Events for a project that is not the manager's current one are ignored.
            if (apea.Project != apea.Project.ProjectManager.CurrentProject)
            {
                return;
            }
            SetNumericPresentationManager(apea.Project.NumericPresentationManager);
            // The time steps are loaded only if the active scenario exists. Otherwise the
            // element's state is left as it was.
            if (ScenarioManager.Exists(ScenarioManager.ActiveScenarioID))
            {
                UpdateAnimationOptionsWithNewTimeSteps(null, ScenarioManager.ActiveScenarioID);
            }
        }

        protected virtual void ProjectEventChannel_ProjectClosed(Object aobject, ProjectEventArgs apea)
        {
            // A null project skips the current-project check and still resets. The formatter is
            // cleared and animation disabled.
            if (apea.Project != null && apea.Project != apea.Project.ProjectManager.CurrentProject)
            {
                return;
            }
            SetNumericPresentationManager(null);
            Manager.CurrentElement.Enabled = false;
        }

        protected virtual void ProjectEventChannel_ProjectChanged(Object aobject, ProjectEventArgs apea)
        {
            // The arguments must be ChangedProjectEventArgs or the cast throws. A change from no
            // previous project is ignored, because ProjectOpened handles that path.
            if (((ChangedProjectEventArgs)apea).OldProject == null)
            {
                return;
            }
            if (apea.Project != null && apea.Project.IsOpen)
            {
                SetNumericPresentationManager(apea.Project.NumericPresentationManager);
                if (ScenarioManager != null)
                {
                    // Animation is disabled first so that, if the active scenario is missing, it
                    // stays off instead of keeping the old project's state.
                    Manager.CurrentElement.Enabled = false;
                    if (ScenarioManager.Exists(ScenarioManager.ActiveScenarioID))
                    {
                        UpdateAnimationOptionsWithNewTimeSteps(null, ScenarioManager.ActiveScenarioID);
                    }
                }
            }
        }

        // Scenario Callbacks:

        void ScenarioEventChannel_ScenarioChanged(object sender, ScenarioChangedEventArgs e)
        {
            switch (e.ScenarioChangeType)
            {
                case ScenarioChangeType.Added:
                    break;
                case ScenarioChangeType.Deleted:
                    break;
                case ScenarioChangeType.Renamed:
                    break;
                case ScenarioChangeType.SetCurrent:
                    break;
                case ScenarioChangeType.AlternativeUpdated:
                    break;
                case ScenarioChangeType.CurrentReset:
                    break;
                case ScenarioChangeType.SelectionChanged:
                    break;
                case ScenarioChangeType.Compute:
                    break;
                case ScenarioChangeType.Computed:
                    break;
                case ScenarioChangeType.TimeStepChanged:
                    break;
                case ScenarioChangeType.AlternativesChanged:
                    break;
                case ScenarioChangeType.AlternativeAdded:
                    break;
                case ScenarioChangeType.CalculationOptionAdded:
                    break;
                case ScenarioChangeType.HierarchyReset:
                    break;
                case ScenarioChangeType.ActiveFireFlowNodeChanged:
                    break;
                case ScenarioChangeType.ActiveFlushingEventChanged:
                    break;
                case ScenarioChangeType.TimeIncrementChanged:
                    break;
            }
        }

        #endregion Events and Event Handling

        /// <summary>
        /// Gets the result manager.
        /// </summary>
        /// <param name="scenarioID">The scenario ID.</param>
        protected virtual IResultManager GetResultManager(int scenarioID)
        {
            // Picks the engine the scenario has active for the named result record type, and
            // returns that engine's result manager.
            IScenario scenario = ScenarioManager.Element(scenarioID) as IScenario;
            string calculationEngineName = scenario.GetActiveNumericalEngineTypeName("HMIStandardResultRecord");
            return scenario.ResultManager(calculationEngineName);
        }

        /// <summary>
        /// Gets the result data connection.
        /// </summary>
        /// <param name="scenarioID">The scenario ID.</param>
        protected virtual IResultDataConnection GetResultDataConnection(int scenarioID)
        {
            IDomainProject project = CurrentProject;

            // Unlike GetResultManager, it looks up both the scenario and the engine through the
            // current project. It therefore needs an open project.
            IScenario scenario = project.ScenarioManager.Element(scenarioID) as IScenario;
            string calculationEngineName = scenario.GetActiveNumericalEngineTypeName("HMIStandardResultRecord");
            INumericalEngine numericalEngine = project.DomainDataSet.NumericalEngine(calculationEngineName);
            return numericalEngine.ResultDataConnection;
        }

        /// <summary>
        /// Sets the current element's time steps and enabled state from explicit steps, or from the
        /// scenario's results when null is passed. At least two steps are needed to animate.
        /// </summary>
        public void UpdateAnimationOptionsWithNewTimeSteps(double[] newTimeSteps, int newScenarioID)
        {
            IResultManager resultManager = GetResultManager(newScenarioID);

            double[] timeSteps;
            if (newTimeSteps == null)
            {
                // The steps are read before HasResults is checked. For example, a scenario with
                // results and 48 steps gets those 48 steps and animation enabled.
                timeSteps = resultManager.TimeSteps(TimeUnit.Seconds);

            }
            else
            {
                timeSteps = newTimeSteps;
            }

            if (resultManager.HasResults)
            {
                if (!resultManager.IsActive)
                {
                    resultManager.Open();
                }
                if (timeSteps.Length > 1)
                {
                    Manager.CurrentElement.TimeSteps = timeSteps;
                    Manager.CurrentElement.Enabled = true;
                }
                else
                {
                    // A single time step is not enough to animate, so the steps are cleared and
                    // animation turned off.
                    Manager.CurrentElement.TimeSteps = null;
                    Manager.CurrentElement.Enabled = false;
                }
            }
            else
            {
                Manager.CurrentElement.TimeSteps = null;
                Manager.CurrentElement.Enabled = false;
            }
        }

        /// <summary>
        /// Chooses a unit by size. Below one day the formatter's display unit is used, from one
        /// year up years are used, and in between days are used. For example, 172800 seconds shows
        /// as 2 days.
        /// </summary>
        private string GetIncrementString(double incrementInSeconds, NumericFormatter formatter, NumericConversionHandler converter)
        {

            // The one-day threshold is computed in seconds through the unit conversion, not as a
            // literal.
            if (incrementInSeconds < Unit.Seconds.ConvertFrom(1, Unit.Days))
            {
                return TextManager.Current["EPSTimeIncrementFormat", converter.ViewStringFromStorageDouble(incrementInSeconds), formatter.DisplayUnit.Label];
            }

            if (incrementInSeconds >= Unit.Seconds.ConvertFrom(1, Unit.Years))
            {
                // Values from one year upward are converted to years and written with the current
                // culture, so the decimal separator follows the user's locale.
                return TextManager.Current["EPSTimeIncrementFormat", Unit.Years.ConvertFrom(incrementInSeconds, Unit.Seconds).ToString(CultureInfo.CurrentCulture), Unit.Years.Label];
            }

            return TextManager.Current["EPSTimeIncrementFormat", Unit.Days.ConvertFrom(incrementInSeconds, Unit.Seconds).ToString(CultureInfo.CurrentCulture), Unit.Days.Label];
        }
        #endregion Methods

    }
}
