/*
 * Validates the current project's active scenario with the numerical engine assigned to it. First
 * it checks that the product, and for one product the active license, allows that engine; if not,
 * it posts an error notification, shows a failure message and returns false. The two dynamic
 * engines delegate to their own validate actions and then to design-standard validation. Other
 * engines are validated in place, with a progress form, StartCompute and EndCompute events, an
 * optional terrain reader, and a closing message box. The result is false only when the engine
 * reports fatal errors or warnings by exception, or when a delegated validation fails.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using Syrofen.Calculations.Support;
using Syrofen.Calculations.GravityDerived;
using Syrofen.Domain;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Support.Actions.Analysis;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Support.Library;
using Syrofen.Support.NumericalMethods;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.StormSewer;
using Syrofen.StormSewer.Application;
using Syrofen.StormSewer.Support.Actions;
using Syrofen.StormSewerProduct.Application;
using Syrofen.StormSewerProduct.Support.EditorModel.Components.DTM;
using Syrofen.Domain.ModelingObjects;
using System.Collections.Generic;
using Syrofen.Framework.Support.Actions;
using Syrofen.Calculations.Zendadex.Domain;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.LicensingFacade;
using Syrofen.DesignStandards.Forms;


namespace Syrofen.StormSewerProduct.Support.Actions.Analysis.Calculations
{
	/// <summary>
	/// An action bound to one scenario; ActiveScenarioID comes from the constructor argument held
	/// by the base class.
	/// </summary>
	public class ValidateAction : ValidateActionBase
	{
        #region Constructors

        public ValidateAction(IQueryApplicationState queryApplicationState, int scenarioID)
            : base(queryApplicationState, scenarioID)
        {
        }

        #endregion //End of Constructors

		#region ActionBase Interface Implementation

		/// <summary>
		/// The result is true by default and changes only on a failed delegated validation, a
		/// caught engine exception or an unsupported engine. When the engine does not support
		/// validation for the scenario, nothing is shown and true is returned.
		/// </summary>
		protected override bool ExecuteImpl(IQueryApplicationState queryApplicationState)
		{
            bool isValidated = true;
            IDomainApplicationModel applicationModel = queryApplicationState.QueryApplicationModel<IDomainApplicationModel>();
            // The feature usage is recorded before any check, so it is recorded even for
            // unsupported engines.
            applicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.AnalysisValidate);
            IDomainProject project = queryApplicationState.QueryCurrentProject< IDomainProject>();
            // Clearing first means the notification count checked after validation reflects only
            // this run.
            project.UserNotificationManager.Clear();

            // Validate receives a collection holding only the active scenario.
            ModelingElementCollection scenarios = new ModelingElementCollection();
            scenarios.Add(project.DomainDataSet.ScenarioManager.Element(ActiveScenarioID));

            // The composite engine is looked up by name and cast; its active sub-engine for the
            // scenario decides which branch runs.
            ICompositeNumericalEngine engine = (ICompositeNumericalEngine)project.DomainDataSet.NumericalEngine("IxsalioProductEngine");

            if (SupportsNumericalEngine(applicationModel))
            {
                if (engine.SupportsValidation(ActiveScenarioID))
                {
                    // Both the engine validate action and design-standard validation run, even
                    // when the first fails, because their results are combined only after both
                    // have executed. This branch returns without the message box shown at the end.
                    if (engine.GetActiveNumericalEngine(ActiveScenarioID).NumericalEngineTypeName == "CivilStormDynamicEngine")
                    {
                        bool dwValidatePass = applicationModel.GetActionFactory<StormSewerProductActionFactory>()
                            .GetDWValidateAction(ActiveScenarioID).Execute();
                        bool validateDSPass = IncludeValidateDesignStandards(applicationModel);
                        isValidated = dwValidatePass && validateDSPass;
                        return isValidated;
                    }

                    if (engine.GetActiveNumericalEngine(ActiveScenarioID).NumericalEngineTypeName == "SwmmEngine")
                    {
                        bool swmmValidatePass = applicationModel.GetActionFactory<StormSewerProductActionFactory>()
                            .GetSWMMValidateAction(ActiveScenarioID).Execute();
                        bool validateDSPass = IncludeValidateDesignStandards(applicationModel);
                        isValidated = swmmValidatePass && validateDSPass;
                        return isValidated;
                    }

                    // Assigned only on the pressure-engine path; it stays null otherwise, and the
                    // finally block then skips closing it.
                    IProgressIndicator progressIndicator = null;
                    try
                    {
                        // The pressure engine gets its own feedback state, and every other
                        // in-place engine shares the GVF one.
                        IQueryComputeApplicationState queryFeedback;
                        if (engine.GetActiveNumericalEngine(ActiveScenarioID).NumericalEngineTypeName == "GVFPressureEngine")
                        {
                            queryFeedback = new GVFPressureQueryComputeApplicationState(true, queryApplicationState);
                        }
                        else
                        {
                            queryFeedback = new GVFEngineQueryComputeApplicationState(true, queryApplicationState);
                        }
                        IProcessInProgress processInProgress = queryFeedback.QueryEngineFeedback<IProcessInProgress>();

                        EyeCandyProgressForm progressIndicatorForm = new EyeCandyProgressForm(processInProgress, applicationModel.UserInterface.OwnerWindow);
                        progressIndicatorForm.CloseOnFinish = true;

                        // Paired with the EndCompute notice in finally, so listeners get the end
                        // event even when validation throws.
                        applicationModel.ApplicationEventChannel.NotifyApplicationChanged(this, ApplicationChangeType.StartCompute);

                        if (engine.GetActiveNumericalEngine(ActiveScenarioID).NumericalEngineTypeName == "GVFPressureEngine")
                        {
                            // Only the pressure engine is given a separate progress indicator, the
                            // project's notification manager and license information before
                            // validation.
                            ZendadexNumericEngine gvfPressureEngine = (ZendadexNumericEngine)project.DomainDataSet.NumericalEngine("GVFPressureEngine");

                            progressIndicator = new ProgressIndicatorForm(true,
                            project.ProjectManager.ApplicationModel.UserInterface.OwnerWindow);
                            gvfPressureEngine.MultiNetworkProgressIndicator = progressIndicator;
                            gvfPressureEngine.UserNotifications = project.UserNotificationManager;

                            ILicenseProvider p = new PressureEngineLicenseProvider(queryApplicationState.QueryApplicationModel<DomainApplicationModel>().LicensedFeatureSet.GetActiveLicense(), FeatureTrackingGUIDs.AnalysisCompute, FeatureTrackingGUIDs.AnalysisComputeSCADA);
                            gvfPressureEngine.SetLicensingInfo(p);
                        }

                        // With no active terrain model the reader stays null, which clears any
                        // reader left on the engine by an earlier run.
                        DTMSettingElement dtmElement = ((StormSewerProductApplicationModel)applicationModel).GetActiveTerrainModel();
                        IDTMSurfaceReader dtmManager = null;

                        if (dtmElement != null)
                        {
                            dtmManager = new DTMLinkGroundElevationReader(project.DomainDataSet, dtmElement);
                        }

                        ((NumericalEngineBase)engine.GetActiveNumericalEngine(ActiveScenarioID)).DTMSurfaceReader = dtmManager;
                        ((IValidatingNumericalEngine)engine).Validate(scenarios);
                    }
                    catch (EngineFatalErrorException ex)
                    {
                        // Fatal errors and warnings are handled the same way: validation counts as
                        // failed and the engine's notifications are added and displayed.
                        isValidated = false;
                        project.UserNotificationManager.AddRange(ex.UserNotifications);
                        project.UserNotificationManager.Refresh();
                    }
                    catch (EngineWarningsException ex)
                    {
                        isValidated = false;
                        project.UserNotificationManager.AddRange(ex.UserNotifications);
                        project.UserNotificationManager.Refresh();
                    }
                    finally
                    {
                        // The indicator is closed only when it is a Form, which holds for the
                        // ProgressIndicatorForm created above.
                        if (progressIndicator != null && progressIndicator is Form)
                        {
                            progressIndicator.Done();
                            ((Form)progressIndicator).Close();
                        }
                        // Closes every form the form manager tracks, including the progress form
                        // created earlier.
                        FormManager.Current.CloseAll();
                        applicationModel.ApplicationEventChannel.NotifyApplicationChanged(this, ApplicationChangeType.EndCompute);
                        //If tap results present, fire refresh element layer change to remove circle marker graphics
                        if (HasTapResults(project.DomainDataSet))
                        {
                            // Signals that the drawing needs syncing for this scenario, so tap
                            // result graphics are refreshed.
                            applicationModel.ScenarioEventChannel.NotifyScenarioChanged(this, ScenarioChangeType.DrawingNeedsSync, ActiveScenarioID);
                        }
                    }

                    // The count includes notifications posted during validation, so a run that
                    // throws nothing can still show the with-errors message while returning true.
                    if (project.UserNotificationManager.Count > 0)
                    {
                        MessageBoxLibrary.ShowInfo((IWin32Window)applicationModel.UserInterface.OwnerWindow, TextManager.Current["validationcomplete_witherrors"], applicationModel.Description.Label);
                        applicationModel.ApplicationEventChannel.NotifyApplicationChanged(this, ApplicationChangeType.UserNotificationPostedForProject);
                    }
                    else
                    {
                        // No user notifications, let the user know that validate did not encounter errors.
			            MessageBoxLibrary.ShowInfo((IWin32Window)applicationModel.UserInterface.OwnerWindow, TextManager.Current["validationNoErrorsFound"], applicationModel.Description.Label);
                    }
                }
            }
            else
            {
                // The message key depends on the product.
                string unsupportedEngineID = (HmiProductBeta)applicationModel.Description.HmiProduct == HmiProductBeta.Melrevik
                    ? "SUDANumericalSolverNotSupported"
                    : "NumericalSolverNotSupported";
                
                // An error-level notification naming the unsupported solver, tied to the active
                // scenario.
                IUserNotification errorMessage = new CalculationUserNotification(
                    2, 
                    NotificationLevel.Error,
                    unsupportedEngineID,
                    "PreCalculationSource",
                    project.DomainDataSet.ScenarioManager.ActiveScenarioID, 
                    String.Empty,
                    ActiveScenarioID,
                    applicationModel.Description.LabelShort);

                // Wrapped in an ArrayList because AddRange takes a collection.
                project.UserNotificationManager.AddRange(new ArrayList(new[] { errorMessage }));
                project.UserNotificationManager.Refresh();

                isValidated = false;
                MessageBoxLibrary.ShowInfo(applicationModel.UserInterface.OwnerWindow as IWin32Window,
                            TextManager.Current["ValidationExecutionFailed"],
                            applicationModel.Description.Label);
                applicationModel.ApplicationEventChannel.NotifyApplicationChanged(this, ApplicationChangeType.UserNotificationPostedForProject);
            }
            // Reached by the in-place engine path, by the unsupported path, and when validation is
            // not supported for the scenario.
            return isValidated;
		}

        /// <summary>
        /// Checks whether the gravity-derived engine, fetched by name, has stored tap data for this
        /// action's scenario.
        /// </summary>
        private bool HasTapResults(IDomainDataSet dataSet)
        {
            GravityDerivedNumericalEngine gdEngine = (GravityDerivedNumericalEngine)dataSet.NumericalEngine("GravityDerivedEngine");
            return gdEngine.HasPersistedTapDataForScenario(ActiveScenarioID);
        }

        /// <summary>
        /// Builds the list of engine names allowed for the running product. For one product the
        /// list depends on the active license's product ID. Any product or license not listed
        /// leaves the list empty, so every engine counts as unsupported.
        /// </summary>
        private bool SupportsNumericalEngine(IDomainApplicationModel applicationModel)
        {
            IList<string> validEngines = new List<string>();

            switch ((HmiProductBeta)applicationModel.Description.HmiProduct)
            {
                case HmiProductBeta.Zendadex:
                    validEngines.Add("CivilStormDynamicEngine");
                    validEngines.Add("SwmmEngine");
                    validEngines.Add("GVFEngine");
                    validEngines.Add("GVFPressureEngine");
                    break;

                case HmiProductBeta.Ixsalio:
                    validEngines.Add("CivilStormDynamicEngine");
                    validEngines.Add("SwmmEngine");
                    validEngines.Add("GVFEngine");
                    break;

                case HmiProductBeta.Garvivik:
                case HmiProductBeta.StormConveyanceProduct:
                    validEngines.Add("GVFEngine");
                    break;

                case HmiProductBeta.PondPack:
                    validEngines.Add("GVFPressureEngine");
                    break;

                case HmiProductBeta.Melrevik:
                    // Inner switch on the license's product ID; an unmatched ID adds no engines.
                    switch ((ProductId)applicationModel.LicensedFeatureSet.GetActiveLicense().Product.ID)
                    {
                        case ProductId.WaterOpsOpertator:
                            validEngines.Add("CivilStormDynamicEngine");
                            validEngines.Add("SwmmEngine");
                            validEngines.Add("GVFEngine");
                            validEngines.Add("GVFPressureEngine");
                            break;

                        case ProductId.Bentley_WaterGEMS:
                            validEngines.Add("CivilStormDynamicEngine");
                            validEngines.Add("SwmmEngine");
                            validEngines.Add("GVFEngine");
                            break;

                        case ProductId.WaterPrimerOperator:
                        case ProductId.WaterPrimerSUDA:
                        case ProductId.WaterObserver:
                        case ProductId.WaterFacilitator:
                        case ProductId.WaterConductor:
                            validEngines.Add("GVFEngine");
                            break;

                        case ProductId.WaterPressureOperator:
                            validEngines.Add("GVFPressureEngine");
                            break;
                    }
                    break;
            }
            
            IDomainDataSet dataSet = ((IDomainProject)applicationModel.ProjectManager.CurrentProject).DomainDataSet;
            
            // An exact, case-sensitive name match against the scenario's active engine.
            return validEngines.Contains(ActiveEngineLibrary.GetActiveNumericalEngineName(dataSet,ActiveScenarioID));
        }

        /// <summary>
        /// Runs design-standard validation and returns its result when the user option is on.
        /// Otherwise it clears the stored design-standard messages and returns true, so the
        /// combined result depends only on engine validation.
        /// </summary>
        private bool IncludeValidateDesignStandards(IDomainApplicationModel applicationModel)
        {
            IDomainApplicationModel currentModel = applicationModel;
		    //Pi project has no validate DS menus, need to clear unsatisfied design standard messages so they don't go to user messages
		    if(((GraphicalDomainGlobalUserOptions)currentModel.UserOptions).ValidateDesignStandards)
            {
                return applicationModel.GetActionFactory<StormSewerActionFactory>()
                    .GetValidateDesignStandardsAction().Execute();
            }

		    // Relies on the current project being a DomainProjectBase whose lead file is a
		    // StormSewerSettingsFile; any other type makes these casts throw.
		    DesignStandardQueryBasedMessagesManager unsatisfiedDSMsgFileLinkController = 
			    (DesignStandardQueryBasedMessagesManager)((StormSewerSettingsFile)((DomainProjectBase)applicationModel.ProjectManager.CurrentProject).LeadProjectFile).DesignStandardMessagesManager;
		    //don't need to run validate DS it must be clear the messages.
		    unsatisfiedDSMsgFileLinkController.Clear();
		    return true;
	    }
		#endregion // End of ActionBase Interface Implementation
    }
}
