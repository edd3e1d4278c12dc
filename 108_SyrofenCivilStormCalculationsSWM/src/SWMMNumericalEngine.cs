/*
 * Runs SWMM storm sewer calculations for scenarios: it validates input by building a temporary
 * SWMM input file, runs an input file through a SWMM facade (inside a caller-supplied process or
 * as its own process with a progress form) and computes gutter flows. Validation first runs the
 * gravity-derived engine to update taps and conduit cover. It then builds a validation .inp per
 * scenario and reports what it collected by throwing a fatal-error or warning exception. Hydrology
 * results are checked and, when needed, recalculated through a hydrology-hydraulics runner; a
 * failure shows catchment data validation. Map files are written from the builder's node, link and
 * catchment tables, and simulation duration comes from the scenario's calculation options.
 */
using System;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using System.Collections;

using Syrofen.Calculations.StormSewer;
using Syrofen.Calculations.StormSewer.Domain;
using Syrofen.Calculations.StormSewer.Hydraulics.Gutters;
using Syrofen.Calculations.StormSewer.Library;
using Syrofen.Calculations.SWMM5;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HydrologyHydraulics.Calculations;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects.Dynamic;
using Syrofen.Domain.StormSewer;
using Syrofen.Domain.StormSewer.Library;
using Syrofen.Calculations.Support;
using Syrofen.Support.Support;
using Syrofen.Support.Library;
using Syrofen.Framework.Manager;
using Syrofen.Support.NumericalMethods;
using Syrofen.Support.User;
using Syrofen.Support.Units;
using Syrofen.Garvivik.Validation;
using Syrofen.Garvivik.Tools.SwmmInputBuilder;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.LicensingFacade;

using System.Collections.Generic;
using System.Linq;

namespace Syrofen.CivilStorm.Calculations.SWMM5.Domain
{
    public partial class SWMMNumericalEngine : Calculations.CSDNumericalEngineBase, ILicensedNumericalEngine
    {

        /// <summary>
        /// Set only by SetLicensingInfo and read through the License property, so it is null until
        /// that call. It is handed to each hydrology-hydraulics runner and to DataValidation
        /// created here.
        /// </summary>
        private License m_license;
        /// <summary>
        /// Factory that CreateInpFile asks for its input builder; Validate does not use it and
        /// constructs an IxsalioSwmmInputBuilder itself.
        /// </summary>
        private SwmmInputBuilderBuilder m_BuilderBuilder;
        /// <summary>
        /// Backing field for IsBatchRun; it is false by default, and then ValidateHydrology removes
        /// earlier hydrology validation notifications before validating again.
        /// </summary>
        private bool m_boolIsBatchRun;
        /// <summary>
        /// Backing field for IgnoreLicensing; the setter lets it become true only while a test unit
        /// run is active.
        /// </summary>
        private bool m_ignoreLicensing;

        /// <summary>
        /// Takes the input builder factory from the caller, whereas the other constructor always
        /// uses an IxsalioSwmmInputBuilderBuilder.
        /// </summary>
        public SWMMNumericalEngine(IDomainDataSet domainDataSet, string numericalEngineType, SwmmInputBuilderBuilder builderBuilder):
            base(domainDataSet, numericalEngineType)
        {
            m_BuilderBuilder = builderBuilder;
        }

        public SWMMNumericalEngine(IDomainDataSet domainDataSet, string numericalEngineType):
                 base(domainDataSet, numericalEngineType)
        {
            m_BuilderBuilder = new IxsalioSwmmInputBuilderBuilder();
        }

        /// <summary>
        /// Must be called before a run that needs a licence, because the License property returns
        /// exactly this value.
        /// </summary>
        public void SetLicensingInfo(License license)
        {
            m_license = license;
        }

