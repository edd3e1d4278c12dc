/*
 * Runs the calculation for one scenario. It first makes that scenario current through an undoable
 * action. It then applies the license gates and dispatches to a compute action chosen by the
 * active numerical engine's type name. It returns that action's pair of flags. The license helpers
 * feed ExecuteImpl: a limited-use license stops the run outright, and a non-null notification from
 * the model-size check skips the engine and leaves the result false. Whenever the result's Key is
 * false, a warning is shown together with the user-notifications pane, or, under test runs, a
 * console line.
 */
using System;
using System.Windows.Forms;
using System.Collections;
using System.Collections.Generic;
using Syrofen.Domain;
using Syrofen.Framework.Application;
using Syrofen.Framework.EditorModel;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Framework.Support.Actions;
using Syrofen.Framework.Windows.Forms;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.LicensingFacade;
using Syrofen.Mapping.Support;
using Syrofen.Support.Support;
using Syrofen.StormSewerProduct.Application;
using Syrofen.Support.User;
using Syrofen.Support.NumericalMethods;
using Syrofen.StormSewerProduct.Support.EditorModel;
using Syrofen.StormSewerProduct.Support.EditorModel.Components.DTM;
using Syrofen.Calculations.HydrologyAndHydraulics.Domain;
using Syrofen.Calculations.StormSewer.Domain.Library;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Drawing.Control.Support;

namespace Syrofen.StormSewerProduct.Support.Actions.Analysis.Calculations
{
    /// <summary>
    /// Action whose result is a pair of flags from the selected engine's compute action; only Key
    /// is read here, to decide whether the "completed with errors" warning appears.
    /// </summary>
    public class ComputeActiveScenarioAction : FeatureTrackingActionBase<KeyValuePair<bool,bool>, IQueryGraphicalApplicationState>, IMessageHandler
    {

        #region Constructors

        /// <summary>
        /// The scenario ID is fixed at construction and used for every step, from making it current
        /// to picking the engine and validating the license.
        /// </summary>
        public ComputeActiveScenarioAction(IQueryGraphicalApplicationState queryApplicationState, int activeScenarioID)
            : base("ComputeActiveScenarioAction", queryApplicationState)
        {
            this.ActiveScenarioID = activeScenarioID;
            this.ApplicationLabel = queryApplicationState.QueryApplicationModel<IApplicationModel>().Description.Label;

            // Under test runs the owner window is not fetched and stays null, so no window handle
            // is touched.
            if (!TestUnitPermission.IsTestUnitRunning())
            {
                this.OwnerWindow = queryApplicationState.QueryApplicationModel<IApplicationModel>().UserInterface.OwnerWindow as IWin32Window;
            }
        }
        #endregion

        #region IMessageHandler Members

        /// <summary>
        /// Warnings are dropped entirely under test runs; otherwise they are shown modally over
        /// OwnerWindow with the application label as caption.
        /// </summary>
        public void ShowWarning(string astringMessage)
        {
            if (!TestUnitPermission.IsTestUnitRunning())
            {
                MessageBoxLibrary.ShowWarning(OwnerWindow, astringMessage, ApplicationLabel);
            }
        }

        /// <summary>
        /// Backing field for the terrain reader; a caller may preset it, otherwise ExecuteImpl
        /// fills it once from the active terrain model and reuses it on later runs.
        /// </summary>
        IDTMSurfaceReader m_dtmReader = null;
        public IDTMSurfaceReader DTMSurfaceReader
        {
            get { return m_dtmReader; }
            set { m_dtmReader = value; }
        }

