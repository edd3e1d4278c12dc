/*
 * Runs the active scenario through the numerical engine registered as "GVFPressureEngine" and
 * handles the steps before and after the run. AllowCompute first refuses certain product kinds and
 * license products with a warning box. ComputeImpl may ask whether design results should go into a
 * new physical alternative, then configures the engine with licensing, hydrology flags,
 * notifications and progress indicators, and runs it on a collection holding only the active
 * scenario. ComputeCompleted refreshes the active time step, marks the action as a design run when
 * the scenario's GvfCalculationType option is 1, and can show a calculation summary. The
 * feature-tracking overrides report the run duration and the friction methods.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Syrofen.Calculations.Zendadex.Domain;
using Syrofen.Domain;
using Syrofen.Framework.Application;
using Syrofen.Framework.Library;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Support.Support;
using Syrofen.Support.User;

namespace Syrofen.StormSewerProduct.Support.Actions.Analysis.Calculations
{
    /// <summary>
    /// Each instance is bound to the one scenario ID given to the base constructor, and every
    /// lookup here goes through ActiveScenarioID.
    /// </summary>
    public class GVFPressureComputeAction : ComputeStormSewerScenarioActionBase
    {
        /// <summary>
        /// These element type IDs select the conduit and orifice managers;
        /// PhysicalAlternativeTypeID is what MakeAlternativeLocal receives when a design
        /// alternative is created.
        /// </summary>
        private const int ConduitElementTypeID = 3;
        private const int OrificeElementTypeID = 14;
        private const int PhysicalAlternativeTypeID = 4;

        /// <summary>
        /// The animation model is stored only so that ComputeCompleted can hand it to the
        /// product-specific time-step update action.
        /// </summary>
        public GVFPressureComputeAction(IQueryApplicationState applicationState
            , int activeScenarioID
            , IMessageHandler messageHeandler
            , bool isBatchRun
            , IQueryComputeApplicationState queryComputeApplicationState
            , IAnimationOptionsControlModel animationOptionsControlModel)
            : base("GVFPressureComputeAction", applicationState, activeScenarioID, messageHeandler, isBatchRun, queryComputeApplicationState)
        {
            AnimationOptionsControlModel = animationOptionsControlModel;
        }

        /// <summary>
        /// Only ComputeCompleted sets this, and only to true when the calculation type flag is 1;
        /// nothing in this class sets it back to false.
        /// </summary>
        public bool IsDesignScenario { get; private set; }

        /// <summary>
        /// Returns false after showing a warning for three product kinds, and for storm sewer when
        /// the active license's product ID is one of the six listed; any other product or license
        /// ID lets the compute go ahead.
        /// </summary>
        protected override bool AllowCompute(IDomainProject project)
        {
            IDomainElementManager conduits = project.DomainDataSet.DomainElementManager(ConduitElementTypeID);
            int numOfPipeTypes = conduits.Count;

            IDomainElementManager orifices = project.DomainDataSet.DomainElementManager(OrificeElementTypeID);
            numOfPipeTypes += orifices.Count;

            IScenario activeScenario = project.DomainDataSet.ScenarioManager.Element(ActiveScenarioID) as IScenario;

            // Setting ExceedLicenseKey on the shared licensed feature set is a side effect that
            // remains after this method returns, even when the compute is refused.
            var casModel = project.ProjectManager.ApplicationModel as IDomainApplicationModel;
            ((ActiveLicenseFeatureModel)casModel.LicensedFeatureSet).ExceedLicenseKey = "ExceededNumberOfPipesInLicense";

            IUserNotification wrongEngineNotification = null;
            // The product kind is cast to the HmiProductBeta enum, so values outside the listed
            // cases leave the notification null and the method returns true.
            switch ((Syrofen.Support.Support.HmiProductBeta)casModel.Description.HmiProduct)
            {
                case Syrofen.Support.Support.HmiProductBeta.WaterDistribution:
                case Syrofen.Support.Support.HmiProductBeta.EpanetOnly:
                case Syrofen.Support.Support.HmiProductBeta.StormwaterManagement:
                    // The notification is created only to carry its message key; the warning below
                    // formats that key with the short product label.
                    wrongEngineNotification = new CalculationUserNotification(2, NotificationLevel.FatalError, "NumericalSolverNotSupported", "PreCalculationSource", project.DomainDataSet.ScenarioManager.ActiveScenarioID, String.Empty, project.DomainDataSet.ScenarioManager.ActiveScenarioID, casModel.Description.LabelShort);
                    break;
                // For storm sewer the outcome depends on the active license, so the license must
                // be resolvable at this point.
                case Syrofen.Support.Support.HmiProductBeta.StormSewer:
                    var license = casModel.LicensedFeatureSet.GetActiveLicense();
                    var productID = (LicensingFacade.ProductId)license.Product.ID;
                    switch (productID)
                    {
                        case LicensingFacade.ProductId.Bentley_SewerGEMS:
                        case LicensingFacade.ProductId.Bentley_SewerCAD:
                        case LicensingFacade.ProductId.StormGems:
                        case LicensingFacade.ProductId.Sewer8:
                        case LicensingFacade.ProductId.Bentley_StormCAD:
                        case LicensingFacade.ProductId.Storm8:
                            wrongEngineNotification = new CalculationUserNotification(2, NotificationLevel.FatalError, "NumericalSolverNotSupported", "PreCalculationSource", project.DomainDataSet.ScenarioManager.ActiveScenarioID, String.Empty, project.DomainDataSet.ScenarioManager.ActiveScenarioID, casModel.Description.LabelShort);
                            break;
                    }
                    break;
            }
            // The message is shown in a box titled with the product label and is not added to the
            // project's notification manager.
            if (wrongEngineNotification != null)
            {
                MessageBoxLibrary.ShowWarning(TextManager.Current[wrongEngineNotification.MessageKey, casModel.Description.LabelShort], casModel.Description.Label);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Tracks duration first, then the gravity and pressure friction methods; duration tracking
        /// does nothing while unit tests run.
        /// </summary>
        protected override void FeatureTrackCalculationOptions(IDomainProject project)
        {
            FeatureTrackDuration(project, project.ProjectManager.ApplicationModel as IDomainApplicationModel);
            FeatureTrackGravityFrictionMethod(project);
            FeatureTrackPressureFrictionMethod(project);
        }

        /// <summary>
        /// A Cancel from the design prompt becomes an EngineCancelException with the key
        /// PROMPTCANCEL; Yes and No both go on to run the engine.
        /// </summary>
        protected override void ComputeImpl(IQueryApplicationState queryApplicationState)
        {
            var currentProject = queryApplicationState.QueryCurrentProject<IDomainProject>();
            var applicationModel = queryApplicationState.QueryApplicationModel<IDomainApplicationModel>();

            if (PromptForDesignAlternative(currentProject, "IxsalioProductEngine") != DialogResult.Cancel)
            {
                // The direct cast throws InvalidCastException if the registered engine is not a
                // ZendadexNumericEngine.
                var gvfPressureEngine = (ZendadexNumericEngine)currentProject.DomainDataSet.NumericalEngine("GVFPressureEngine");
                gvfPressureEngine.ElementIdentifierFormat = (int)currentProject.Options.ElementIdentifierFormat;

                var licenseProvider = new PressureEngineLicenseProvider(applicationModel.LicensedFeatureSet.GetActiveLicense(),
                                                                        FeatureTrackingGUIDs.AnalysisCompute,
                                                                        FeatureTrackingGUIDs.AnalysisComputeSCADA);
                gvfPressureEngine.SetLicensingInfo(licenseProvider);

                // The same project option feeds both ComputeHydrology and
                // ComputeHydrologyOverride, so the two flags always agree for a run.
                bool computeHydrology = ((DomainProjectOptions)currentProject.Options).ComputeHydrology;
                // Without a user interface the engine keeps whatever owner window it already had.
                if (applicationModel.UserInterface != null)
                {
                    gvfPressureEngine.OwnerWindow = applicationModel.UserInterface.OwnerWindow;
                }
                gvfPressureEngine.ComputeHydrology = computeHydrology;
                gvfPressureEngine.ComputeHydrologyOverride = computeHydrology;
                gvfPressureEngine.UserNotifications = currentProject.UserNotificationManager;

                // The engine's Run takes a collection, and here it always holds exactly the active
                // scenario.
                var activeScenarios = new ModelingElementCollection();
                activeScenarios.Add(currentProject.DomainDataSet.ScenarioManager.Element(ActiveScenarioID));

                // The feedback object comes from the compute state passed to the constructor, and
                // the progress form below observes it.
                var processInProgress = QueryComputeApplicationState.QueryEngineFeedback<IProcessInProgress>();

                EyeCandyProgressForm statusIndicator = null;
                // While unit tests run, the progress form gets no owner window and both indicators
                // are null objects, so no dialog is parented to the application window.
                if (!Syrofen.Support.Support.TestUnitPermission.IsTestUnitRunning())
                {
                    statusIndicator = new EyeCandyProgressForm(processInProgress, currentProject.ProjectManager.ApplicationModel.UserInterface.OwnerWindow);
                    statusIndicator.CloseOnFinish = true;
                }
                else
                {
                    statusIndicator = new EyeCandyProgressForm(processInProgress);
                }

                IProgressIndicator computationProgressForm = null;
                if (!Syrofen.Support.Support.TestUnitPermission.IsTestUnitRunning())
                {
                    computationProgressForm = new ProgressIndicatorForm(true, currentProject.ProjectManager.ApplicationModel.UserInterface.OwnerWindow);
                }
                else
                {
                    computationProgressForm = new Syrofen.Support.User.NullProgressIndicator();
                }

                IProgressIndicator multiNetworkProgressForm = null;
                if (!Syrofen.Support.Support.TestUnitPermission.IsTestUnitRunning())
                {
                    multiNetworkProgressForm = new ProgressIndicatorForm(true, currentProject.ProjectManager.ApplicationModel.UserInterface.OwnerWindow);
                }
                else
                {
                    multiNetworkProgressForm = new Syrofen.Support.User.NullProgressIndicator();
                }

                // The multi-network indicator stays attached only for this run; the finally block
                // detaches it again.
                gvfPressureEngine.MultiNetworkProgressIndicator = multiNetworkProgressForm;
                gvfPressureEngine.UserNotifications = currentProject.UserNotificationManager;

                try
                {
                    // Any result connection still open for this scenario is closed before the run
                    // starts.
                    if (gvfPressureEngine.ResultDataConnection.IsActive(ActiveScenarioID))
                        gvfPressureEngine.ResultDataConnection.Close(ActiveScenarioID);
                    gvfPressureEngine.Run(activeScenarios);
                }
                catch (Syrofen.Calculations.Support.EngineWarningsException)
                {
                    throw;
                }
                finally
                {
                    // This runs after success and after failure: it completes both indicators,
                    // closes the multi-network one if it is a Form, detaches it from the engine,
                    // and then closes every form FormManager tracks.
                    computationProgressForm.Done();
                    multiNetworkProgressForm.Done();
                    if (multiNetworkProgressForm != null && multiNetworkProgressForm is Form)
                        (multiNetworkProgressForm as Form).Close();
                    gvfPressureEngine.MultiNetworkProgressIndicator = null;
                    multiNetworkProgressForm = null;

                    FormManager.Current.CloseAll();
                }
            }
            else
            {
                // Reached only when the design prompt returned Cancel, either from the question
                // box or from the alternative-name box.
                throw new Syrofen.Calculations.Support.EngineCancelException("PROMPTCANCEL");
            }
        }

        /// <summary>
        /// Always reports Success for the given scenario ID and passes false to the base overload,
        /// whatever the engine produced.
        /// </summary>
        protected override void SetScenarioStatus(IQueryApplicationState queryApplicationState, int scenarioID)
        {
            base.SetScenarioStatus(queryApplicationState, scenarioID
                , Syrofen.Framework.Application.ScenarioComputeStatus.Success
                , false);
        }

        /// <summary>
        /// Order matters here: the generic time-step update for the engine runs first, then the
        /// product-specific update that uses the animation model, and only after that the design
        /// and summary steps.
        /// </summary>
        protected override void ComputeCompleted(IQueryApplicationState queryApplicationState)
        {
            var applicationModel = queryApplicationState.QueryApplicationModel<DomainApplicationModel>();

            var updateActiveTimeStepAction = applicationModel.GetActionFactory<Syrofen.Drawing.Control.Support.Actions.GraphicalActionFactory>().GetUpdateActiveTimeStepAction("GVFPressureEngine");
            updateActiveTimeStepAction.Execute();

            var gvfPressureUpdateActiveTimeStepAction = applicationModel.GetActionFactory<StormSewerProductActionFactory>().GetGVFPressureUpdateActiveTimeStepAction(ActiveScenarioID, AnimationOptionsControlModel);
            gvfPressureUpdateActiveTimeStepAction.Execute();
            // Reads the same "IxsalioProductEngine" calculation options that
            // PromptForDesignAlternative used before the run.
            var activeScenario = (applicationModel.ProjectManager.CurrentProject as IDomainProject).DomainDataSet.ScenarioManager.Element(ActiveScenarioID) as IScenario;
            int calculationOptionsID = activeScenario.CalculationOptionsID("IxsalioProductEngine");
            var calcOpsManager = (applicationModel.ProjectManager.CurrentProject as IDomainProject).DomainDataSet.ScenarioManager.CalculationOptionsManager("IxsalioProductEngine");
            var gvfCalculationType = calcOpsManager.CalculationOptionsField("GvfCalculationType");
            int designFlag = (int)gvfCalculationType.GetValue(calculationOptionsID);

            int physicalAlternativeID = activeScenario.AlternativeID("Physical");
            var physicalAlternativeElement = (applicationModel.ProjectManager.CurrentProject as IDomainProject).DomainDataSet.AlternativeManager("Physical").Element(physicalAlternativeID);
            string physicalAlternativeLabel = physicalAlternativeElement.Label;

            // A flag value of 1 marks a design run; in that case, interactive runs also update the
            // descriptions of every conduit.
            if (designFlag == 1)
            {
                IsDesignScenario = true;
                if (!IsBatchRun)
                {
                    var linkManager = (applicationModel.ProjectManager.CurrentProject as IDomainProject).DomainDataSet.DomainElementManager(ConduitElementTypeID);
                    // The event arguments list all conduit IDs as updated, with an empty second ID
                    // collection.
                    applicationModel.GetActionFactory<StormSewerProductActionFactory>().GetUpdateConduitDescriptionAction(new DomainElementsChangedEventArgs(ConduitElementTypeID, ElementChangeType.ElementsUpdated, linkManager.ElementIDs(), new Syrofen.Support.Support.HmIDCollection(), applicationModel.ProjectManager.CurrentProject as IDomainProject), true, true, !IsBatchRun).Execute();
                }
            }

            // The summary appears only when all three hold: not a batch run, not under unit tests,
            // and the user option CalculationSummary is on.
            if (!IsBatchRun &&
                !Syrofen.Support.Support.TestUnitPermission.IsTestUnitRunning() &&
                applicationModel.UserOptions.CalculationSummary)
            {
                applicationModel.GetActionFactory<StormSewerProductActionFactory>().GetGVFPressureCalculationSummaryAction(ActiveScenarioID).Execute();
            }
        }

        protected override IDictionary<string, string> GetSolverFeatureTrackingUserData(IDomainProject project)
        {
            IDictionary<string, string> userData = base.GetSolverFeatureTrackingUserData(project);
            // The invariant culture keeps the decimal point fixed, so 24.5 hours is recorded as
            // "24.5" on any locale.
            userData.Add("Duration in hours", GetCalculationDurationInHours(project).ToString(System.Globalization.CultureInfo.InvariantCulture));
            return userData;
        }

        protected override Guid SolverFeatureTrackingGUID
        {
            get
            {
                return FeatureTrackingGUIDs.EngineGVFCon;
            }
        }

        /// <summary>
        /// Returns Yes at once when TimeAnalysisType is the EPS value, and also when the flag is
        /// not 1. Otherwise the user is asked whether to save the design into a new physical
        /// alternative: No returns No, and Cancel from either dialog returns Cancel.
        /// </summary>
        private DialogResult PromptForDesignAlternative(IDomainProject currentProject, string engineTypeName)
        {
            var currentScenario = currentProject.DomainDataSet.ScenarioManager.Element(ActiveScenarioID) as IScenario;
            int calculationOptionsID = currentScenario.CalculationOptionsID(engineTypeName);
            var calcOpsManager = currentProject.DomainDataSet.ScenarioManager.CalculationOptionsManager(engineTypeName);
            var timeAnalysisType = calcOpsManager.CalculationOptionsField("TimeAnalysisType");
            if ((EpaNetEngine_TimeAnalysisTypeEnum)timeAnalysisType.GetValue(calculationOptionsID) == EpaNetEngine_TimeAnalysisTypeEnum.EpsType)
            {
                return DialogResult.Yes;
            }
            var gvfCalculationType = calcOpsManager.CalculationOptionsField("GvfCalculationType");
            int designFlag = (int)gvfCalculationType.GetValue(calculationOptionsID);

            int physicalAlternativeID = currentScenario.AlternativeID("Physical");
            var physicalAlternativeElement = currentProject.DomainDataSet.AlternativeManager("Physical").Element(physicalAlternativeID);
            string physicalAlternativeLabel = physicalAlternativeElement.Label;

            if (designFlag == 1)
            {
                // Under unit tests the answer is fixed to No, so no alternative is created and the
                // run continues.
                DialogResult userResult;
                if (!Syrofen.Support.Support.TestUnitPermission.IsTestUnitRunning())
                {
                    userResult = MessageBoxLibrary.ShowQuestionWithCancel((System.Windows.Forms.IWin32Window)currentProject.ProjectManager.ApplicationModel.UserInterface.OwnerWindow,
                                                                          Syrofen.Support.Support.TextManager.Current["DesignQuestion", physicalAlternativeLabel],
                                                                          Syrofen.Support.Support.TextManager.Current["DesignCaption", currentScenario.Label]);
                }
                else
                {
                    userResult = DialogResult.No;
                }

                var alternativeManager = currentProject.DomainDataSet.AlternativeManager("Physical");
                // The text key is the alternative type name plus "Alternative", lowercased; a type
                // named Physical would give the key "physicalalternative".
                string savedAlternativeRootLabel = TextManager.Current[(alternativeManager.AlternativeType().Name + "Alternative").ToLowerInvariant()];
                // The default label offered in the input box is derived from that root text and
                // the alternative manager.
                string savedAlternativeLabel = UntitledNameLibrary.NewElementLabel(savedAlternativeRootLabel, alternativeManager);

                // Only Yes can fall through to the break and end with Yes, and only if the name
                // box returns OK.
                switch (userResult)
                {
                    case DialogResult.Yes:
                        using (var inputForm = new InputBoxForm(TextManager.Current["NewPhysicalAlternative"], TextManager.Current["AlternativeName"], savedAlternativeLabel, 256, null, true, false))
                        {
                            if (FormLibrary.ShowDialog(inputForm, currentProject.ProjectManager.ApplicationModel.UserInterface.OwnerWindow, false) == DialogResult.OK)
                            {
                                // Adds a new alternative, passing the current physical
                                // alternative's ID, and assigns it to the scenario as the Physical
                                // alternative in the next line.
                                int designAlternative = alternativeManager.Add(physicalAlternativeID);
                                currentScenario.AlternativeID("Physical", designAlternative);
                                // The new alternative is then made local to the scenario and
                                // labelled with the text the user typed.
                                currentScenario.MakeAlternativeLocal(PhysicalAlternativeTypeID);
                                var alternativeLabelField = alternativeManager.ModelingElementField("Label") as Syrofen.Support.Support.IEditField;
                                alternativeLabelField.SetValue(designAlternative, inputForm.InputText);

                                var applicationModel = currentProject.ProjectManager.ApplicationModel as DomainApplicationModel;
                                // Scenario listeners are told about the new alternative, and the
                                // project is then marked dirty so the change can be saved.
                                applicationModel.ScenarioEventChannel.NotifyAlternativeAdded(this, currentScenario.Id, designAlternative, alternativeManager.AlternativeType().Id);

                                (currentProject as Syrofen.StormSewer.Application.IStormSewerProject).MakeDirty();
                            }
                            else
                            {
                                return DialogResult.Cancel;
                            }
                        }
                        break;
                    case DialogResult.No:
                        return DialogResult.No;
                    case DialogResult.Cancel:
                        return DialogResult.Cancel;
                }
            }
            return DialogResult.Yes;
        }

        /// <summary>
        /// Uses the project's main numerical engine options rather than "IxsalioProductEngine";
        /// when TimeAnalysisType equals 1 it reads "EpsType_Duration" through the data-set
        /// overload, and otherwise it returns 0.
        /// </summary>
        private double GetCalculationDurationInHours(IDomainProject currentProject)
        {
            double totalDurationHours = 0.0;
            var scenario = currentProject.DomainDataSet.ScenarioManager.Element(ActiveScenarioID) as IScenario;
            int calculationOptionsID = scenario.CalculationOptionsID(currentProject.DomainDataSet.DomainDataSetType().GetMainNumericalEngineTypeName());
            var calcOpsManager = currentProject.DomainDataSet.ScenarioManager.CalculationOptionsManager(currentProject.DomainDataSet.DomainDataSetType().GetMainNumericalEngineTypeName());
            var timeAnalysisType = calcOpsManager.CalculationOptionsField("TimeAnalysisType");
            if ((int)timeAnalysisType.GetValue(calculationOptionsID) == 1)
            {
                totalDurationHours = GetCalculationDurationInHours(currentProject.DomainDataSet, "EpsType_Duration");
            }
            return totalDurationHours;
        }

        /// <summary>
        /// Skipped entirely while unit tests run, so no duration lookup happens in that case.
        /// </summary>
        private void FeatureTrackDuration(IDomainProject currentProject, IDomainApplicationModel applicationModel)
        {
            if (Syrofen.Support.Support.TestUnitPermission.IsTestUnitRunning())
            {
                return;
            }
            double totalDurationHours = GetCalculationDurationInHours(currentProject);
            FeatureTrackingLibrary.GetDurationFeatureTrackingGUID(totalDurationHours, (Syrofen.Support.Support.HmiProductBeta)applicationModel.Description.HmiProduct);
        }

        /// <summary>
        /// Set only in the constructor; used only when ComputeCompleted builds the time-step update
        /// action.
        /// </summary>
        private IAnimationOptionsControlModel AnimationOptionsControlModel { get; set; }
    }
}