        public override void Validate(ModelingElementCollection scenarios)
        {
            // Runs before the empty check, so the gravity-derived engine is invoked even for an
            // empty collection.
            UpdateTaps(scenarios);
            if (scenarios.Count == 0)
                return;

            // The manager's list is cleared, while each pass gathers into a local list so that all
            // notifications are judged together in the finally block.
            UserNotifications.Clear();
            List<IUserNotification> userNotifications = new List<IUserNotification>();

            UpdateConduitCover(scenarios);
            for (int i = 0; i < scenarios.Count; i++)
            {
                // Known-flow checks append to the same local list as the builder's notifications,
                // so both count toward the error decision.
                ValidationLibrary.ValidateKnownFlowAndAdditionalFlow(scenarios[i].Id, DomainDataSet, userNotifications);

                // Initialize
                string hydFileName = String.Empty;
                string swmmOutputFolderName = String.Empty;
                string culvertAdapterFileName = String.Empty;

                // Only the random name is used, as a base for the shared file name; no file is
                // created at this path.
                string tempPath = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
                string dtmDataPath = Path.GetTempPath();

                // GetTempFileName creates an empty unique file; its name with an .inp extension
                // becomes the input file path, and the placeholder is removed right away.
                string swmmTempFile = Path.GetTempFileName();
                string inpFileName = Path.ChangeExtension(Path.Combine(Path.GetTempPath(), Path.GetFileName(swmmTempFile)), "inp");
                File.Delete(swmmTempFile);

                IHydrologyHydraulicsRunner hhRunner = new HydrologyHydraulicsRunner(DomainDataSet, OwnerWindow, License);
                try
                {
                    int scenarioId = scenarios[i].Id;

                    string sharedFilename = Path.GetFileNameWithoutExtension(tempPath);
                    sharedFilename += "Swmm";
                    // Example: base name "abcSwmm", dataset 3 and scenario 7 give
                    // "abcSwmm_3_7.hyg" in the temp folder; the culvert file differs only by its
                    // .cul extension. Invariant culture keeps the IDs free of culture formatting.
                    hydFileName = String.Format(CultureInfo.InvariantCulture, "{0}\\{1}_{2}_{3}.{4}", dtmDataPath, sharedFilename, DomainDataSet.Id.ToString(CultureInfo.InvariantCulture), scenarioId.ToString(CultureInfo.InvariantCulture), "hyg");
                    swmmOutputFolderName = dtmDataPath;
                    culvertAdapterFileName = String.Format(CultureInfo.InvariantCulture, "{0}\\{1}_{2}_{3}.{4}", dtmDataPath, sharedFilename, DomainDataSet.Id.ToString(CultureInfo.InvariantCulture), scenarioId.ToString(CultureInfo.InvariantCulture), "cul");

                    GarvivikSwmmInputBuilder swmmBuilder = new IxsalioSwmmInputBuilder(NumericalEnginePath, (DynamicDomainDataSet)DomainDataSet, hydFileName, swmmOutputFolderName, culvertAdapterFileName, true, UserNotifications, NumericFormatterMap, OwnerWindow, hhRunner, UnitSystemIndex, SWMMReportingFlowUnit);
                    // The compatibility mode is read from the calculation options assigned to this
                    // scenario and cast to the enum.
                    SwmmCompatibilityEnum solverCompatibilityMode = (SwmmCompatibilityEnum)StormSewerHelperLibrary.GetCalcOptionsValue(DomainDataSet, StormSewerHelperLibrary.GetCalcOptionIDForScenario(DomainDataSet, scenarioId), "SwmmCalcOptionsType_SolverCompatibility", UnitConversionManager.UnitIndex.None);

                    // Compatible0560 validates as an EPA file; any other mode validates as a
                    // Bentley file.
                    swmmBuilder.SwmmInputFile.SwmmFileType = solverCompatibilityMode == SwmmCompatibilityEnum.Compatible0560 ? Syrofen.SwmmInputBuilder.SwmmInputFile.SwmmFileTypeEnum.ValidateFile_EPA : Syrofen.SwmmInputBuilder.SwmmInputFile.SwmmFileTypeEnum.ValidateFile_Bentley;

                    // The returned list holds IUserNotification items, which are cast one by one
                    // into the local list.
                    IList swmmUserNotifications = swmmBuilder.BuildFile(inpFileName, true);
                    for (int j = 0; j < swmmUserNotifications.Count; j++)
                        userNotifications.Add((IUserNotification)swmmUserNotifications[j]);

                    // Closes the runner for this scenario before it is disposed in the finally
                    // block.
                    hhRunner.Close(scenarioId);
                }
                catch(System.Exception ex)
                {
                    throw ex;
                }
                finally
                {
                    // Cleanup runs whether or not the build succeeded; DeleteFile only deletes
                    // paths that exist.
                    DeleteFile(hydFileName);
                    DeleteFile(culvertAdapterFileName);
                    DeleteFile(swmmOutputFolderName);
                    DeleteFile(inpFileName);
                    hhRunner.Dispose();

                    // Any Error-level notification makes the result fatal, while warnings alone
                    // give EngineWarningsException. Because these throws happen in finally, a
                    // scenario that yields any notification ends the loop before later scenarios.
                    bool errors = false;
                    for (int j = 0; j < userNotifications.Count; j++)
                    {
                       if (userNotifications[j].Level == NotificationLevel.Error)
                        {
                            errors = true;
                            break;
                        }
                    }
                    if (errors)
                    {
                        throw new EngineFatalErrorException(userNotifications.ToArray());

                    }
                    if (userNotifications.Count > 0)
                        throw new EngineWarningsException(userNotifications.ToArray());
                }
            }
        }

