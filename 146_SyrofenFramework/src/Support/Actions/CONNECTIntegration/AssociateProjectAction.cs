namespace Syrofen.Framework.Support.Actions.CONNECTIntegration
{
	using System;
	using System.Globalization;
	using ConnectClientIntegration;
	using Framework.Application;
	using LicensingFacade;
	using Syrofen.Support.Support;
	using Syrofen.Support.User;

	/// <summary>
	/// An action to asscociate a specific Project with a new/existing CONNECT Project.
	/// </summary>
	public class AssociateProjectAction : ActionBase<bool, IQueryApplicationState>
	{
		private IMessageHandler m_messageHandler;

		/// <summary>
		/// This overload never starts project tracking after the project is associated.
		/// </summary>
		public AssociateProjectAction(IQueryApplicationState queryApplication, IntPtr ownerWindow, IMessageHandler messageHandler)
			: this(queryApplication, false, ownerWindow, messageHandler)
		{
		}

        /// <summary>
        /// An action to asscociate a specific Project with a new/existing CONNECT Project.
        /// </summary>
		public AssociateProjectAction(IQueryApplicationState queryApplication, bool shouldStartProjectTracking, IntPtr ownerWindow, IMessageHandler messageHandler)
			: base("AssociateProjectAction", queryApplication) 
		{
			OwnerWindowHandle = ownerWindow;
			ShouldStartProjectTracking = shouldStartProjectTracking;
			m_messageHandler = messageHandler;
		}

        protected override bool ExecuteImpl(IQueryApplicationState queryApplicationState)
		{
			IApplicationModel appModel = queryApplicationState.QueryApplicationModel<IApplicationModel>();

			// The feature is marked only when tracking was asked for, so a plain association
			// records no mark.
			if (ShouldStartProjectTracking)
			{
				appModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.BentleyCloudServices_AssociateProject);
			}

			// Without cloud services the action does nothing and returns false.
			if (appModel.LicensedFeatureSet.IsBentleyCloudServicesAvailable())
			{
				IDomainProject4 project = queryApplicationState.QueryCurrentProject<IDomainProject4>();
				// The GUID already linked to the project is passed to the chooser as the current
				// choice.
				Guid connectionProjectGUID = project.GetCONNECTEDProjectGUID();
				ProjectInformation projectInfo;

				License activeLicense = appModel.LicensedFeatureSet.GetActiveLicense();
				ConnectClient client = appModel.LicensedFeatureSet.GetActiveCONNECTClient();

				string currentCulture = CultureInfo.CurrentCulture.Name;
				string chooserTitle = TextManager.Current["cc_ProjectChooserTitle"];
				string chooserPrompt = TextManager.Current["cc_ProjectChooserPrompt"];

				EnumCONNECTClientErrorStatus result = client.RunProjectChooser(activeLicense.Product.ID, connectionProjectGUID, 
					OwnerWindowHandle, currentCulture, chooserTitle, chooserPrompt, out projectInfo);

				// A failed chooser gives a warning only when a message handler was supplied; the
				// action fails either way.
				if (result != EnumCONNECTClientErrorStatus.Success)
				{
					if (MessageHandler != null)
					{
						MessageHandler.ShowWarning(TextManager.Current["AssociateProjectAction_ProjectChooserFailed"]);
					}
					return false;
				}

				// A null project info or an empty GUID counts as no choice, and the action returns
				// false with no message.
				if (projectInfo != null)
				{
					Guid infoGuid = projectInfo.ID;
					if (infoGuid != Guid.Empty)
					{
						project.AssociateProject(projectInfo.ID, projectInfo.Name);
						if (ShouldStartProjectTracking)
						{
							// Tracking starts only after AssociateProject, so
							// StartConnectProjectTracking reads the newly stored GUID.
							appModel.GetActionFactory<ActionFactory>().GetStartConnectProjectTracking().Execute();  
						}
						return true;
					}
				}
			}

			return false;
		}

		/// <summary>
		/// Gets or sets the owner window handle for the project chooser.
		/// </summary>
		/// <value>The owner window handle.</value>
		private IntPtr OwnerWindowHandle { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether [should start project tracking].
		/// </summary>
		/// <value>
		/// 	<c>true</c> if [should start project tracking]; otherwise, <c>false</c>.
		/// </value>
		private bool ShouldStartProjectTracking { get; set; }

		/// <summary>
		/// Gets the message handler.
		/// </summary>
		/// <value>The message handler.</value>
		private IMessageHandler MessageHandler
		{
			get
			{
				return m_messageHandler;
			}
		}
	}
}
