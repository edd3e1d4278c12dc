namespace Syrofen.StormSewerProduct.Application
{
	/// <summary>
	/// This is the model for the criticalness of user notifications.
	/// </summary>
	public class StormSewerUserNotificationDetailEditorFormModel : Framework.Application.UserNotificationDetailEditorFormModel
	{
		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="StormSewerUserNotificationDetailEditorFormModel"/> class.
		/// </summary>
		public StormSewerUserNotificationDetailEditorFormModel(int aintElementId, int aintScenarioId, int aintTimeIndex, 
			string messageKey,
			Framework.Application.ProcessUserNotificationsDelegate adelegateProcessor, Framework.Adapting.ZoomToElementHandler adelegateZoomTo, Framework.Application.ISelectionInteraction aselectionInteraction)
			: base(aintElementId, aintScenarioId, aintTimeIndex, messageKey, adelegateProcessor, adelegateZoomTo, aselectionInteraction)
		{ }

		#endregion

		#region UserNotificationDetailEditorFormModel Overrides

		/// <summary>
		/// Gets the new user notification manager.
		/// </summary>
		/// <returns><see cref="Framework.Manager.UserNotificationManager"/></returns>
		protected override Framework.Manager.IUserNotificationManager GetNewUserNotificationManager()
		{
			// The detail manager is tied to the current project, so notifications come from that
			// project's results.
			return new StormSewerDetailUserNotificationManager(DomainApplicationModel.ProjectManager, DomainApplicationModel.ProjectManager.CurrentProject);
		}

		#endregion

		#region StormSewerDetailUserNotificationManager Class

		/// <summary>
		/// Storm Sewer Detail User Notification Manager.
		/// </summary>
		private class StormSewerDetailUserNotificationManager : Framework.Manager.UserNotificationManager
		{
			#region Constructors

			/// <summary>
			/// Initializes a new instance of the <see cref="StormSewerDetailUserNotificationManager"/> class.
			/// </summary>
			public StormSewerDetailUserNotificationManager(Framework.Application.IProjectManager amanagerProject, Framework.Application.IProject aprojectOwner)
				: base(amanagerProject, aprojectOwner)
			{ }

			#endregion

			#region Method Overrides

			/// <summary>
			/// Gets the time index field descriptor.
			/// </summary>
			/// <returns></returns>
			protected override Framework.Manager.TimeIndexField GetTimeIndexField()
			{
				// This swaps in the time index field below, so the detail view lists hydraulic
				// time steps.
				return new StormSewerDetailTimeIndexField(this);
			}

			#endregion
		}

		#endregion

		#region StormSewerDetailTimeIndexField Class

		/// <summary>
		/// Storm Sewer Detail Time Index field.
		/// </summary>
		private class StormSewerDetailTimeIndexField : Framework.Manager.TimeIndexField
		{
			#region Constructors

			/// <summary>
			/// Initializes a new instance of the <see cref="StormSewerDetailTimeIndexField"/> class.
			/// </summary>
			public StormSewerDetailTimeIndexField(Framework.Manager.UserNotificationManager amanagerUserNotification)
				: base(amanagerUserNotification)
			{ }

			#endregion

			#region Method Overrides

			/// <summary>
			/// Initializes the time steps.
			/// </summary>
			protected override void InitializeTimeSteps(Syrofen.Domain.IResultDataConnection rdc, int scenarioID)
			{
				// This assumes rdc is a GenericCompositeResultDataConnection. Any other type gives
				// null here, and the next line throws.
				Syrofen.Domain.ModelingObjects.GenericCompositeResultDataConnection genericdc = rdc as Syrofen.Domain.ModelingObjects.GenericCompositeResultDataConnection;

				Syrofen.Domain.IResultDataConnection eventResultDataConnection = genericdc.GetActiveResultDataConnection(scenarioID);
				if (eventResultDataConnection is Syrofen.Domain.ITranslatingTimeStepsResultDataConnection)
				{
					// use hydraulic time step
					Syrofen.Domain.ITranslatingTimeStepsResultDataConnection tstrdc = eventResultDataConnection as Syrofen.Domain.ITranslatingTimeStepsResultDataConnection;
					// Both flags are saved so the raw hydraulic steps can be read with both
					// switched off, then restored. If TimeStepsInSeconds throws, the flags stay
					// false.
					bool bTempHydrologicTimeSteps = tstrdc.UseHydrologicTimeSteps;
					bool bTempReportingHydraulicTimeSteps = tstrdc.UseReportingHydraulicTimeSteps;
					tstrdc.UseReportingHydraulicTimeSteps = false;
					tstrdc.UseHydrologicTimeSteps = false;
					TimeSteps = tstrdc.TimeStepsInSeconds(scenarioID);
					tstrdc.UseReportingHydraulicTimeSteps = bTempReportingHydraulicTimeSteps;
					tstrdc.UseHydrologicTimeSteps = bTempHydrologicTimeSteps;
				}
				else
				{
					// Connections that cannot translate time steps fall back to the outer
					// connection's own steps.
					TimeSteps = rdc.TimeStepsInSeconds(scenarioID);
				}
			}

			#endregion
		}
		#endregion
	}
}