        /// <summary>
        /// Runs an already written runoff input file and then writes the map file from the
        /// builder's position maps. The duration comes from the active scenario's options, and
        /// engineFeedback must be non-null because its ProcessInProgress is read directly.
        /// </summary>
        public void CalcEpaRunoff(ISwmmRunoffFileBuilder builder, string inpFileName, string rptFileName, string outputFileName, string mapFileName, IEngineFeedback engineFeedback, bool showStatus)
        {
            OnScenarioCalculationStarted(EventArgs.Empty);
            double simulationDurationInDays = DetermineSimulationDurationInDays(DomainDataSet, DomainDataSet.ScenarioManager.ActiveScenarioID);

            // With a process in progress the run reports through it; otherwise RunNetworkInp opens
            // its own progress form. Both results are ignored here, but a cancel in the first path
            // throws EngineCancelException, which skips the finished event and the map file.
            if (engineFeedback.ProcessInProgress != null)
                RunInpWithSeparateProcess(new SwmmPuterBentley(), inpFileName, rptFileName, outputFileName, simulationDurationInDays, engineFeedback, showStatus);
            else
                RunNetworkInp(new SwmmPuterBentley(), inpFileName, rptFileName, outputFileName, simulationDurationInDays, showStatus);
            OnScenarioCalculationFinished(EventArgs.Empty);
            // The map file is written only after the finished event has been raised.
            WriteMapFile(mapFileName, builder);
        }

        /// <summary>
        /// Values set outside a test unit run are discarded and the flag reads false.
        /// </summary>
        public bool IgnoreLicensing
        {
            get
            {
                return m_ignoreLicensing;
            }
            set
            {
                if (TestUnitPermission.IsTestUnitRunning())
                {
                    m_ignoreLicensing = value;
                }
                else
                {
                    m_ignoreLicensing = false;
                }
            }
        }

        protected override void RunImpl(ModelingElementCollection scenarios)
        {
            if (scenarios.Count == 0)
                return;

            // The data set comes from the first scenario's manager, while the runner below is
            // built on the engine's own DomainDataSet.
            IDomainDataSet dataSet = scenarios[0].Manager.DomainDataSet;
            HydrologyHydraulicsRunner hhRunner = new HydrologyHydraulicsRunner(DomainDataSet, OwnerWindow, License);
            IList userNotifications = new ArrayList();
            // SimulationDurationLibrary is reset before each run; RunSWMM receives an empty
            // ArrayList to collect notifications into.
            SimulationDurationLibrary.Reset();
            RunSWMM(dataSet, scenarios, hhRunner, userNotifications);
        }

        protected void ComputeGutters(int scenarioID)
        {
            // The connection must be open because both the time-step count and the gutter reader
            // are taken from it.
            if (!ResultDataConnection.IsActive(scenarioID))
                ResultDataConnection.Open(scenarioID);

            string gutterOutputFileName = SWMMResultDataConnection.GutterOutputFileName(DomainDataSet, scenarioID);
            NonPrismaticGutterEngine gutterEngine = new NonPrismaticGutterEngine(DomainDataSet, new GutterFlowDataGenerator(DomainDataSet, scenarioID));
            // The gutter reader opens the output file only when ComputeScenario reports success.
            if (gutterEngine.ComputeScenario(scenarioID, gutterOutputFileName, ResultDataConnection.TimeStepsInSeconds(scenarioID).Length))
                ((SWMMResultDataConnection)ResultDataConnection).GutterOutputReader(scenarioID).Open(gutterOutputFileName);
        }

