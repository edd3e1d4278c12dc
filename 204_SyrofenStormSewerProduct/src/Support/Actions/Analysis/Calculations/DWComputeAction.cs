/*
 * Runs the dynamic numerical engine on one scenario, either as a full hydraulic compute or as a
 * hydrology-only pass, and plugs into the compute steps of the base action. AllowCompute acts as
 * the gate: it rejects products, licenses, engines or catchment setups that cannot run, and shows
 * a warning for each rejection. ComputeImpl configures the engine and runs it. It turns any
 * fatal-level user notification into an exception. PostProcessingSolve then computes gutters.
 * SetScenarioStatus and ComputeCompleted stamp the run time and decide which summary, message or
 * cleanup follows. The hydrology-only flag is fixed at construction, and every step reads it.
 */
using System;
using System.Collections.Generic;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.CivilStorm.Calculations;
using Syrofen.Domain;
using Syrofen.Domain.LibraryObjects;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.StormSewer;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Framework.Support.Actions;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.LicensingFacade;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.NumericalMethods;
using Syrofen.Support.User;
using Syrofen.StormSewerProduct.Application;
using Syrofen.StormSewerProduct.Support.Actions.Reports;
using Syrofen.StormSewerProduct.Support.EditorModel.Components.DTM;
using Syrofen.Calculations.Support;

namespace Syrofen.StormSewerProduct.Support.Actions.Analysis.Calculations
{
    /// <summary>
    /// Compute action for the dynamic engine. The constructor fixes the hydrology-only mode, and
    /// the overrides below branch on it at validation, run and completion time.
    /// </summary>
    public class DWComputeAction : ComputeStormSewerScenarioActionBase
    {
        #region Constructor
        //--------------------------------------------------------------------------------------------------
        public DWComputeAction(IQueryApplicationState queryApplicationState, int scenarioID, IMessageHandler messageHandler, bool computeHydrologyOnly, bool isBatchRun)
            : base("DWComputeAction", queryApplicationState, scenarioID, messageHandler, isBatchRun, null)
        {
            // Stored once here and never changed later, so one action instance is either a full
            // compute or a hydrology-only compute for its whole life.
            ComputeHydrologyOnly = computeHydrologyOnly;
        }
        //--------------------------------------------------------------------------------------------------
        #endregion

