/*
 * Validates one scenario with the dynamic engine without running a compute, and reports the
 * outcome to the user. The engine is set up with formatters, the owner window, the notification
 * list and an optional terrain reader. Validation is wrapped in start and end compute events.
 * Engine exceptions become notifications, and the action returns whether validation passed.
 */
using System;
using Syrofen.Framework.Support;
using Syrofen.Framework.Support.Actions;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Domain.StormSewer;
using Syrofen.Domain.StormSewer.Library;
using Syrofen.Support.User;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Support.Support;
using Syrofen.Support.NumericalMethods;
using Syrofen.Calculations.Support;
using Syrofen.Calculations.GravityDerived;
using Syrofen.StormSewerProduct.Support.EditorModel.Components.DTM;
using Syrofen.StormSewerProduct.Application;

namespace Syrofen.StormSewerProduct.Support.Actions.Analysis.Calculations
{
    /// <summary>
    /// Validation-only action for one scenario. It returns false when the engine throws fatal or
    /// warning exceptions.
    /// </summary>
    public class DWValidateAction : ActionBase<Boolean, IQueryApplicationState>
    {
        #region Constructor
        //--------------------------------------------------------------------------------------------------
        public DWValidateAction(IQueryApplicationState queryApplicationState, int scenarioID)
            : base("ValidateAction", queryApplicationState)
        {
            // The scenario is fixed at construction, and every later step validates and reports on
            // this one ID.
            ActiveScenarioID = scenarioID;
        }
        //--------------------------------------------------------------------------------------------------
        #endregion

        #region ActionBase<Boolean, IQueryApplicationState> Overrides
        //--------------------------------------------------------------------------------------------------
        protected override Boolean ExecuteImpl(IQueryApplicationState queryApplicationState)
        {
            // Starts as true and changes only when one of the two engine exceptions is caught.
            Boolean validationPassed = true;

            StormSewerProductApplicationModel stormApplicationModel = queryApplicationState.QueryApplicationModel<StormSewerProductApplicationModel>();
            IDomainProject project = queryApplicationState.QueryCurrentProject<IDomainProject>();

            // Earlier notifications are cleared, so the count checked at the end reflects only
            // this validation.
            project.UserNotificationManager.Clear();

            ModelingElementCollection scenarios = new ModelingElementCollection();
            scenarios.Add(project.DomainDataSet.ScenarioManager.Element(ActiveScenarioID));

            INumericalEngine dwNumericalEngine = project.DomainDataSet.NumericalEngine("CivilStormDynamicEngine");
            ((Syrofen.CivilStorm.Calculations.CSDNumericalEngineBase)dwNumericalEngine).ValidateData = true;
            ((Syrofen.CivilStorm.Calculations.CSDNumericalEngineBase)dwNumericalEngine).NumericFormatterMap = stormApplicationModel.NumericFormatterMap;
            ((Syrofen.CivilStorm.Calculations.CSDNumericalEngineBase)dwNumericalEngine).OwnerWindow = stormApplicationModel.UserInterface.OwnerWindow;
            ((Syrofen.CivilStorm.Calculations.CSDNumericalEngineBase)dwNumericalEngine).UserNotifications = project.UserNotificationManager;

            // With no active terrain model the reader stays null. The assignment below still runs,
            // so any reader left from an earlier setting is replaced with null.
            DTMSettingElement setting = stormApplicationModel.GetActiveTerrainModel();
            IDTMSurfaceReader surfaceReader = null;
            
            if (setting != null)
            {
                surfaceReader = new DTMLinkGroundElevationReader(project.DomainDataSet, setting);
            }

            ((NumericalEngineBase)dwNumericalEngine).DTMSurfaceReader = surfaceReader;

            // The start event comes before validation and the end event sits in finally, so
            // listeners always receive the end event even when validation throws.
            try
            {
                stormApplicationModel.ApplicationEventChannel.NotifyApplicationChanged(this, ApplicationChangeType.StartCompute);

                ((IValidatingNumericalEngine)dwNumericalEngine).Validate(scenarios);
            }
            catch (EngineFatalErrorException exception)
            {
                // Fatal errors and warnings are handled the same way: the result becomes false,
                // and the exception's notifications are added and shown. Other exception types
                // pass up after finally runs.
                validationPassed = false;
                project.UserNotificationManager.AddRange(exception.UserNotifications);
                project.UserNotificationManager.Refresh();
            }
            catch (EngineWarningsException exception)
            {
                validationPassed = false;
                project.UserNotificationManager.AddRange(exception.UserNotifications);
                project.UserNotificationManager.Refresh();
            }
            finally
            {
                stormApplicationModel.ApplicationEventChannel.NotifyApplicationChanged(this, ApplicationChangeType.EndCompute);

                // The scenario is announced as computed only when the gravity-derived engine holds
                // persisted tap data for it.
                if (HasTapResults(project.DomainDataSet))
                {
                    stormApplicationModel.ScenarioEventChannel.NotifyScenarioChanged(this, ScenarioChangeType.Computed, ActiveScenarioID);
                }

                // May insert a sanitary-loads warning at the front of the list. That raises the
                // notification count without changing validationPassed.
                ApplySanitaryLoadsUserNotificationIfNeeded(project, scenarios, SourceKeys.HydraulicsValidation);
            }

            // The message is chosen by notification count, not by the return value, so the
            // sanitary warning alone still produces the with-errors text.
            if (project.UserNotificationManager.Count > 0)
            {
                MessageBoxLibrary.ShowInfo((System.Windows.Forms.IWin32Window)stormApplicationModel.UserInterface.OwnerWindow, TextManager.Current["validationcomplete_witherrors"], stormApplicationModel.Description.Label);
                stormApplicationModel.ApplicationEventChannel.NotifyApplicationChanged(this, ApplicationChangeType.ShowUserNotifications);
            }
            else
            {
                MessageBoxLibrary.ShowInfo((System.Windows.Forms.IWin32Window)stormApplicationModel.UserInterface.OwnerWindow, TextManager.Current["validationNoErrorsFound"], stormApplicationModel.Description.Label);
            }

            return validationPassed;
        }
        //--------------------------------------------------------------------------------------------------

