/*
 * Runs the gradually varied flow compute for the active storm sewer scenario as a set of overrides
 * on the compute-action base class. The checks in AllowCompute can block the run by product or
 * license. ComputeImpl may first offer to create a new physical alternative for design runs, then
 * runs the "GVFEngine" numerical engine on the active scenario behind a progress form.
 * ComputeCompleted refreshes the active time step and, for design runs, adds a tractive-stress
 * warning, refreshes conduit descriptions, syncs the drawing layout and may open the calculation
 * summary. PostProcessingSolve adds a gutter solve. The only state shared across these steps is
 * the design flag set in ComputeCompleted and the active scenario ID held by the base class.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using Syrofen.Calculations.Melrevik.Domain;
using Syrofen.Calculations.GVFSolver;
using Syrofen.Calculations.Support;
using Syrofen.Drawing.Control.Support.Actions;
using Syrofen.Drawing.Control.Support.Actions.Analysis;
using Syrofen.Drawing.Domain;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Framework.Support.Actions;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.StormSewerProduct.Application;
using Syrofen.StormSewer.Application;
using Syrofen.Framework.Windows.Forms.Grid;
using Syrofen.Domain.ModelingObjects;
using Syrofen.LicensingFacade;
using Syrofen.Calculations.GravityDerived;
using Syrofen.Network;

namespace Syrofen.StormSewerProduct.Support.Actions.Analysis.Calculations
{
    /// <summary>
    /// Binds the base compute pipeline to the GVF engine and to the "IxsalioProductEngine"
    /// calculation options, which hold both the time analysis type and the GVF calculation type.
    /// </summary>
    public class GVFComputeAction : ComputeStormSewerScenarioActionBase
    {

        #region Constructor

        /// <summary>
        /// The fixed name "GVFComputeAction" is handed to the base together with the scenario ID,
        /// message handler, batch flag and compute state, so every instance computes the scenario
        /// it was built for.
        /// </summary>
        public GVFComputeAction(IQueryApplicationState applicationState, int activeScenarioID,
            IMessageHandler messageHeandler, bool isBatchRun, IQueryComputeApplicationState queryComputeApplicationState, IAnimationOptionsControlModel animationOptionsControlModel)
            : base("GVFComputeAction", applicationState, activeScenarioID, messageHeandler, isBatchRun, queryComputeApplicationState)
        {
            AnimationOptionsControlModel = animationOptionsControlModel;
        }
        #endregion //Constructor


        #region Properties
        /// <summary>
        /// Starts false, is reset to false on each ComputeCompleted and becomes true only when the
        /// scenario's GvfCalculationType option equals Design, so callers should read it after
        /// completion.
        /// </summary>
        public bool IsDesignScenario { get; private set; }
        #endregion //Properties


        #region ComputeActionBase Implementation


        /// <summary>
        /// Checks if applications able to compute based on conditions
        /// </summary>
        protected override bool AllowCompute(IDomainProject project)
        {
            IDomainElementManager elemMgr = project.DomainDataSet.DomainElementManager((int)DomainElementType.CatchBasinElementManager);
            int networkNodeCount = elemMgr.Count;
            IScenario scenario = project.DomainDataSet.ScenarioManager.Element(ActiveScenarioID) as IScenario;
            IDomainApplicationModel applicationModel = (IDomainApplicationModel)project.ProjectManager.ApplicationModel;
            ((DefaultLicensedFeatureModel)applicationModel.LicensedFeatureSet).ExceedLicenseKey = "ExceededNumberOfInletsInLicense";
            // Stays null unless one of the product checks below refuses the numerical solver; only
            // its message key is used afterwards.
            IUserNotification userNotification = null;
            // One product value is always refused; the other is refused only when the active
            // license's product ID matches a specific value; all other products fall through with
            // no notification.
            switch ((HmiProductBeta)applicationModel.Description.HmiProduct)
            {
                case HmiProductBeta.FlowMaster:
                    userNotification = new CalculationUserNotification(2, NotificationLevel.Error, "NumericalSolverNotSupported", "PreCalculationSource", project.DomainDataSet.ScenarioManager.ActiveScenarioID, string.Empty, project.DomainDataSet.ScenarioManager.ActiveScenarioID, applicationModel.Description.LabelShort);
                    break;
                case HmiProductBeta.StormCAD:
                    License activeLicense = applicationModel.LicensedFeatureSet.GetActiveLicense();
                    ProductId productID = (ProductId)(activeLicense.Product.ID);
                    if (productID == ProductId.Suda)
                    {
                        userNotification = new CalculationUserNotification(2, NotificationLevel.Error, "SUDANumericalSolverNotSupported", "PreCalculationSource", project.DomainDataSet.ScenarioManager.ActiveScenarioID, string.Empty, project.DomainDataSet.ScenarioManager.ActiveScenarioID);
                    }
                    break;
            }
            // A refusal shows a warning box whose localized text is formatted with the short
            // product label, and returning false stops the compute before any engine work starts.
            if (userNotification != null)
            {
                MessageBoxLibrary.ShowWarning(TextManager.Current[userNotification.MessageKey, applicationModel.Description.LabelShort], applicationModel.Description.Label);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Records feature-usage marks for the gravity and pressure friction methods and for the
        /// catchment runoff methods used by the project.
        /// </summary>
        protected override void FeatureTrackCalculationOptions(IDomainProject project)
        {
            FeatureTrackGravityFrictionMethod(project);
            FeatureTrackPressureFrictionMethod(project);
            FeatureTrackRunoffMethods(project);
        }

        /// <summary>
        /// Adds nothing of its own; the solver feature-tracking data is exactly what the base class
        /// builds.
        /// </summary>
        protected override IDictionary<string, string> GetSolverFeatureTrackingUserData(IDomainProject project)
        {
            IDictionary<string, string> userData = base.GetSolverFeatureTrackingUserData(project);

            return userData;
        }

        /// <summary>
        /// Prompts, configures the engine, runs it on the active scenario and always closes the
        /// open forms, in that order.
        /// </summary>
        protected override void ComputeImpl(IQueryApplicationState queryApplicationState)
        {
            IDomainProject currentProject = queryApplicationState.QueryCurrentProject<IDomainProject>();
            IDomainApplicationModel appModel = queryApplicationState.QueryApplicationModel<IDomainApplicationModel>();

            // Only a Cancel result aborts, by throwing EngineCancelException; a No result still
            // computes, just without a new physical alternative.
            if(PromptForDesignAlternative(currentProject, "IxsalioProductEngine") == DialogResult.Cancel)
            {
                throw new EngineCancelException("PROMPTCANCEL");
            }

            // The engine is looked up by name and cast to concrete engine types, so a different
            // engine registered under "GVFEngine" fails here with a cast exception; it receives
            // the project's element identifier format and the active license before running.
            INumericalEngine numericalEngine = currentProject.DomainDataSet.NumericalEngine("GVFEngine");
            ((MelrevikNumericEngine)numericalEngine).ElementIdentifierFormat = (int)currentProject.Options.ElementIdentifierFormat;

            ((ILicensedNumericalEngine)numericalEngine).SetLicensingInfo(queryApplicationState.QueryApplicationModel<DomainApplicationModel>().LicensedFeatureSet.GetActiveLicense());
            // The run covers exactly one modeling element, the active scenario.
            ModelingElementCollection computeModelingElements = new ModelingElementCollection();
            computeModelingElements.Add(currentProject.DomainDataSet.ScenarioManager.Element(ActiveScenarioID));
            // The progress form takes its feedback from the engine-feedback object supplied by the
            // compute state.
            IProcessInProgress screenUpdate = QueryComputeApplicationState.QueryEngineFeedback<IProcessInProgress>();
            EyeCandyProgressForm progressForm = null;
            // In unit tests no owner window is passed, so the progress form is not parented to the
            // application's main window.
            if (!Syrofen.Support.Support.TestUnitPermission.IsTestUnitRunning())
            {
                progressForm = new EyeCandyProgressForm(screenUpdate, currentProject.ProjectManager.ApplicationModel.UserInterface.OwnerWindow);
            }
            else
            {
                progressForm = new EyeCandyProgressForm(screenUpdate);
            }

            // Lets the progress form close itself when the engine reports that it has finished.
            progressForm.CloseOnFinish = true;

            // Engine warning and fatal-error exceptions propagate unchanged to the caller.
            try
            {
                numericalEngine.Run(computeModelingElements);
            }
            catch (EngineWarningsException)
            {
                throw;
            }
            catch (EngineFatalErrorException)
            {
                throw;
            }
            finally
            {
                // Runs on success and on every exception, closing all forms held by the form
                // manager, the progress form included.
                FormManager.Current.CloseAll();
            }
        }

        private void CheckIfConduitFlowTravelTimeShouldBeIncludedInDesign(IDomainProject currentProject)
        {
            IProjectApplicationModel applicationModel = currentProject.ProjectManager.ApplicationModel;
            string xmlDocName = "IncludeConduitFlowTravelTimeInDesignOptions.xml";
            string xmlDocPath;

            xmlDocPath = Path.Combine(applicationModel.Description.LocalUserSettingsDirectory, xmlDocName);
            if (!System.IO.File.Exists(xmlDocPath))
            {
                xmlDocPath = Path.Combine(applicationModel.Description.CommonApplicationSettingsDirectory, xmlDocName);
            }
            
            if (!System.IO.File.Exists(xmlDocPath))
            {
                GVFNetwork.IncludeConduitFlowTravelTimeInDesign = false;
                return;
            }
            FileStream readFileStream = null;
            XmlReader reader = null;
            try
            {
                readFileStream = new FileStream(xmlDocPath, FileMode.Open, FileAccess.Read, FileShare.Read);
                reader = XmlReader.Create(readFileStream);

                while (reader.Read())
                {
                    if (reader.Name.Equals("CalculationOption"))
                    {
                        string att = reader.GetAttribute("IncludeConduitFlowTravelTimeInDesign");
                        if (att.Equals("true"))
                        {
                            GVFNetwork.IncludeConduitFlowTravelTimeInDesign = true;
                            return;
                        }
                        else
                        {
                            GVFNetwork.IncludeConduitFlowTravelTimeInDesign = false;
                            return;
                        }
                    }
                }
            }
            finally
            {
                if (readFileStream != null)
                {
                    readFileStream.Close();
                }
                if (reader != null)
                {
                    reader.Close();
                }
            }
        }

        /// <summary>
        /// Marks the scenario with the Compute status, passing false for the extra flag of the base
        /// overload.
        /// </summary>
        protected override void SetScenarioStatus(IQueryApplicationState queryApplicationState, int scenarioID)
        {
            SetScenarioStatus(queryApplicationState, scenarioID, ScenarioComputeStatus.Compute, false);
        }

        /// <summary>
        /// Result handling after a successful run; the design branch depends on the scenario's
        /// GvfCalculationType option.
        /// </summary>
        protected override void ComputeCompleted(IQueryApplicationState queryApplicationState)
        {
            DomainApplicationModel appModel = queryApplicationState.QueryApplicationModel<DomainApplicationModel>();
            // Refreshes the active time step for the GVF engine results before any design-specific
            // work.
            var updateActiveTimeStepAction = appModel.GetActionFactory<GraphicalActionFactory>().GetUpdateActiveTimeStepAction("GVFEngine");
            updateActiveTimeStepAction.Execute();
            IsDesignScenario = false;

            IScenario scenario = (IScenario)((IDomainProject)appModel.ProjectManager.CurrentProject).DomainDataSet.ScenarioManager.Element(ActiveScenarioID);
            // The options record is found through the scenario and then read through the
            // "IxsalioProductEngine" options manager; the same pair is used in
            // PromptForDesignAlternative.
            int svID = scenario.CalculationOptionsID("IxsalioProductEngine");
            ICalculationOptionsManager com = ((IDomainProject)appModel.ProjectManager.CurrentProject).DomainDataSet.ScenarioManager.CalculationOptionsManager("IxsalioProductEngine");
            IField calcTypeField = com.CalculationOptionsField("GvfCalculationType");
            int calcOoptionIndex = (int)calcTypeField.GetValue(svID);
            int asdAltID = scenario.AlternativeID("Physical");
            IAlternative physicalAlternative = (IAlternative)((IDomainProject)appModel.ProjectManager.CurrentProject).DomainDataSet.AlternativeManager("Physical").Element(asdAltID);
            string physicalAlternativeName = physicalAlternative.Label;

            // In Design mode the flag is set and the tractive-stress check runs, in batch runs as
            // well.
            if (calcOoptionIndex == (int)GVFCalculationType.Design)
            {
                IsDesignScenario = true;
                TestForTractiveInSewerGEMS(appModel.ProjectManager.CurrentProject as IDomainProject, appModel.Description.HmiProduct);
                // Batch runs skip the description refresh, which otherwise covers every conduit
                // ID, passes an empty second ID collection and sets all three boolean arguments to
                // true.
                if (!IsBatchRun)
                {
                    IDomainElementManager mgr = (appModel.ProjectManager.CurrentProject as IDomainProject).DomainDataSet.DomainElementManager((int)DomainElementType.ConduitElementManager);
                    appModel.GetActionFactory<StormSewerProductActionFactory>().GetUpdateConduitDescriptionAction(new DomainElementsChangedEventArgs(3, ElementChangeType.ElementsUpdated, mgr.ElementIDs(), new HmIDCollection(), appModel.ProjectManager.CurrentProject as IDomainProject), true, true, true).Execute();
                }
            }
            // The drawing layout is synchronized with the database only for design runs where a
            // surface reader is present, with a null progress indicator so no progress is shown.
            if (calcOoptionIndex == (int)GVFCalculationType.Design && DTMSurfaceReader != null)
            {
                ((Syrofen.Drawing.Control.Application.GraphicalParentFormModelBase)((StormSewerProductApplicationModel)appModel).ParentFormModel).LayoutController.SynchronizeWithDatabase(appModel.ProjectManager.CurrentProject as Syrofen.Drawing.Domain.IGraphicalProject, new Syrofen.Support.User.NullProgressIndicator());
            }
            // The summary opens only in interactive, non-test runs and only when the user option
            // CalculationSummary is on.
            if (!IsBatchRun && !Syrofen.Support.Support.TestUnitPermission.IsTestUnitRunning() && appModel.UserOptions.CalculationSummary)
            {
                appModel.GetActionFactory<StormSewerProductActionFactory>().GetOpenGVFCalculationSummaryAction(ActiveScenarioID).Execute();                
            }
        }

        /// <summary>
        /// The base post-processing runs first; the gutter solve for the active scenario follows
        /// and is told whether this is a batch run.
        /// </summary>
        protected override void PostProcessingSolve(IQueryApplicationState queryApplicationState)
        {
            base.PostProcessingSolve(queryApplicationState);
            DomainApplicationModel appModel = queryApplicationState.QueryApplicationModel<DomainApplicationModel>();
            appModel.GetActionFactory<StormSewerProductActionFactory>().GetGutterSolveAfterComputeAction(ActiveScenarioID, IsBatchRun).Execute();
        }

        /// <summary>
        /// Acts only when the product type code is 4 and the scenario's design alternative has
        /// tractive-stress design turned on, in which case it adds a warning notification.
        /// </summary>
        private void TestForTractiveInSewerGEMS(IDomainProject project, int productType)
        {
            if (productType == 4)
            {
                IField field = project.DomainDataSet.AlternativeManager((int)AlternativeType.DesignAlternative).SystemRecordField("Design_SystemIncludeTractiveStressDesign");
                // Uses the first design alternative ID returned for the active scenario; the same
                // ID is used as the notification's element ID.
                int systemDesignID = Syrofen.Domain.StormSewer.Library.StormSewerHelperLibrary.GetAlternativeIDsForScenario(project.DomainDataSet, project.DomainDataSet.ScenarioManager.ActiveScenarioID, AlternativeType.DesignAlternative)[0];
                if ((bool)field.GetValue(systemDesignID))
                {
                    CalculationUserNotification notification = new CalculationUserNotification(systemDesignID, NotificationLevel.Warning, ((MessageKeys)StormSewerProductMessageKeys.DesignerEngineTractiveInSewerUserNotificationWarning).ToString(), "DesignerEngineCalcError", systemDesignID, "", project.DomainDataSet.ScenarioManager.ActiveScenarioID);
                    // Inserting at index 0 places the tractive-stress warning first in the
                    // project's notification list.
                    project.UserNotificationManager.Insert(0, new object[] { notification });
                }
            }
        }

        /// <summary>
        /// The feature-tracking GUID recorded for this solver.
        /// </summary>
        protected override Guid SolverFeatureTrackingGUID
        {
            get { return FeatureTrackingGUIDs.EngineGVFRat; }
        }

        /// <summary>
        /// Returns Yes to compute as is, No to compute with the existing physical alternative, or
        /// Cancel to abort. Only design runs that are not steady state can prompt.
        /// </summary>
        DialogResult PromptForDesignAlternative(IDomainProject currentProject, string engineTypeName)
        {
            IScenario scenario = (IScenario)currentProject.DomainDataSet.ScenarioManager.Element(ActiveScenarioID);
            int activeSystemCalculationOptionsID = scenario.CalculationOptionsID(engineTypeName);

            ICalculationOptionsManager com = currentProject.DomainDataSet.ScenarioManager.CalculationOptionsManager(engineTypeName);
            IField calcOptionField = com.CalculationOptionsField("TimeAnalysisType");

            // Steady-state analyses skip the prompt entirely and proceed as Yes.
            if ((EpaNetEngine_TimeAnalysisTypeEnum)calcOptionField.GetValue(activeSystemCalculationOptionsID) == EpaNetEngine_TimeAnalysisTypeEnum.SteadyStateType) // do not prompt
            {
                return DialogResult.Yes;
            }

            IField calcTypeField = com.CalculationOptionsField("GvfCalculationType");
            int calcOoptionIndex = (int)calcTypeField.GetValue(activeSystemCalculationOptionsID);
            int asdAltID = scenario.AlternativeID("Physical");
            IAlternative physicalAlternative = (IAlternative)currentProject.DomainDataSet.AlternativeManager("Physical").Element(asdAltID);
            string physicalAlternativeName = physicalAlternative.Label;

            // Design mode asks whether to create a new physical alternative, naming the current
            // one in the question and the scenario in the caption.
            if (calcOoptionIndex == (int)GVFCalculationType.Design)
            {
                DialogResult result = MessageBoxLibrary.ShowQuestionWithCancel((System.Windows.Forms.IWin32Window)currentProject.ProjectManager.ApplicationModel.UserInterface.OwnerWindow, TextManager.Current["DesignQuestion", physicalAlternativeName], TextManager.Current["DesignCaption", scenario.Label]);
                IAlternativeManager altMan = currentProject.DomainDataSet.AlternativeManager("Physical");

                // The default name prefix is a localized text whose key is the alternative type
                // name plus "Alternative" in lower case, so a type named "Physical" gives the key
                // "physicalalternative"; the default name is then an untitled label made from that
                // prefix for this manager.
                string defaultPrefix = TextManager.Current[(altMan.AlternativeType().Name + "Alternative").ToLowerInvariant()];
                string defaultName = UntitledNameLibrary.NewElementLabel(defaultPrefix, altMan);
                switch (result)
                {
                    case DialogResult.Yes:
                        {
                            // The input box starts with the default name and limits input to 256
                            // characters.
                            using (InputBoxForm alternativeBox = new InputBoxForm(TextManager.Current["NewPhysicalAlternative"], TextManager.Current["AlternativeName"], defaultName, 256, null, true, false))
                            {
                                if (FormLibrary.ShowDialog(alternativeBox, currentProject.ProjectManager.ApplicationModel.UserInterface.OwnerWindow, false) == DialogResult.OK)
                                {
                                    // The new alternative is created from the current physical
                                    // alternative's ID, assigned to the scenario and made local
                                    // before its label is set, since the label field needs the new
                                    // ID; the added-alternative event and the dirty mark then
                                    // follow.
                                    int newAlternativeID = altMan.Add(asdAltID);
                                    scenario.AlternativeID("Physical", newAlternativeID);
                                    scenario.MakeAlternativeLocal((int)AlternativeType.PhysicalAlternative);
                                    IEditField nameField = (IEditField)altMan.ModelingElementField("Label");
                                    nameField.SetValue(newAlternativeID, alternativeBox.InputText);
                                    // send events:
                                    ((DomainApplicationModel)currentProject.ProjectManager.ApplicationModel).ScenarioEventChannel.NotifyAlternativeAdded(this, scenario.Id, newAlternativeID, altMan.AlternativeType().Id);
                                    ((IStormSewerProject)currentProject).MakeDirty();
                                    return DialogResult.Yes;
                                }
                                else
                                {
                                    // Dismissing the name box aborts the compute just as Cancel in
                                    // the question does.
                                    return DialogResult.Cancel;
                                }
                            }
                        }
                    case DialogResult.No:
                        return DialogResult.No;
                    case DialogResult.Cancel:
                        return DialogResult.Cancel;

                }
            }
            // Reached for every calculation type other than Design.
            return DialogResult.Yes;
        }

        /// <summary>
        /// Catchments are queried only when at least one exists, so a project with no catchments
        /// records no runoff marks.
        /// </summary>
        void FeatureTrackRunoffMethods(IDomainProject project)
        {
            IDomainElementManager catchmentManager = project.DomainDataSet.DomainElementManager((int)DomainElementType.CatchmentElementManager);
            if (catchmentManager.Count > 0)
            {
                // Pointing the field at the scenario's hydrologic alternative makes the filters
                // below compare values from that alternative.
                IField field = project.DomainDataSet.FieldManager.AlternativeField("RunoffMethodType", "Hydrologic", "Catchment", 0);
                IScenario scenario = project.DomainDataSet.ScenarioManager.Element(ActiveScenarioID) as IScenario;
                int hydAltID = scenario.AlternativeID("Hydrologic");
                ((IAlternativeField)field).ActiveAlternativeID = hydAltID;

                // A single filter is reused across the three queries and cleared between them so
                // that each query tests one value only.
                FilterContextCollection filter = new FilterContextCollection();
                bool hasRationalMethod = false;
                bool hasModRationalMethod = false;
                bool hasModRationalMethod_UK = false;

                // Catchments with runoff method value 4 decide the rational-method mark, value 5
                // decides the modified rational mark and value 1005 decides the UK modified
                // rational mark.
                filter.Add(field, ComparisonOperator.EqualTo, 4);
                // Each result collection is disposed right after its count is read.
                using (IHmIDDelayedCollection rationalMethod = catchmentManager.SelectElementIDs(new SortContextCollection(), filter))
                {
                    hasRationalMethod = rationalMethod.Count > 0;
                }

                filter.Clear();
                filter.Add(field, ComparisonOperator.EqualTo, 5);
                using (IHmIDDelayedCollection modRM = catchmentManager.SelectElementIDs(new SortContextCollection(), filter))
                {
                    hasModRationalMethod = modRM.Count > 0;
                }

                filter.Clear();
                filter.Add(field, ComparisonOperator.EqualTo, 1005);
                using (IHmIDDelayedCollection modRMUK = catchmentManager.SelectElementIDs(new SortContextCollection(), filter))
                {
                    hasModRationalMethod_UK = modRMUK.Count > 0;
                }

                // Each method found is marked once, whatever number of catchments uses it.
                if (hasRationalMethod)
                {
                    project.ProjectManager.ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.RunoffMethodType_RationalMethod);
                }
                if (hasModRationalMethod)
                {
                    project.ProjectManager.ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.RunoffMethodType_ModifiedRationalMethod);
                }
                if (hasModRationalMethod_UK)
                {
                    project.ProjectManager.ApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.RunoffMethodType_ModifiedRationalMethodUK);
                }
            }
        }
        #endregion //ComputeActionBase Implementation

        #region Private Properties
        private IAnimationOptionsControlModel AnimationOptionsControlModel { get; set; }

        #endregion //Private Properties
    }
}
