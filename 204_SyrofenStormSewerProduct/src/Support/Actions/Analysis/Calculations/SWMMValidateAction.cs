/*
 * Validates one scenario's input with the SWMM engine and reports the outcome in a message box.
 * ExecuteImpl clears the project's notifications and configures the engine for validation,
 * including an optional terrain-surface reader. It brackets Validate with StartCompute and
 * EndCompute events and turns the engine's fatal-error and warning exceptions into notifications.
 * Afterwards it may signal a sewer-system rebuild and adds a sanitary-loads notice for the
 * StormSewer product. The message shown then depends on whether any notification exists.
 */
using Syrofen.CivilStorm.Calculations;
using Syrofen.Framework.Application;
using Syrofen.Domain;
using Syrofen.Calculations.GravityDerived;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.StormSewer.Library;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Framework.Support.Actions;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Calculations.Support;
using Syrofen.StormSewerProduct.Support.EditorModel.Components.DTM;
using Syrofen.Support.NumericalMethods;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.StormSewerProduct.Application;

namespace Syrofen.StormSewerProduct.Support.Actions.Analysis.Calculations
{
	public class SWMMValidateAction : ActionBase<bool, IQueryApplicationState>
	{
		public SWMMValidateAction(IQueryApplicationState queryApplicationState, int scenarioID): base("ValidateAction", queryApplicationState)
		{
			ActiveScenarioID = scenarioID;
		}

		protected override bool ExecuteImpl(IQueryApplicationState queryApplicationState)
		{
			// Stays true unless one of the two engine exceptions is caught; other exceptions
			// escape after the finally block runs.
			bool lSuccess = true;

			StormSewerProductApplicationModel applicationModel = 
				queryApplicationState.QueryApplicationModel<StormSewerProductApplicationModel>();

			IDomainProject project = queryApplicationState.QueryCurrentProject<IDomainProject>();

			// Clearing first means the count check at the end sees only notifications from this
			// validation.
			project.UserNotificationManager.Clear();
			ModelingElementCollection scenarios = new ModelingElementCollection();
			scenarios.Add(project.DomainDataSet.ScenarioManager.Element(ActiveScenarioID));

			// The engine is cast to CSDNumericalEngineBase, so a differently typed SwmmEngine
			// throws InvalidCastException. Validation mode, formatters, owner window and the
			// notification manager are all set on it before Validate.
			INumericalEngine engine = project.DomainDataSet.NumericalEngine("SwmmEngine");

			((CSDNumericalEngineBase)engine).ValidateData = true;
			((CSDNumericalEngineBase)engine).NumericFormatterMap = applicationModel.NumericFormatterMap;
			((CSDNumericalEngineBase)engine).OwnerWindow = applicationModel.UserInterface.OwnerWindow;
			((CSDNumericalEngineBase)engine).UserNotifications = project.UserNotificationManager;

			DTMSettingElement terrainModel = applicationModel.GetActiveTerrainModel();

			// With no active terrain model the reader is assigned null, replacing any reader
			// already set on the engine.
			IDTMSurfaceReader reader = null;
			if (terrainModel != null)
			{
				reader = new DTMLinkGroundElevationReader(project.DomainDataSet, terrainModel);
			}

			((NumericalEngineBase)engine).DTMSurfaceReader = reader;

			try
			{
				applicationModel.ApplicationEventChannel.NotifyApplicationChanged(this, ApplicationChangeType.StartCompute);

				((IValidatingNumericalEngine)engine).Validate(scenarios);
			}
			catch (EngineFatalErrorException e)
			{
				lSuccess = false;

				project.UserNotificationManager.AddRange(e.UserNotifications);
				project.UserNotificationManager.Refresh();
			}
			catch (EngineWarningsException ew)
			{
				lSuccess = false;

				project.UserNotificationManager.AddRange(ew.UserNotifications);
				project.UserNotificationManager.Refresh();
			}
			finally
			{
				// EndCompute is raised even when Validate throws, pairing with the StartCompute
				// above.
				applicationModel.ApplicationEventChannel.NotifyApplicationChanged(this, ApplicationChangeType.EndCompute);

				// Tap results persisted by the gravity-derived engine trigger a BuildSewerSystem
				// scenario change.
				if (HasTapResults(project.DomainDataSet)== true)
				{
					applicationModel.ScenarioEventChannel.NotifyScenarioChanged(this, 
						ScenarioChangeType.BuildSewerSystem, this.ActiveScenarioID);
				}

				ApplySanitaryLoadsUserNotificationIfNeeded(project, scenarios, "SwmmValidationSource");
			}

			// Any notification, including the informational sanitary-loads one, selects the
			// with-errors message and the posted-notification event.
			if (project.UserNotificationManager.Count > 0)
			{
				MessageBoxLibrary.ShowInfo((System.Windows.Forms.IWin32Window)applicationModel.UserInterface.OwnerWindow,
					TextManager.Current["validationcomplete_witherrors"], applicationModel.Description.Label);

				applicationModel.ApplicationEventChannel.NotifyApplicationChanged(this, 
					ApplicationChangeType.UserNotificationPostedForProject);
			}
			else
			{
				MessageBoxLibrary.ShowInfo((System.Windows.Forms.IWin32Window)applicationModel.UserInterface.OwnerWindow,
					TextManager.Current["validationNoErrorsFound"], applicationModel.Description.Label);
			}

			return lSuccess;
		}

		protected void ApplySanitaryLoadsUserNotificationIfNeeded(IDomainProject project,
			ModelingElementCollection scenarios, string sourceKey)
		{
			// Only the StormSewer product gets the notice. Each scenario with sanitary-load
			// elements has an Information notification inserted at index 0, so with several
			// scenarios the last one ends up first.
			if (project.ProjectManager.ApplicationModel.Description.HmiProduct == 
				(int)HmiProductBeta.StormSewer)
			{
				foreach (IModelingElement scenario in scenarios)
				{
					if (StormSewerHelperLibrary.GetElementsWithSanitaryLoads(project.DomainDataSet, 
						scenario.Id).Count > 0)
					{
						IUserNotification un = new CalculationUserNotification(2,
							NotificationLevel.Information, MessageKeys.SewerBuildingController.ToString(),
							sourceKey, scenario.Id, "-1", scenario.Id);
						((UserNotificationManager)project.UserNotificationManager).Insert(0, new object[] { un });
					}
				}
			}
		}

		private bool HasTapResults(IDomainDataSet dataSet)
		{
			// Hard cast: if GravityDerivedEngine is not a GravityDerivedNumericalEngine, this
			// throws instead of returning false.
			GravityDerivedNumericalEngine engine = 
				(GravityDerivedNumericalEngine)dataSet.NumericalEngine("GravityDerivedEngine");

			return engine.HasPersistedTapDataForScenario(this.ActiveScenarioID);
		}

		private int ActiveScenarioID { get; set; }
	}
}