        #region ComputeStormSewerScenarioActionBase Methods
        //--------------------------------------------------------------------------------------------------
        protected override bool AllowCompute(IDomainProject project)
        {
            // Limit the maximum number of network elements to compute based upon the product license.
            IDomainApplicationModel dwStormApplicationModel = (IDomainApplicationModel)project.ProjectManager.ApplicationModel;

            ((DefaultLicensedFeatureModel)dwStormApplicationModel.LicensedFeatureSet).ExceedLicenseKey = "ExceededNumberOfLinksInLicense";

            // The active engine name is read up front because both the hydrology-only engine check
            // and the EPA runoff check below compare against it.
            String sEngineName = ActiveEngineLibrary.GetActiveNumericalEngineName(project.DomainDataSet, ActiveScenarioID);

            // Product and license restrictions apply only to full computes. A hydrology-only
            // request skips this block and is judged by the engine checks further down instead.
            if (!ComputeHydrologyOnly)
            {
                // Stays null unless the product or license is rejected. The null test after the
                // switch decides whether the compute is refused.
                IUserNotification userNotification = null;

                // Products not listed here, and PondPack licenses not listed in the inner switch,
                // leave the notification null and pass this gate.
                switch ((HmiProductBeta)dwStormApplicationModel.Description.HmiProduct)
                {
                    case HmiProductBeta.FlowMaster:
                    case HmiProductBeta.ChannelModeller:
                    case HmiProductBeta.GradualVariedFlow:
                        // Only the message key of this notification is used below, to build the
                        // warning text. The product's short label fills the text's placeholder.
                        userNotification = new CalculationUserNotification(2, NotificationLevel.FatalError, "NumericalSolverNotSupported", SourceKeys.PreCalculation, project.DomainDataSet.ScenarioManager.ActiveScenarioID, String.Empty, project.DomainDataSet.ScenarioManager.ActiveScenarioID, dwStormApplicationModel.Description.LabelShort);
                        break;

                    case HmiProductBeta.PondPack:
                        // For PondPack the decision moves from the product to the active license.
                        // Only the dynamic-wave license variants listed below are refused.
                        ILicense license = dwStormApplicationModel.LicensedFeatureSet.GetActiveLicense();

                        switch ((ProductId)license.Product.ID)
                        {
                            case ProductId.StormSewerDW:
                            case ProductId.StormSewerDW_PW:
                            case ProductId.StormSewerDW_CAD:
                            case ProductId.StormSewerDW_CAD_PW:
                            case ProductId.StormSewerDW_NWBuilder:
                            case ProductId.StormSewerDW_LoadBuilder:
                                userNotification = new CalculationUserNotification(2, NotificationLevel.FatalError, "SUDANumericalSolverNotSupported", SourceKeys.PreCalculation, project.DomainDataSet.ScenarioManager.ActiveScenarioID, String.Empty, project.DomainDataSet.ScenarioManager.ActiveScenarioID);
                                break;
                        }
                        break;
                }

                if (userNotification != null)
                {
                    // The same short label is passed again as the format argument, so the shown
                    // text matches the notification that was built.
                    MessageBoxLibrary.ShowWarning(TextManager.Current[userNotification.MessageKey, dwStormApplicationModel.Description.LabelShort], dwStormApplicationModel.Description.Label);

                    return false;
                }
            }

            IScenario scenario = (IScenario)project.ScenarioManager.Element(ActiveScenarioID);

            IField field = project.DomainDataSet.ScenarioManager.CalculationOptionsManager("IxsalioProductEngine").CalculationOptionsField("HmiActiveSubNumericalEngine");

            // Hydrology-only compute is accepted only when one of three named engines is active.
            // For example, with any other engine name active, this branch records a fatal
            // notification and refuses the run.
            if (ComputeHydrologyOnly && sEngineName != "CivilStormDynamicEngine" && sEngineName != "SwmmEngine" && sEngineName != "GVFPressureEngine")
            {
                // The three engine display names are passed as message arguments, with no units
                // and empty formats, so the notification text can list the engines that are
                // supported.
                IUserNotification userNotification = new CalculationUserNotification(2, NotificationLevel.FatalError, "HydrologyCalculationsNotSupported", SourceKeys.HydrologyValidation, ActiveScenarioID, string.Empty, ActiveScenarioID,
                    new object[] { TextManager.Current["hmiactivesubnumericalengine_civilstormdynamicengine"], TextManager.Current["hmiactivesubnumericalengine_swmmengine"], TextManager.Current["hmiactivesubnumericalengine_gvfpressureengine"] }, new Unit[3] { Unit.None, Unit.None, Unit.None }, new string[3] { string.Empty, string.Empty, string.Empty });

                System.Collections.IList userNotifications = new System.Collections.ArrayList();
                userNotifications.Add(userNotification);
                UserNotificationManager userNotificationManager = (UserNotificationManager)project.UserNotificationManager;
                // Clearing first means the notification list shows only this refusal, not
                // leftovers from an earlier run.
                userNotificationManager.Clear();
                userNotificationManager.IgnoreDuplicates = true;
                // Auto-refresh is switched off while adding and switched back on afterwards, so
                // the view refreshes once at the explicit Refresh call rather than once per added
                // item.
                userNotificationManager.AutoRefresh = false;
                userNotificationManager.AddRange(userNotifications);
                userNotificationManager.AutoRefresh = true;
                // Both flags are put back to their earlier-set values before returning, so later
                // users of the manager see normal duplicate and refresh behaviour.
                userNotificationManager.IgnoreDuplicates = false;
                userNotificationManager.Refresh();

                MessageBoxLibrary.ShowWarning(dwStormApplicationModel.UserInterface.OwnerWindow, TextManager.Current["HydrologyCalculationsNotComputed"], dwStormApplicationModel.Description.Label);

                return false;
            }
            else if (ComputeHydrologyOnly)
            {
                // US5499 - Track the compute hydrology only action.
                dwStormApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.AnalysisComputeHydrology);

                // US11035 - Verify catchments exist in active topology before calling compute
                IDomainElementManager catchmentDataSet = project.DomainDataSet.DomainElementManager((int)DomainElementType.CatchmentElementManager);
                // Filters catchments on their active-topology flag, so catchments outside the
                // active topology do not count toward the checks below.
                IField catchmentActiveTopologyElementCountField = catchmentDataSet.DomainElementField("HMIActiveTopologyIsActive", "HMIActiveTopology");
                FilterContext filterContext = new FilterContext(catchmentActiveTopologyElementCountField, ComparisonOperator.EqualTo, true);
                FilterContextCollection filterContextCollection = new FilterContextCollection(1);
                filterContextCollection.Add(filterContext);

                using (IHmIDDelayedCollection catchmentActiveTopologyCollection = catchmentDataSet.SelectElementIDs(new SortContextCollection(), filterContextCollection))
                {
                    // Refuses a hydrology-only run when no catchment is active. The check is
                    // skipped under test runs so tests are not blocked by a modal message box.
                    if (catchmentActiveTopologyCollection.Count == 0 && !TestUnitPermission.IsTestUnitRunning())
                    {
                        MessageBoxLibrary.ShowWarning(dwStormApplicationModel.UserInterface.OwnerWindow as System.Windows.Forms.IWin32Window, TextManager.Current["catchmentCountZero"], dwStormApplicationModel.Description.Label);

                        return false;
                    }
                }

                // US 11072 - Validation check added to test to make sure model contains catchments to execute watershed engine. 
                using (IHmIDDelayedCollection catchmentActiveTopologyCollection = catchmentDataSet.SelectElementIDs(new SortContextCollection(), filterContextCollection))
                {
                    // Only the SWMM engine needs this check. It compares the number of active
                    // catchments with the number of active catchments that use the EPA SWMM runoff
                    // method.
                    if (sEngineName == "SwmmEngine")
                    {
                        FilterContextCollection epaRunoffMethodfilterContextCollection = new FilterContextCollection();
                        IField epaRunoffMethodfilterContextCollectionElementCountField = catchmentDataSet.DomainElementField("RunoffMethodType", "Hydrologic");
                        epaRunoffMethodfilterContextCollection.Add(filterContext);
                        // The active-topology filter was added first, so this collection is the
                        // subset of active catchments whose runoff method is EPA SWMM.
                        epaRunoffMethodfilterContextCollection.Add(epaRunoffMethodfilterContextCollectionElementCountField, ComparisonOperator.EqualTo, (int)RunoffMethodTypeEnum.EpaSwmmRunoffMethodType);
                        using (IHmIDDelayedCollection epaRunoffMethodCollection = catchmentDataSet.SelectElementIDs(new SortContextCollection(), epaRunoffMethodfilterContextCollection))
                        {
                            // Equal counts mean every active catchment uses the EPA runoff method.
                            // For example, 4 active and 4 EPA refuses the run, while 4 active and
                            // 3 EPA lets it proceed.
                            if (catchmentActiveTopologyCollection.Count == epaRunoffMethodCollection.Count)
                            {
                                MessageBoxLibrary.ShowWarning(dwStormApplicationModel.UserInterface.OwnerWindow as System.Windows.Forms.IWin32Window, TextManager.Current["allCatchmentsEPARunoffHydrologyOnlyNotSupported"], dwStormApplicationModel.Description.Label);

                                return false;
                            }
                        }
                    }
                }
            }