        private void AddUserNotifications(IList userNotifications)
        {
            // Allow max 1000 notificatins
            if (UserNotifications.Count < 1000)
            {
                // diff is computed from the incoming count, not the manager's count. Example: with
                // the manager below 1000 and 600 incoming, diff is 400; since 600 > 400, the list
                // is cut to its first 400 and a warning is added, giving 401. With 300 incoming
                // nothing is cut; with 1000 or more, diff is not positive and all are added.
                int diff = 1000 - userNotifications.Count;
                if (diff > 0)
                {
                    if (userNotifications.Count > diff)
                    {
                        // These casts require the list to be an ArrayList holding only
                        // IUserNotification items.
                        IUserNotification[] uNotfications = (IUserNotification[])((ArrayList)userNotifications).ToArray(typeof(IUserNotification));
                        Array.Resize(ref uNotfications, diff);
                        userNotifications.Clear();
                        ((ArrayList)userNotifications).AddRange(uNotfications);

                        // The warning carries the limit of 1000 as its message argument.
                        IUserNotification userNotification = new CalculationUserNotification(-1, NotificationLevel.Warning, MessageKeys.MaximumNumberofUserNotificationsExceeded.ToString(), "IdahoCalcWarnings", -1, string.Empty, -1, new object[] { 1000 }, new Unit[] { Unit.None }, new string[] { string.Empty }, -1);
                        userNotifications.Add(userNotification);
                    }
                }
            }
            else
            {
                // Once the manager already holds 1000 or more, incoming notifications are dropped
                // entirely.
                userNotifications.Clear();
            }

            if (userNotifications.Count > 0)
            {
                UserNotifications.AddRange(userNotifications);
                // Refresh follows AddRange so the manager shows the added items.
                UserNotifications.Refresh();
            }
        }

        /// <summary>
        /// Runs the gravity derived engine on the scenario(s).
        /// </summary>
        /// <param name="scenarios">A collection of scenarios <see cref="ModelingElementCollection"/>to update</param>
        private void UpdateTaps(ModelingElementCollection scenarios)
        {
            // Looked up by name; UpdateConduitCover uses the same engine.
            INumericalEngine numEngine = DomainDataSet.NumericalEngine("GravityDerivedEngine");
            numEngine.Run(scenarios);
        }

        /// <summary>
        /// Runs the conduit cover calculation for the scenarios.
        /// </summary>
        /// <param name="scenarios">List of scenarios to update.</param>
        private void UpdateConduitCover(ModelingElementCollection scenarios)
        {
            INumericalEngine numEngine = DomainDataSet.NumericalEngine("GravityDerivedEngine");
            ((INumericalEngineDTM)numEngine).DTMSurfaceReader = DTMSurfaceReader;
            IList<int> scenarioIDs = ConvertScenariosToScenarioIDs(scenarios);
            ((INumericalEngineDTM)numEngine).RunConduitCoverCalculation(scenarioIDs);
        }
        

        /// <summary>
        /// Counts elements of the given type that are active in the topology and also match every
        /// extra filter, since all filters go into one collection. The ID collection is disposed in
        /// finally, and an exception from the selection propagates to the caller.
        /// </summary>
        int GetActiveDomainElementCount(DomainElementType domType, params IFilterContext[] extraFilters)
        {
            IDomainElementManager domManager = DomainDataSet.DomainElementManager((int)domType);
            HmIDCollection ids = null;

            FilterContextCollection filters = new FilterContextCollection();
            IField isActiveField = domManager.DomainElementField("HMIActiveTopologyIsActive", "HMIActiveTopology");
            filters.Add(isActiveField, ComparisonOperator.EqualTo, true);
            
            filters.AddRange(extraFilters);

            Int32 count = 0;
            try
            {
                ids = (HmIDCollection)domManager.SelectElementIDs(new SortContextCollection(), filters);
                count = ids.Count;
            }
            finally
            {
                DisposeLibrary.SafeDispose(ref ids);
            }

            return count;
        }

        #region "Domain Interactions"

        protected override IResultDataConnection NewResultDataConnection()
        {
            return new SWMMResultDataConnection(DomainDataSet, this);
        }

        protected override IHydrologyHydraulicsRunner NewDrainageMasterCalculator(bool computeHydrology)
        {
            // computeHydrology is not used; each call creates a new runner with the current
            // licence.
            return new HydrologyHydraulicsRunner(DomainDataSet, OwnerWindow,License);
          
        }

        #endregion

        private void DeleteTempFiles()
        {
            // Deletes the input, map index and both result files, for the active scenario only.
            // File.Delete does nothing when a file is absent.
            File.Delete(SWMMResultDataConnection.InputFileName(DomainDataSet, DomainDataSet.ScenarioManager.ActiveScenarioID));
            File.Delete(SWMMResultDataConnection.MapIndexFileName(DomainDataSet, DomainDataSet.ScenarioManager.ActiveScenarioID));
            File.Delete(SWMMResultDataConnection.ResultFileName(DomainDataSet, DomainDataSet.ScenarioManager.ActiveScenarioID));
            File.Delete(SWMMResultDataConnection.ResultFileName2(DomainDataSet, DomainDataSet.ScenarioManager.ActiveScenarioID));
        }