        #endregion
        /// <summary>
        /// Returns (false, false) if the run is stopped by a limited-use license or an unresolved
        /// model-size violation; otherwise returns whatever the engine-specific compute action
        /// returns.
        /// </summary>
        protected override KeyValuePair<bool,bool> ExecuteImpl(IQueryGraphicalApplicationState queryApplicationState)
        {
            StormSewerProductApplicationModel applicationModel = queryApplicationState.QueryApplicationModel<StormSewerProductApplicationModel>();
            applicationModel.LicensedFeatureSet.FeatureTrackingMark(this.FeatureTrackingMark);
            //This ensures that the active scenario is allways the active scenario.
            //  This is a workaround for missing events updating UI to active scenario
            IDomainProject project = queryApplicationState.QueryCurrentProject<IDomainProject>();
            IFeatureManager featureManager = queryApplicationState.QueryFeatureManager<IFeatureManager>();
            // The undoable make-current action runs only when another scenario is active, so
            // computing the already-current scenario adds no undo entry.
            if (project.DomainDataSet.ScenarioManager.ActiveScenarioID != this.ActiveScenarioID)
            {
                UndoableScenarioMakeCurrentAction scenarioMakeCurrentAction = new UndoableScenarioMakeCurrentAction(
                    project,
                    applicationModel.ScenarioEventChannel,
                    project.DomainDataSet.ScenarioManager,
                    this.ActiveScenarioID,                    
                    featureManager);
                scenarioMakeCurrentAction.DoAction(project.UndoManager);
            }

            // Default result for the early exits below; Key false also triggers the validation
            // warning at the end.
            KeyValuePair<bool, bool> calculationResults = new KeyValuePair<bool, bool>(false, false);

            // This exit returns before the validation warning, so a limited-use license shows no
            // "completed with errors" message.
            if (IsLimitedUseLicense(applicationModel)) return calculationResults;

            // A null return means no unresolved license violation; the out value is then replaced
            // by the compute action's result inside this block.
            if (CheckModelSizeAgainstLicense(applicationModel, project, out calculationResults) == null)
            {
                // The composite engine is looked up by name, and the engine actually run is the
                // one it reports as active for this scenario.
                ICompositeNumericalEngine activeCompositeEngine = (ICompositeNumericalEngine)project.DomainDataSet.NumericalEngine("IxsalioProductEngine");
                INumericalEngine activeEngine = activeCompositeEngine.GetActiveNumericalEngine(this.ActiveScenarioID);

                // Notification refresh and events are suspended for the whole run; the finally
                // block turns them back on and refreshes even if a compute action throws or the
                // engine type is unknown.
                try
                {
                    // Old notifications are cleared so that only messages from this run remain
                    // afterwards.
                    project.UserNotificationManager.Clear();
                    ((UserNotificationManager)project.UserNotificationManager).AutoRefresh = false;
                    ((UserNotificationManager)project.UserNotificationManager).EventsEnabled = false;

                    // The reader is built lazily; if no active terrain model exists it stays null,
                    // and null is what the engine receives on the next line.
                    if (this.DTMSurfaceReader == null)
                    {
                        DTMSettingElement terrainSetting = ((StormSewerProductApplicationModel)project.ProjectManager.ApplicationModel).GetActiveTerrainModel();

                        if (terrainSetting != null)
                        {
                            this.DTMSurfaceReader = new DTMLinkGroundElevationReader(project.DomainDataSet, terrainSetting);
                        }
                    }
                    ((NumericalEngineBase)activeEngine).DTMSurfaceReader = this.DTMSurfaceReader;
                    // Dispatch is by the engine's type name string; each branch builds a fresh
                    // action for the same scenario and runs it synchronously.
                    switch (activeEngine.NumericalEngineTypeName)
                    {
                        case "CivilStormDynamicEngine":
                            calculationResults = applicationModel.GetActionFactory<StormSewerProductActionFactory>().GetDWComputeAction(this.ActiveScenarioID, this.MessageHandler, false, false).Execute();
                            break;
                        case "SwmmEngine":
                            calculationResults = applicationModel.GetActionFactory<StormSewerProductActionFactory>().GetSWMMComputeAction(this.ActiveScenarioID, this.MessageHandler, false).Execute();
                            break;
                        case "GVFPressureEngine":
                            GVFPressureComputeAction computeAction = applicationModel.GetActionFactory<StormSewerProductActionFactory>().GetGVFPressureComputeScenarioAction(this.ActiveScenarioID, false);
                            calculationResults = computeAction.Execute();
                            break;
                        case "GVFEngine":

                            GVFComputeAction gVFcomputeAction = applicationModel.GetActionFactory<StormSewerProductActionFactory>().GetGVFComputeAction(this.ActiveScenarioID, false);   
                            calculationResults = gVFcomputeAction.Execute();
                            break;
                        default:
                            // Any engine type name not listed above aborts the run; the finally
                            // block still re-enables notifications.
                            throw new InvalidOperationException();
                    }
                }
                finally
                {
                    ((UserNotificationManager)project.UserNotificationManager).AutoRefresh = true;
                    ((UserNotificationManager)project.UserNotificationManager).EventsEnabled = true;
                    project.UserNotificationManager.Refresh();
                }
            }

            //
            // If there are validation validationMessages, show a message box.
            //
            if (!calculationResults.Key)
            {
                // Under test runs the warning is written to the console instead, and the
                // notifications pane is not opened.
                if (!TestUnitPermission.IsTestUnitRunning())
                {
                    MessageBoxLibrary.ShowWarning(TextManager.Current["validationcomplete_witherrors"], applicationModel.Description.Label);
                    // Opens the user-notifications docking pane so the messages left by the run
                    // are visible next to the warning.
                    applicationModel.GetActionFactory<Syrofen.Drawing.Control.Support.Actions.GraphicalActionFactory>()
                            .GetShowDockingManagerAction(FeatureTrackingGUIDs.AnalysisUserNotifications, DockingManagerType.UserNotifications).Execute();
                }
                else
                {
                    Console.WriteLine(TextManager.Current["validationcomplete_witherrors"], applicationModel.Description.Label);
                }
            }

            return calculationResults;
            
        }