            // Reached when no check above refused the run. In hydrology-only mode the
            // feature-tracking mark has already been recorded by this point.
            return true;
        }
        //--------------------------------------------------------------------------------------------------

        //--------------------------------------------------------------------------------------------------
        protected override void FeatureTrackCalculationOptions(IDomainProject project)
        {
            // Feature tracking records the run's duration option and its pressure friction method
            // against the current product and license.
            IApplicationModel applicationModel = project.ProjectManager.ApplicationModel;
            ILicensedFeatureSet licensedFeatureSet = applicationModel.LicensedFeatureSet;
            HmiProductBeta nEnum = (HmiProductBeta)applicationModel.Description.HmiProduct;

            FeatureTrackDurationField(project.DomainDataSet, nEnum, licensedFeatureSet, "EpsType_Duration");
            FeatureTrackPressureFrictionMethod(project);
        }
        //--------------------------------------------------------------------------------------------------

        //--------------------------------------------------------------------------------------------------
        protected override void ComputeImpl(IQueryApplicationState queryApplicationState)
        {
            // The project options' hydrology switch combines with the action's own hydrology-only
            // mode, and both are passed to the engine below.
            IDomainProject project = queryApplicationState.QueryCurrentProject<IDomainProject>();
            IDomainApplicationModel stormApplicationModel = queryApplicationState.QueryApplicationModel<IDomainApplicationModel>();

            Boolean computeHydrology = ((DomainProjectOptions)project.Options).ComputeHydrology;

            // When hydrology-only runs with a different active engine, that engine's result
            // connection for this scenario is closed before the dynamic engine runs on the same
            // scenario.
            if (computeHydrology && ComputeHydrologyOnly)
            {
                String sEngineName = ActiveEngineLibrary.GetActiveNumericalEngineName(project.DomainDataSet, ActiveScenarioID);
                if (sEngineName != "CivilStormDynamicEngine")
                {
                    INumericalEngine engine = project.DomainDataSet.NumericalEngine(sEngineName);
                    engine.ResultDataConnection.Close(ActiveScenarioID);
                }
            }

            // The dynamic engine is always the one that runs here, whatever engine name is active.
            // Every setting below has to be in place before Run.
            INumericalEngine dwNumericalEngine = project.DomainDataSet.NumericalEngine("CivilStormDynamicEngine");
            dwNumericalEngine.NumericalEnginePath = stormApplicationModel.Description.AppFilesDirectory;
            ((CSDNumericalEngineBase)dwNumericalEngine).ValidateData = true;
            ((CSDNumericalEngineBase)dwNumericalEngine).ComputeHydrology = computeHydrology;
            ((CSDNumericalEngineBase)dwNumericalEngine).ComputeHydrologyOnly = ComputeHydrologyOnly;
            ((CSDNumericalEngineBase)dwNumericalEngine).ComputeHydrologyOverride = computeHydrology;
            ((CSDNumericalEngineBase)dwNumericalEngine).UserNotifications = project.UserNotificationManager;
            ((CSDNumericalEngineBase)dwNumericalEngine).NumericFormatterMap = stormApplicationModel.NumericFormatterMap;
            ((CSDNumericalEngineBase)dwNumericalEngine).UnitSystem = Syrofen.StormSewer.Library.UnitLibrary.DetermineUnitSystem(project);
            ((ILicensedNumericalEngine)dwNumericalEngine).SetLicensingInfo(stormApplicationModel.LicensedFeatureSet.GetActiveLicense());

            // The owner window is set only when a user interface exists, so runs without one leave
            // the engine's window unset.
            if (stormApplicationModel.UserInterface != null)
            {
                ((CSDNumericalEngineBase)dwNumericalEngine).OwnerWindow = stormApplicationModel.UserInterface.OwnerWindow;
            }

            // The engine takes a collection, but only the active scenario is placed in it.
            ModelingElementCollection scenarios = new ModelingElementCollection();
            scenarios.Add(project.DomainDataSet.ScenarioManager.Element(ActiveScenarioID));

            dwNumericalEngine.Run(scenarios);

            // The above call actually un-does the SS3 library loads warning that gets inserted before compute in the 
            // 'Calculations.ValidateAndCheckForErrors4' virtual method.
            ApplySanitaryLoadsUserNotificationIfNeeded(project, scenarios, SourceKeys.HydraulicsValidation);

            // Any fatal-level notification left after the run, including one the engine logged
            // without throwing, aborts with an exception. The loop stops at the first fatal entry.
            if (project.UserNotificationManager.Count > 0)
            {
                for (Int32 i = 0; i < project.UserNotificationManager.Count; i++)
                {
                    IUserNotification notification = (IUserNotification)project.UserNotificationManager.Elements()[i];

                    if (notification.Level == NotificationLevel.FatalError)
                    {
                        throw new EngineFatalErrorException();
                    }
                }
            }
        }
        //--------------------------------------------------------------------------------------------------