        #region "Indicator and progress forms"
        private DelayIndicatorForm OpenNewDelayIndicatorForm(string message)
        {
            DelayIndicatorForm form = new DelayIndicatorForm(message);
            form.StartPosition = FormStartPosition.CenterScreen;
            FormLibrary.Show(form, OwnerWindow);
            form.Refresh();
            // Refresh and DoEvents let the form paint before the caller starts blocking work on
            // the UI thread.
            Application.DoEvents();

            return form;
        }

        private EyeCandyProgressForm OpenEyeCandyProgressForm(IProcessInProgress process)
        {
            // The form is given the process, and is shown owned by OwnerWindow as in
            // OpenNewDelayIndicatorForm.
            EyeCandyProgressForm form = new EyeCandyProgressForm(process);
            FormLibrary.Show(form, OwnerWindow);
            form.Refresh();
            Application.DoEvents();

            return form;
        }
        #endregion

        #region "EPA SWMM native procedures"

        private bool CreateInpFile(SwmmCompatibilityEnum compatMode, IDomainDataSet dataSet, string inpFileName, IHydrologyHydraulicsRunner hhRunner, string mapFileName, Framework.Manager.IUserNotificationManager amanagerUserNotifications, IDictionary anumericFormatterMap, object aobjectOwnerWindow, out IList userNotifications, out IList<LIDResult> lidResultFiles)
        {
            // Assigned first so that the out parameter holds an empty list on every failure path.
            lidResultFiles = new List<LIDResult>();

            GarvivikSwmmInputBuilder swmmBuilder = m_BuilderBuilder.BuildSwmmInputBuilder(NumericalEnginePath, (DynamicDomainDataSet)dataSet, hhRunner, true, amanagerUserNotifications, anumericFormatterMap, aobjectOwnerWindow, UnitSystemIndex, SWMMReportingFlowUnit);
            // Calculation always uses SI units, whatever unit system is used for display.
            swmmBuilder.SetCalculationUnitSystem(UnitConversionManager.UnitSystemIndex.Si);
            // CurrentSwmmVersion writes a Bentley compute file; any other mode writes an EPA
            // compute file.
            swmmBuilder.SwmmInputFile.SwmmFileType = compatMode == SwmmCompatibilityEnum.CurrentSwmmVersion ? Syrofen.SwmmInputBuilder.SwmmInputFile.SwmmFileTypeEnum.ComputeFile_Bentley : Syrofen.SwmmInputBuilder.SwmmInputFile.SwmmFileTypeEnum.ComputeFile_EPA;

            try
            {
                userNotifications = swmmBuilder.BuildFile(inpFileName);
                // The map file is written before the error check, so it exists even when false is
                // returned.
                WriteMapFile(mapFileName, swmmBuilder);
                if (HasErrorMessages(userNotifications))
                {
                    CSDNumericalEngine_ValidationFailed(this, EventArgs.Empty);
                    return false;
                }
                lidResultFiles = swmmBuilder.LIDsWithOutputFiles;
                return true;
            }
            catch (EngineCancelException ex)
            {
                // A cancel raises the cancelled event, sets an empty notification list and
                // rethrows so the caller stops.
                CSDNumericalEngine_CalculationCancelled(this, EventArgs.Empty);
                userNotifications = new ArrayList();
                throw ex;
            }
            catch
            {
                // Any other exception becomes a false result that carries the notifications the
                // builder collected up to that point.
                userNotifications = swmmBuilder.UserNotificationList;
                CSDNumericalEngine_ValidationFailed(this, EventArgs.Empty);
                return false;
            }
        }

        private void WriteMapFile(string mapFileName, ISwmmRunoffFileBuilder builder)
        {
            // The runoff builder supplies only node and catchment maps, so empty tables stand in
            // for links and element codes.
            WriteMapFile(mapFileName, builder.NodePositionMap, new Hashtable(0), builder.CatchmentPositionMap, new Hashtable());
        }

        private void WriteMapFile(string mapFileName, GarvivikSwmmInputBuilder builder)
        {
            WriteMapFile(mapFileName, builder.NodeTable, builder.LinkTable, builder.CatchmentTable, builder.ElementCodes);
        }

        private void WriteMapFile(string mapFileName, IDictionary nodeTable, IDictionary linkTable, IDictionary catchmentTable, IDictionary elementCodes)
        {
            SwmmNetworkMapReaderWriter mapGenerator = new SwmmNetworkMapReaderWriter();
            mapGenerator.WriteMapFile(mapFileName, nodeTable, linkTable, catchmentTable, elementCodes);
        }

