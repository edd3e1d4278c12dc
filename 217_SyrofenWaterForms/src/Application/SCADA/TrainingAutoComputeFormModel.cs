/*
 * Runs a training auto compute that replays the active scenario on a simulated clock. Reset reads
 * the compute interval and the analysis start from the scenario's EpaNetEngine calculation
 * options. It then fixes a cached reference time and records the real moment auto compute began,
 * so VirtualNow moves forward from that reference at real-time speed. The schedule members work
 * against that clock: ShouldTriggerNextCompute reports when the next start is due,
 * SetAnalysisStartDateTime writes the next analysis start into the options, StartNextCompute
 * computes the scenario and AdjustNextComputeTime advances the schedule. A batch file beside the
 * assembly switches on an extra energy cost run and launches that file after the compute.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Diagnostics;
using System.Reflection;

// Syrofen namespaces.
using Syrofen.Support.Support;
using Syrofen.Support.User;

using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Framework.Support;
using Syrofen.Framework.Application;
using Syrofen.Domain.LibraryObjects;
using Syrofen.Support.Units;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Support.Library;

// "Forms" namespaces.
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Framework.Windows.Forms.Application;
using Syrofen.Framework.Windows;
using Syrofen.Framework.Windows.Forms;

namespace Syrofen.Water.Forms.Application.SCADA
{
    /// <summary>
    /// TrainingAutoComputeForm model class.
    /// </summary>
    /// <remarks>Container model for all the major components of auto compute.</remarks>
    public class TrainingAutoComputeFormModel : SyrofenFormModel
    {

        #region Private Attributes

        /// <summary>
        /// Parent UI model. Its command runner computes the scenario, and its application model
        /// supplies the event channel that locks and unlocks the user interface.
        /// </summary>
        private IParentFormUIModel m_parentFormUIModel;

        /// <summary>
        /// DateTime.MinValue marks the analysis start as not yet read, so ReferenceDateTime loads
        /// it on first access and keeps it from then on.
        /// </summary>
        private DateTime m_referenceDateTime = DateTime.MinValue;
        #endregion

        #region Constructors

        /// <summary>
        /// Class constructor.
        /// </summary>
        public TrainingAutoComputeFormModel(IApplicationModel applicationModel, IParentFormUIModel parentFormUIModel)
            : base("TrainingAutoComputeFormModel", applicationModel)
        {
            m_parentFormUIModel = parentFormUIModel;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Encapsulates the code that cancels the auto computation when user clicks on the Cancel button.
        /// </summary>
        public void CancelCompute()
        {

            // Only raises the flag, which Reset clears again; StartNextCompute never reads it, so
            // a compute already under way carries on.
            IsCancellationPending = true;
        }

        /// <summary>
        /// Resets information in the model.
        /// </summary>
        public void Reset()
        {

            // Reads the interval from the options record that the active scenario uses for
            // EpaNetEngine, through the scenario manager's options field definition.
            IScenario currentScenario = (IScenario)Project.ScenarioManager.Element(Project.ScenarioManager.ActiveScenarioID);
            int calculationOptionsID = currentScenario.CalculationOptionsID(CalculationOptionsFieldName);
            ICalculationOptionsManager scenarioTemplateCalculationOptionsManager = Project.DomainDataSet.ScenarioManager.CalculationOptionsManager(CalculationOptionsFieldName);
            IUnitizedField autoComputeInterval = scenarioTemplateCalculationOptionsManager.CalculationOptionsField("LiveAutoType_AutoComputeInterval") as IUnitizedField;

            // The stored value is in the field's working unit, and converting it gives seconds;
            // for example, a working value of 5 in minutes becomes 300 seconds.
            double fieldValue = autoComputeInterval.GetDoubleValue(calculationOptionsID);
            Unit internalUnit = UnitConversionManager.Current.UnitAt(UnitConversionManager.UnitIndex.Seconds);
            Unit workingUnit = UnitConversionManager.Current.UnitAt(autoComputeInterval.WorkingUnitIndex);
            this.AutoComputeIntervalInSeconds = internalUnit.ConvertFrom(fieldValue, workingUnit);

            // All three schedule times restart at the reference time. The first Reset reads it and
            // later ones keep it, so SetAnalysisStartDateTime writing to the options does not move
            // it.
            this.NextStartDateTime = ReferenceDateTime;
            this.NextAnalysisStartDateTime = ReferenceDateTime;
            this.LastStartDateTime = ReferenceDateTime;

            this.IsCancellationPending = false;



            // Real-time origin of VirtualNow. Right after this, VirtualNow equals the reference
            // time and so does NextStartDateTime, so the first compute is due at once.
            this.DateTimeAutoComputeInitiated = System.DateTime.Now;
        }

        /// <summary>
        /// Notifies all interested parties that they need to lock down the user interface.
        /// </summary>
        public void LockDownUserInterface()
        {
            // Sends StartProcessingChanges over the application event channel; UnlockUserInterface
            // sends the matching EndProcessingChanges.
            this.m_parentFormUIModel.ApplicationModel.ApplicationEventChannel.NotifyApplicationChanged(this, ApplicationChangeType.StartProcessingChanges, null);
        }

        /// <summary>
        /// Notifies all interested parties that they need to unlock the user interface.
        /// </summary>
        public void UnlockUserInterface()
        {
            this.m_parentFormUIModel.ApplicationModel.ApplicationEventChannel.NotifyApplicationChanged(this, ApplicationChangeType.EndProcessingChanges, null);
        }

        /// <summary>
        /// Perform the computation.
        /// </summary>
        public void StartNextCompute()
        {

            // Stays true for the scenario compute and the energy cost run, and is cleared in
            // finally even when either throws.
            this.IsComputeInProgress = true;

            bool executeExtendedPostCalculationLogic = false;

            try
            {
                // If the compute command throws, the flag below stays false, so neither the energy
                // cost run nor the batch launch happens.
                this.ParentFormUIModel.ExecuteCommand(CommandType.ComputeCurrentScenario);

                // Whether the post-calculation batch file exists decides both the energy cost run
                // and the batch launch.
                executeExtendedPostCalculationLogic = this.GetShouldExecuteExtendedPostCalculationLogic();

                if (executeExtendedPostCalculationLogic)
                {
                    this.ComputeEnergyCostsEngine();
                }

            }
            finally
            {
                this.IsComputeInProgress = false;

                if (executeExtendedPostCalculationLogic)
                {
                    // Runs from finally after IsComputeInProgress is cleared, so the batch still
                    // starts if the energy cost setup throws; that exception then goes on to the
                    // caller.
                    this.ExecutePostCalculationProcess();
                }
            }
        }

        /// <summary>
        /// Adjust the next compute time so that the model can settle.
        /// </summary>
        public void AdjustNextComputeTime()
        {

            // A zero or negative interval pins the next start to the reference time, which is at
            // or before VirtualNow, so every check reports the compute as due.
            if (this.AutoComputeIntervalInSeconds <= 0)
            {
                this.NextStartDateTime = ReferenceDateTime;
                return;
            }

            // Advances from the previous scheduled start, not from VirtualNow. With 300 seconds,
            // 06:30:00 becomes the last start and 06:35:00 the next. A compute that outlasts the
            // interval leaves the new start already past, so it is due at once.
            this.LastStartDateTime = this.NextStartDateTime;
            this.NextStartDateTime = this.NextStartDateTime.AddSeconds(this.AutoComputeIntervalInSeconds);
        }

        internal void AdjustNextComputeTimeWhenForced()
        {
            // Setting the next start to the current simulated time makes ShouldTriggerNextCompute
            // true on its next call.
            this.NextStartDateTime = VirtualNow;
        }

        /// <summary>
        /// Provides the time remaining until the next computation starts.
        /// </summary>
        /// <returns></returns>
        public TimeSpan GetTimeSpanUntilNextStart()
        {
            TimeSpan timeSpanUntilNextStart = NextStartDateTime.Subtract(this.VirtualNow);
            return timeSpanUntilNextStart;
        }

        /// <summary>
        /// Indicates whether the next computation is due.
        /// </summary>
        /// <returns></returns>
        public bool ShouldTriggerNextCompute()
        {
            TimeSpan timeSpanUntilNextStart = GetTimeSpanUntilNextStart();
            // For example, a next start of 06:35:00 with VirtualNow at 06:35:02 gives -2 seconds,
            // so the compute is due.
            return timeSpanUntilNextStart.TotalSeconds <= 0;
        }

        /// <summary>
        /// Joins the calendar date of the base date with the hour, minute and second of the
        /// analysis start time, dropping milliseconds. A start time of 06:30:00 gives the base
        /// date's day at 06:30:00.
        /// </summary>
        public DateTime GetAnalysisStartDateTime()
        {
            IScenario currentScenario = (IScenario)Project.ScenarioManager.Element(Project.ScenarioManager.ActiveScenarioID);
            int calculationOptionsID = currentScenario.CalculationOptionsID(CalculationOptionsFieldName);
            ICalculationOptionsManager scenarioTemplateCalculationOptionsManager = Project.DomainDataSet.ScenarioManager.CalculationOptionsManager(CalculationOptionsFieldName);
            IField baseDateTimeField = scenarioTemplateCalculationOptionsManager.CalculationOptionsField("EpaNetEngine_BaseDate");
            // Both fields are unboxed straight to DateTime, so they must hold DateTime values.
            DateTime baseDate = (DateTime)baseDateTimeField.GetValue(calculationOptionsID);
            
            IField analysisStartTimeField = scenarioTemplateCalculationOptionsManager.CalculationOptionsField("EpaNetEngine_AnalysisStartTime");
            DateTime analysisStartTime = (DateTime)analysisStartTimeField.GetValue(calculationOptionsID);

            DateTime analysisStartDateTime = new DateTime(baseDate.Year, baseDate.Month, baseDate.Day, analysisStartTime.Hour, analysisStartTime.Minute, analysisStartTime.Second);
            
            return analysisStartDateTime;
        }

        /// <summary>
        /// Writes the pending analysis start and then moves it on by one interval. With 300
        /// seconds, successive calls after Reset write the reference time, then five minutes later,
        /// and so on.
        /// </summary>
        public void SetAnalysisStartDateTime()
        {
            this.SetAnalysisStartDateTime(this.NextAnalysisStartDateTime);
            this.NextAnalysisStartDateTime = this.NextAnalysisStartDateTime.AddSeconds(this.AutoComputeIntervalInSeconds);
        }
        
        /// <summary>
        /// Writes the same full value to both fields; GetAnalysisStartDateTime then takes the date
        /// from one and the time of day from the other, which rebuilds the value to the second.
        /// </summary>
        public void SetAnalysisStartDateTime(DateTime analysisStartDateTime)
        {

            IScenario currentScenario = (IScenario)Project.ScenarioManager.Element(Project.ScenarioManager.ActiveScenarioID);
            int calculationOptionsID = currentScenario.CalculationOptionsID(CalculationOptionsFieldName);
            ICalculationOptionsManager scenarioTemplateCalculationOptionsManager = Project.DomainDataSet.ScenarioManager.CalculationOptionsManager(CalculationOptionsFieldName);
            IEditField baseDateTimeField = (IEditField)scenarioTemplateCalculationOptionsManager.CalculationOptionsField("EpaNetEngine_BaseDate");
            baseDateTimeField.SetValue(calculationOptionsID, analysisStartDateTime);

            IEditField analysisStartTimeField = (IEditField)scenarioTemplateCalculationOptionsManager.CalculationOptionsField("EpaNetEngine_AnalysisStartTime");
            analysisStartTimeField.SetValue(calculationOptionsID, analysisStartDateTime);
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// If user cancels the operation, IsCancellationPending will be true.
        /// </summary>
        public bool IsCancellationPending
        {
            get;
            private set;
        }

        /// <summary>
        /// Indicates whether or not calculations are in progress.
        /// </summary>
        public bool IsComputeInProgress
        {
            get;
            private set;
        }

        /// <summary>
        /// Reference time plus the real time elapsed since Reset. For example, a reference of
        /// 06:30:00 read 90 real seconds after Reset gives 06:31:30. The value only has meaning
        /// once Reset has stored the start moment.
        /// </summary>
        public DateTime VirtualNow
        {
            get
            {
                TimeSpan elapsedTime = DateTime.Now.Subtract(DateTimeAutoComputeInitiated);
                return ReferenceDateTime.Add(elapsedTime);
            }
        }

        public DateTime LastStartDateTime
        {
            get;
            set;
        }

        public int ScenarioID
        {
            get;
            set;
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Runs the energy cost engine for the active scenario alone and swallows failures of the
        /// run, so auto compute can continue.
        /// </summary>
        private void ComputeEnergyCostsEngine()
        {

            IScenario scenario = (IScenario)Project.ScenarioManager.Element(Project.ScenarioManager.ActiveScenarioID);

            INumericalEngine energyCostsEngine = Project.DomainDataSet.NumericalEngine("EnergyCostEngine");

            // An inactive result connection for this scenario is closed and reopened before the
            // engine runs.
            if (!energyCostsEngine.ResultDataConnection.IsActive(scenario.Id))
            {
                energyCostsEngine.ResultDataConnection.Close(scenario.Id);
                energyCostsEngine.ResultDataConnection.Open(scenario.Id);
            }

            IModelingElement modelingElement = Project.DomainDataSet.ScenarioManager.Element(scenario.Id);
            ModelingElementCollection modelingElements = new ModelingElementCollection();
            modelingElements.Add(modelingElement);

            try
            {
                energyCostsEngine.Run(modelingElements);
            }
            catch
            {
                // Allow user to continue processing.
            }
        }

        /// <summary>
        /// Allows extended computation logic for auto-compute.
        /// </summary>
        /// <returns></returns>
        private bool GetShouldExecuteExtendedPostCalculationLogic()
        {
            string filePath = this.GetSCADAPostCalculationProcessPath();

            return File.Exists(filePath);
        }

        /// <summary>
        /// Execute command-line post processing logic.
        /// </summary>
        private void ExecutePostCalculationProcess()
        {

            try
            {
                // The existence check is repeated because the file may have been removed since
                // StartNextCompute checked it.
                string filePath = this.GetSCADAPostCalculationProcessPath();

                if (File.Exists(filePath))
                {

                    // Starts the batch file directly, without the shell, in its own window. The
                    // call returns without waiting for it, and any start failure is swallowed
                    // below.
                    ProcessStartInfo startInfo = new ProcessStartInfo(filePath);
                    startInfo.CreateNoWindow = false;
                    startInfo.UseShellExecute = false;
                    startInfo.RedirectStandardOutput = false;
                    Process process = Process.Start(startInfo);
                }
            }
            catch
            {
                // Allow user to continue processing.
            }
        }

        /// <summary>
        /// Everything is in the code so we don't have to deploy .config with
        /// all of our applications.
        /// </summary>
        /// <returns></returns>
        private string GetSCADAPostCalculationProcessPath()
        {
            // Directory of the assembly that contains this class; the batch file is looked for
            // only there.
            string scadaPostCalculationDirectoryPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);

            string scadaPostCalculationProcessPath = "SCADAPostCalculationProcess.bat";

            string scadaPostCalculationProcessPath2 = Path.Combine(scadaPostCalculationDirectoryPath, scadaPostCalculationProcessPath);
            return scadaPostCalculationProcessPath2;
        }
        #endregion
        
        #region Private Properties

        private IDomainProject Project
        {
            get
            {
                // Null when the current project is not an IDomainProject; every options read and
                // write in this class goes through it.
                return DomainApplicationModel.ProjectManager.CurrentProject as IDomainProject;
            }
        }

        private IParentFormUIModel ParentFormUIModel
        {
            get
            {
                return m_parentFormUIModel;
            }
            set
            {
                m_parentFormUIModel = value;
            }
        }

        private string CalculationOptionsFieldName
        {
            get
            {
                // Names both the options manager and the scenario's options ID used for every read
                // and write.
                return "EpaNetEngine";
            }
        }

        private DateTime NextStartDateTime
        {
            get
            {
                return m_nextStartDateTime;
            }

            set
            {
                m_nextStartDateTime = value;
            }
        }
        /// <summary>
        /// Set by Reset; zero or less makes AdjustNextComputeTime pin the schedule to the reference
        /// time.
        /// </summary>
        private double AutoComputeIntervalInSeconds
        {
            get
            {
                return this.m_autoComputeIntervalInSeconds;
            }

            set
            {
                this.m_autoComputeIntervalInSeconds = value;
            }
        }

        private DateTime DateTimeAutoComputeInitiated
        {
            get;
            set;
        }

        private DateTime m_nextStartDateTime;
        private double m_autoComputeIntervalInSeconds;
        

        /// <summary>
        /// Next value for SetAnalysisStartDateTime to write; Reset sets it to the reference time.
        /// </summary>
        private DateTime NextAnalysisStartDateTime
        {
            get;
            set;
        }

        private DateTime ReferenceDateTime
        {
            get
            {
                if (m_referenceDateTime == DateTime.MinValue)
                {
                    m_referenceDateTime = GetAnalysisStartDateTime();
                }
                return m_referenceDateTime;
            }
        }

        #endregion
    }
}