        //--------------------------------------------------------------------------------------------------
        protected override void SetScenarioStatus(IQueryApplicationState queryApplicationState, int scenarioID)
        {
            // The completion time stored in the dynamic engine's run-completed result field for
            // the active scenario becomes the status indicator's timestamp.
            MultiFileDomainProjectBase project = queryApplicationState.QueryCurrentProject<MultiFileDomainProjectBase>();

            IField runCompletedField = project.DomainDataSet.ScenarioManager.ResultField("HmiScenarioResultRecord_RunCompleted", "CivilStormDynamicEngine");

            project.ComputeStatusIndicator.SetScenarioStatus(ActiveScenarioID, (DateTime)runCompletedField.GetValue(ActiveScenarioID));
        }
        //--------------------------------------------------------------------------------------------------

        //--------------------------------------------------------------------------------------------------
        protected override void ComputeCompleted(IQueryApplicationState queryApplicationState)
        {
            // Test runs skip all completion UI and cleanup.
            if (!Syrofen.Support.Support.TestUnitPermission.IsTestUnitRunning())
            {
                // Interactive runs get a summary or a message. Batch runs instead close the
                // dynamic engine's result connection for the scenario.
                if (!IsBatchRun)
                {
                    if (!ComputeHydrologyOnly)
                    {
                        IDomainApplicationModel domainApplicationModel = queryApplicationState.QueryApplicationModel<IDomainApplicationModel>();

                        // The calculation summary opens after a full compute only if the user
                        // option asks for it.
                        if (domainApplicationModel.UserOptions.CalculationSummary)
                        {
                            domainApplicationModel.GetActionFactory<StormSewerProductActionFactory>().GetOpenDWCalculationSummaryAction(
                                ActiveScenarioID).Execute();
                        }
                    }
                    else
                    {
                        bool defaultMessage = true;
                        IApplicationModel applicationModel = queryApplicationState.QueryApplicationModel<IApplicationModel>();
                        IDomainProject project = queryApplicationState.QueryCurrentProject<IDomainProject>();

                        // The SWMM-specific completion text is chosen only when the sole
                        // notification carries the EPA-SWMM-only key. Any other count or key gives
                        // the default hydrology message.
                        if (project.UserNotificationManager.Count == 1)
                        {
                            IUserNotification notification = project.UserNotificationManager.Elements()[0] as IUserNotification;

                            if (notification.MessageKey == "CatchmentsEPASWMMOnlyComputeEntireModel")
                            {
                                defaultMessage = false;
                            }
                        }

                        if (defaultMessage)
                        {
                            MessageBoxLibrary.ShowInfo(applicationModel.UserInterface.OwnerWindow, TextManager.Current["hydrologyCalculationComplete"], applicationModel.Description.Label);
                        }
                        else
                        {
                            MessageBoxLibrary.ShowInfo(applicationModel.UserInterface.OwnerWindow, TextManager.Current["swmmHydrologyCalculationComplete"], applicationModel.Description.Label);
                        }
                    }
                }
                else
                {
                    IDomainProject project = queryApplicationState.QueryCurrentProject<IDomainProject>();

                    INumericalEngine numericalEngine = project.DomainDataSet.NumericalEngine("CivilStormDynamicEngine");
                    numericalEngine.ResultDataConnection.Close(ActiveScenarioID);
                }
            }
        }
        //==================================================================================================