        private bool CheckCancelled(IProcessInProgress process, EyeCandyProgressForm aform, CalculationStepProgressEventArgs e, IEngineFeedback engineFeedback)
        {
            // Returns true only when a progress form exists and a SWMMProcess reports
            // cancellation; it then also sets e.Cancel and closes the form.
            if (aform != null && process is V2005_1.SWMM5.Domain.SWMMProcess && ((V2005_1.SWMM5.Domain.SWMMProcess)process).ProcessCancelled)
            {
                e.Cancel = true;
                aform.Close();
                return true;
            }
            else if (process != null && engineFeedback != null)
                e.Cancel = engineFeedback.IsCanceled;
            return false;
        }

        private SWMMFacade.SWMMEngineResult RunInpWithSeparateProcess(ISwmmPuter swmmPuter, string inpFileName, string rptFileName, string outFileName,double durationInDays, IEngineFeedback engineFeedback, bool showStatus)
        {
            IProcessInProgress process = engineFeedback.ProcessInProgress;

            int originalMin = 0;
            int originalMax = 100;
            // Only an active EyeCandyProgressForm is reused: its range is saved, set to 0–100 for
            // the run and restored afterwards.
            EyeCandyProgressForm activeForm = Form.ActiveForm as EyeCandyProgressForm;
            if (showStatus && activeForm != null)
            {
                originalMin = activeForm.ProgressBar.Minimum;
                originalMax = activeForm.ProgressBar.Maximum;
                activeForm.ProgressBar.Minimum = 0;
                activeForm.ProgressBar.Maximum = 100;
            }

            // The facade polls this delegate for cancellation; without feedback it never cancels.
            Func<bool> isCancelledDelegate;
            if (null != engineFeedback)
            {
                isCancelledDelegate = () => engineFeedback.IsCanceled;
            }
            else
            {
                isCancelledDelegate = () => false;
            }

            SWMMFacadeWithProcess swmmFacade = new SWMMFacadeWithProcess(swmmPuter, process, isCancelledDelegate);
            // AllSteps updates progress at every step, unlike the day or hour granularity in
            // RunNetworkInp.
            SWMMFacade.SWMMEngineResult result = swmmFacade.ComputeSwmmFile(inpFileName, rptFileName,
                outFileName, SWMMFacade.UpdateTypeEnum.AllSteps, durationInDays);
            if (showStatus && activeForm != null)
            {
                activeForm.ProgressBar.Minimum = originalMin;
                activeForm.ProgressBar.Maximum = originalMax;
            }

            // A cancel becomes EngineCancelException with localized text, while an Error result is
            // returned without an exception.
            if (result == SWMMFacade.SWMMEngineResult.Cancelled)
            {
                throw new EngineCancelException(TextManager.Current["UserCancelled"]);
            }

            return result;
        }

        private SWMMFacade.SWMMEngineResult RunNetworkInp(ISwmmPuter puter, string inpFileName, string rptFileName, string outFileName, double durationInDays, bool showStatus)
        {
            // The facade doubles as the process that its own progress form watches.
            SWMMFacadeAsProcess swmmFacade = new SWMMFacadeAsProcess(puter);
            EyeCandyProgressForm progressForm = null;
            if (showStatus)
            {
                progressForm = OpenEyeCandyProgressForm(swmmFacade);
                progressForm.ProgressBar.Maximum = 100;
                progressForm.ProgressBar.Minimum = 0;
            }
            SWMMFacade.SWMMEngineResult result = swmmFacade.ComputeSwmmFile(inpFileName, rptFileName,
                outFileName, durationInDays > 2 ? SWMMFacade.UpdateTypeEnum.EveryDay : SWMMFacade.UpdateTypeEnum.EveryHour, durationInDays);
            if (showStatus)
            {
                progressForm.Close();
                // Closes every form that FormManager manages, not only the progress form.
                FormManager.Current.CloseAll();
            }
            // Errors and cancels are shown as warnings (an error not under unit tests, as 107's export
            // shows its failure). The result is still returned so the caller can act on it.
            if (result == SWMMFacade.SWMMEngineResult.Error && !TestUnitPermission.IsTestUnitRunning())
                MessageBoxLibrary.ShowWarning((IWin32Window)OwnerWindow, TextManager.Current["hmts.SWMMExportFailed"], String.Empty);
            else if (result == SWMMFacade.SWMMEngineResult.Cancelled)
                MessageBoxLibrary.ShowWarning((IWin32Window)OwnerWindow, TextManager.Current["SwmmCalcCanceled"], TextManager.Current["SwmmCalcCanceledTitle"]);
            return result;
        }