        #region License Checks

        /// <summary>
        /// Returns false when there is no active license. With a Hydroworks run status it calls the
        /// license's analysis-enabled message method with true and returns true, which stops the
        /// run.
        /// </summary>
        private bool IsLimitedUseLicense(IApplicationModel applicationModel)
        {
            License license = applicationModel.LicensedFeatureSet.GetActiveLicense();

            if (license != null && applicationModel.LicensedFeatureSet.GetActiveLicense().RunStatus == RunStatus.Hydroworks)
            {
                applicationModel.LicensedFeatureSet.GetActiveLicense().IsAnalysisEnabledMessage(true);

                return true;
            }

            return false;
        }

        /// <summary>
        /// The check runs only when in-product feature-level changes are supported, this is not a
        /// test run and the license is not checked out; otherwise it returns null with (false,
        /// false), and ExecuteImpl goes on to compute.
        /// </summary>
        private IUserNotification CheckModelSizeAgainstLicense(StormSewerProductApplicationModel applicationModel, IDomainProject project, out KeyValuePair<bool, bool> retVal)
        {
            IUserNotification validModelSizeUN = null;
            retVal = new KeyValuePair<bool, bool>(false, false);
            if (applicationModel.SupportsInProductFeatureLevelChange && !TestUnitPermission.IsTestUnitRunning() && !applicationModel.LicensedFeatureSet.IsCheckedOut)
            {
                // If analysis is not enabled, a warning is shown and (true, true) is set, but the
                // returned notification is still null.
                if (!applicationModel.LicensedFeatureSet.GetActiveLicense().IsAnalysisEnabledMessage(false))
                {
                    MessageBoxLibrary.ShowWarning(applicationModel.UserInterface.OwnerWindow as IWin32Window,
                        TextManager.Current["AnalysisNotEnabled", applicationModel.LicensedFeatureSet.LicenseStatusString],
                        applicationModel.Description.Label);
                    retVal = new KeyValuePair<bool, bool>(true, true);
                }
                else
                {
                    // The last argument is true here for the short notification form; the prompt
                    // below asks again with false to get the full text.
                    validModelSizeUN = LicenseLibrary.ValidateLicense(project.DomainDataSet, applicationModel.LicensedFeatureSet.GetActiveLicense(), this.ActiveScenarioID, true);

                    // if this is not null then the user has exceeded the license limit and the UN is the result of ValidateLicense
                    if (validModelSizeUN != null)
                    {
                        // this is only a question prompt, for the message we want the full text not the terse UN description
                        string licenseToPrint = LicenseLibrary.ValidateLicenseForScenario(project.DomainDataSet, applicationModel.LicensedFeatureSet.GetActiveLicense(), this.ActiveScenarioID, false);

                        // The default button is the second one (No), so pressing Enter declines
                        // opening the feature-level selector.
                        if (MessageBoxLibrary.ShowQuestion(applicationModel.UserInterface.OwnerWindow as IWin32Window,
                            licenseToPrint,
                            TextManager.Current["ExceededLicensePromptTitle"], MessageBoxDefaultButton.Button2) == DialogResult.Yes)
                        {
                            // If the selector reports success, the violation is treated as
                            // resolved and the run proceeds.
                            bool result = applicationModel.GetActionFactory<Framework.Windows.Forms.Support.Actions.UIActionFactory>().GetOpenFeatureLevelSelectorToolAction(applicationModel.UserInterface.OwnerWindow as IWin32Window).Execute();

                            if (result)
                            {
                                validModelSizeUN = null;  // set to not show
                            }
                            else
                            {
                                AddExceededLicenseUNAndShow(applicationModel, project, validModelSizeUN);
                            }
                        }
                        else
                        {
                            AddExceededLicenseUNAndShow(applicationModel, project, validModelSizeUN);
                        }

                        // Any violation still unresolved keeps the result at (false, false); the
                        // non-null return makes ExecuteImpl skip the engine.
                        if (validModelSizeUN != null)
                        {
                            retVal = new KeyValuePair<bool, bool>(false, false);
                        }
                    }
                }
            }

            return validModelSizeUN;
        }