        //==================================================================================================
        protected override void PostProcessingSolve(IQueryApplicationState queryApplicationState)
        {
            // The base post-processing runs first. Gutter computation then runs on the dynamic
            // engine for the active scenario only.
            base.PostProcessingSolve(queryApplicationState);

            IDomainProject project = queryApplicationState.QueryCurrentProject<IDomainProject>();

            ModelingElementCollection scenarios = new ModelingElementCollection();
            scenarios.Add(project.DomainDataSet.ScenarioManager.Element(ActiveScenarioID));

            CSDNumericalEngine dwNumericalEngine = (CSDNumericalEngine)project.DomainDataSet.NumericalEngine("CivilStormDynamicEngine");
            dwNumericalEngine.ComputeGutters(scenarios);
        }
        //==================================================================================================
        #endregion

        #region Methods
        //--------------------------------------------------------------------------------------------------
        protected override Guid SolverFeatureTrackingGUID
        {
            // Identifies this solver to the feature tracking recorded by the base action.
            get { return FeatureTrackingGUIDs.EngineDW; }
        }
        //--------------------------------------------------------------------------------------------------
        private Int32 AllowComputeLimit(IDomainProject project)
        {
            // Adds up catchment, conduit and catch-basin counts. For example, with 10, 20 and 5
            // the sum is 35.
            IDomainElementManager catchmentDataSet = project.DomainDataSet.DomainElementManager((int)DomainElementType.CatchmentElementManager);
            IDomainElementManager conduitDataSet = project.DomainDataSet.DomainElementManager((int)DomainElementType.ConduitElementManager);
            IDomainElementManager inletDataSet = project.DomainDataSet.DomainElementManager((int)DomainElementType.CatchBasinElementManager);

            Int32 elementsSum = catchmentDataSet.Count + conduitDataSet.Count + inletDataSet.Count;

            if ((HmiProductBeta)project.ProjectManager.ApplicationModel.Description.HmiProduct == HmiProductBeta.CulvertMaster ||
                (HmiProductBeta)project.ProjectManager.ApplicationModel.Description.HmiProduct == HmiProductBeta.ChannelModeller)
            {
                // For the two listed products, pressure pipes are added on top. For example, 35
                // plus 3 pressure pipes gives 38.
                elementsSum += project.DomainDataSet.DomainElementManager((int)DomainElementType.PressurePipeElementManager).Count;
            }

            return elementsSum;
        }
        //==================================================================================================

        private Boolean ComputeHydrologyOnly { get; set; }
        #endregion
    }
}