        #endregion

        #region "Hydrology Validation"
        private bool RunHydrology(IHydrologyHydraulicsRunner hhRunner, IScenario ascenario,
            DomainNetworkElementInput ainputDomain, SupportElementElementInput ainputSupport)
        {
            // With no runner there is nothing to check, so hydraulics may proceed.
            if (hhRunner == null)
                return true;

            bool hydrologyResults = true;

            bool hasHydrologyResults = hhRunner.CatchmentCalculator.HasHydrologyResults(); // Check to see if we already have hydrology results
            bool isCurrent = false;
            bool alreadyChecked = false;
            // When results exist and computing is not forced, they are checked once; current
            // results return at once, and alreadyChecked prevents a second check below.
            if (hasHydrologyResults && !ComputeHydrology)
            {
                isCurrent = hhRunner.CatchmentCalculator.CheckHydrology(ascenario.Id);
                alreadyChecked = true;
                if (isCurrent)
                    return hydrologyResults;
            }

            if (!hasHydrologyResults)
            {
                bool hydCalcResult = false;
                try
                {
                    // The hydrology-only flag is passed here, while the recalculation below passes
                    // an empty argument array.
                    hydCalcResult = hhRunner.CatchmentCalculator.Calculate(null, UserNotifications, ComputeHydrologyOnly);
                }
                catch (EngineWarningsException)
                {
                    // Warnings alone count as a successful calculation.
                    hydCalcResult = true;
                }
                if (!hydCalcResult) // Try to Calculate calculate Hydrology if there are no current results
                {
                    // A failure caused by cancellation skips validation; the final check still
                    // returns false through ProcessCancelled.
                    if (!hhRunner.CatchmentCalculator.ProcessCancelled)
                    {
                        ValidateHydrology(ascenario,ainputDomain,ainputSupport,hhRunner);
                        hydrologyResults = false;
                    }
                }
                else if (hhRunner.CatchmentCalculator.ProcessCancelled)
                {
                    hydrologyResults = false;
                }
            }
            else // if we have a calcuation results, check to see if the scenario is up to date
            {
                if (!alreadyChecked)
                {
                    isCurrent = hhRunner.CatchmentCalculator.CheckHydrology(ascenario.Id);
                }
                // ComputeHydrologyOverride forces recalculation even when the results are current.
                if (!isCurrent || ComputeHydrologyOverride)
                {
                    bool hydCalcResult = false;
                    try
                    {
                        hydCalcResult = hhRunner.CatchmentCalculator.Calculate(null, UserNotifications, new object[] { });
                    }
                    catch (EngineWarningsException)
                    {
                        hydCalcResult = true;
                    }
                    if (!hydCalcResult && !hhRunner.CatchmentCalculator.ProcessCancelled) // Try to Calculate calculate Hydrology if results are not up to date
                    {
                        ValidateHydrology(ascenario,ainputDomain,ainputSupport,hhRunner);
                        hydrologyResults = false;
                    }
                }
            }
            // Cancellation at any stage yields false, even when results were produced.
            if (hydrologyResults && !hhRunner.CatchmentCalculator.ProcessCancelled)
                return true;
            else
                return false;
        }

        private void ValidateHydrology(IScenario ascenario, DomainNetworkElementInput ainputDomain, SupportElementElementInput ainputSupport, IHydrologyHydraulicsRunner hhRunner)
        {
            if (!IsBatchRun) 
            {
                // In a batch run earlier hydrology validation notifications are kept; otherwise
                // those for the active scenario are removed first.
                UserNotifications.RemoveRange("HydrologyValidationSource", DomainDataSet.ScenarioManager.ActiveScenarioID);
            }

         

            // Validation uses the calculation options of the given scenario.
            DataValidation validation = new DataValidation(ainputDomain, ainputSupport, hhRunner, GetCurrentCalculationOptions(ascenario), UserNotifications, NumericFormatterMap, OwnerWindow, License);
            validation.CreateStatusForm(" ");
            validation.ShowStatus();
            validation.ValidateCatchments(); 
            validation.CloseStatus();
            
            // A false status report raises ValidationFailed after the validation object has been
            // disposed.
            bool statusReport = validation.ShowStatusReport();

            validation.Dispose();

        
            if(!statusReport)
              CSDNumericalEngine_ValidationFailed(this, EventArgs.Empty);
        }

        #endregion