        //--------------------------------------------------------------------------------------------------
        protected void ApplySanitaryLoadsUserNotificationIfNeeded(IDomainProject project,
                                                                  ModelingElementCollection scenarios,
                                                                  String sourceKey)
        {
            // Applies only to the sanitary sewer product. Each scenario that has elements with
            // sanitary loads gets one warning.
            if ((HmiProductBeta)project.ProjectManager.ApplicationModel.Description.HmiProduct == HmiProductBeta.SanitarySewer)
            {
                foreach (IModelingElement scenario in scenarios)
                {
                    if (StormSewerHelperLibrary.GetElementsWithSanitaryLoads(project.DomainDataSet, scenario.Id).Count > 0)
                    {
                        // The warning is inserted at index 0, so it is listed ahead of the
                        // engine's own notifications.
                        IUserNotification notification = new CalculationUserNotification(2, NotificationLevel.Warning, MessageKeys.SS3LibrarySelectionWarning.ToString(), sourceKey, scenario.Id, "-1", scenario.Id);

                        ((UserNotificationManager)project.UserNotificationManager).Insert(0, new object[] { notification });
                    }
                }
            }
        }
        //--------------------------------------------------------------------------------------------------
        #endregion

        #region Methods
        //--------------------------------------------------------------------------------------------------
        private bool HasTapResults(IDomainDataSet dataSet)
        {
            // The cast assumes the gravity-derived engine is registered under this name. The
            // scenario checked is the action's active one.
            GravityDerivedNumericalEngine numericalEngine = (GravityDerivedNumericalEngine)dataSet.NumericalEngine("GravityDerivedEngine");
            return numericalEngine.HasPersistedTapDataForScenario(ActiveScenarioID);
        }
        //--------------------------------------------------------------------------------------------------
        #endregion

        #region Properties
        //--------------------------------------------------------------------------------------------------
        private int ActiveScenarioID
        {
            get;
            set;
        }
        //--------------------------------------------------------------------------------------------------
        #endregion
    }
}