        /// <summary>
        /// Replaces all current notifications with just the license-exceeded one, then opens the
        /// notifications pane to show it.
        /// </summary>
        private void AddExceededLicenseUNAndShow(StormSewerProductApplicationModel applicationModel, IDomainProject project, IUserNotification validModelSizeUN)
        {
            IList exceededLicenseUN = new List<IUserNotification>(1);
            exceededLicenseUN.Add(validModelSizeUN);

            UserNotificationManager userNotifications = (UserNotificationManager)project.UserNotificationManager;
            userNotifications.Clear();
            // IgnoreDuplicates is on and AutoRefresh is off only for the duration of the add; both
            // are restored before the single explicit Refresh.
            userNotifications.IgnoreDuplicates = true;
            userNotifications.AutoRefresh = false;
            userNotifications.AddRange(exceededLicenseUN);
            userNotifications.AutoRefresh = true;
            userNotifications.IgnoreDuplicates = false;
            userNotifications.Refresh();

            applicationModel.GetActionFactory<Syrofen.Drawing.Control.Support.Actions.GraphicalActionFactory>()
                .GetShowDockingManagerAction(FeatureTrackingGUIDs.AnalysisUserNotifications, DockingManagerType.UserNotifications).Execute();
        }

        #endregion

        #region FeatureTrackingActionBase Implementation

        /// <summary>
        /// The GUID returned here is the one recorded through FeatureTrackingMark at the start of
        /// ExecuteImpl.
        /// </summary>
        protected override Guid FeatureTrackingMark
        {
            get
            {
                return FeatureTrackingGUIDs.AnalysisCompute;
            }
        } 

        #endregion

        #region Properties

        private int ActiveScenarioID { get; set; }

        private IMessageHandler MessageHandler { get; set; }

        private string ApplicationLabel { get; set; }

        private IWin32Window OwnerWindow { get; set; }

        #endregion
    }
}