        #region "Helper methods"
        private bool HasErrorMessages(IList userNotifications)
        {   
            // Stops at the first Error-level item; an empty list gives false, and every item must
            // be an IUserNotification.
            for (int i = 0; i < userNotifications.Count; i++)
            {
                IUserNotification userNotification = (IUserNotification)userNotifications[i];
                if (userNotification.Level == NotificationLevel.Error)
                    return true;
            }
            return false;
        }

        private double DetermineSimulationDurationInDays(IDomainDataSet dataSet, int scenarioId)
        {
            IScenario scenario = (IScenario)dataSet.ScenarioManager.Element(scenarioId);
            ICalculationOptions calcOpts = GetCurrentCalculationOptions(scenario);

            // User-defined duration reads the stored value, while any other mode derives it from
            // the start and end settings.
            DurationTypeEnum durationMode = (DurationTypeEnum) calcOpts.CalculationOptionsField("DurationType").GetValue(calcOpts.Id);
            if (durationMode == DurationTypeEnum.UserDefinedDuration)
            {
                IUnitizedField field = (IUnitizedField)calcOpts.CalculationOptionsField("EpsType_Duration");
                // Setting the working unit to days makes GetDoubleValue return days whatever the
                // stored unit.
                field.WorkingUnitIndex = UnitConversionManager.Current.UnitIndexFor(Unit.Days);
                return field.GetDoubleValue(calcOpts.Id);
            }
            else
            {
                DateTime baseDate = (DateTime)calcOpts.CalculationOptionsField("BaseDate").GetValue(calcOpts.Id);
                DateTime analysisStartTime = (DateTime)calcOpts.CalculationOptionsField("AnalysisStartTime").GetValue(calcOpts.Id);
                // Only the hour, minute and second of the time fields are used. Example: a start
                // of day 1 at 06:00 and an end of day 3 at 18:00 give 2.5 days.
                DateTime analysisStartDateTime = baseDate.Add(new TimeSpan(analysisStartTime.Hour, analysisStartTime.Minute, analysisStartTime.Second));

                DateTime analysisEndDate = (DateTime)calcOpts.CalculationOptionsField("SwmmCalcOptionsType_AnalysisEndDate").GetValue(calcOpts.Id);
                DateTime analysisEndTime = (DateTime)calcOpts.CalculationOptionsField("SwmmCalcOptionsType_AnalysisEndTime").GetValue(calcOpts.Id);
                DateTime analysisEndDateTime = analysisEndDate.Add(new TimeSpan(analysisEndTime.Hour, analysisEndTime.Minute, analysisEndTime.Second));

                TimeSpan timeSpan = analysisEndDateTime - analysisStartDateTime;

                // An end before the start gives a negative duration.
                return timeSpan.TotalDays;     
            }
        }

        ICalculationOptions GetCurrentCalculationOptions(IScenario ascenario)
        {
                   // The engine name picks which options manager and which of the scenario's
                   // option IDs are used.
                   IModelingElementManager calcOptionsManager = ascenario.Manager.DomainDataSet.ScenarioManager.CalculationOptionsManager(DynamicDomainHelper.GetCalcOptionEngineName(DomainDataSet));
            int currentOptionID = ascenario.CalculationOptionsID(DynamicDomainHelper.GetCalcOptionEngineName(DomainDataSet));
            IModelingElement currentCalcOption = calcOptionsManager.Element(currentOptionID);
            return (ICalculationOptions)currentCalcOption;
        }

        private bool IsBatchRun
        {
            get
            {
                return m_boolIsBatchRun;
            }
            set
            {
                m_boolIsBatchRun = value;
            }
        }

        /// <summary>
        /// Checks existence first, so missing files are skipped.
        /// </summary>
        private void DeleteFile(string fileName)
        {
                if (File.Exists(fileName))
                    File.Delete(fileName);
        }

        /// <summary>
        /// Virtual so a derived engine can supply its own input objects; the default wraps the
        /// given data set.
        /// </summary>
        protected virtual DomainNetworkElementInput NewDomainNetworkElementInput(IDomainDataSet adataset)
        {
            DomainNetworkElementInput ainputDomain = new DomainNetworkElementInput(adataset);
            return ainputDomain;
        }

        protected virtual SupportElementElementInput NewSupportElementElementInput(IDomainDataSet adataset)
        {
            SupportElementElementInput ainputSupport = new SupportElementElementInput(adataset);
            return ainputSupport;
        }

        /// <summary>
        /// Returns the value stored by SetLicensingInfo, or null before that call.
        /// </summary>
        private License License
        {
            get { return m_license; }
        }
        #endregion
    }
}
