/*
 * Opens the portal page of the cloud project linked to the current project, using the GUID stored
 * on that project. ExecuteImpl records a feature-tracking mark, checks that cloud services are
 * available, and asks the active cloud client for the page address. Only a successful lookup
 * starts a process and returns true; every other path shows a warning through ShowMessage and
 * returns false.
 */
namespace Syrofen.Framework.Support.Actions.CONNECTIntegration
{
	using System.Diagnostics;
	using Framework.Application;
	using Syrofen.ConnectClientIntegration;
	using Syrofen.Support.Support;
	using Syrofen.Support.User;

	/// <summary>
	/// An action that opens the project portal for the active CONNECT Project.
	/// </summary>
	public class OpenProjectPortalAction : ActionBase<bool, IQueryApplicationState>
	{
		private IMessageHandler m_messageHandler;

        /// <summary>
        /// An action that opens the project portal for the active CONNECT Project.
        /// </summary>
		public OpenProjectPortalAction(IQueryApplicationState queryApplicationState, IMessageHandler messageHandler)
			: base("OpenProjectPortalAction", queryApplicationState)
		{
			m_messageHandler = messageHandler;
		}

		protected override bool ExecuteImpl(IQueryApplicationState queryApplicationState)
		{
			IApplicationModel appModel = queryApplicationState.QueryApplicationModel<IApplicationModel>();

			// The mark is recorded before the availability check, so it is recorded even when
			// services turn out to be unavailable.
			appModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.BentleyCloudServices_ProjectPortal);

			if (appModel.LicensedFeatureSet.IsBentleyCloudServicesAvailable())
			{
				IDomainProject4 project = queryApplicationState.QueryCurrentProject<IDomainProject4>();
				ConnectClient client = appModel.LicensedFeatureSet.GetActiveCONNECTClient();
				string url = string.Empty;

				// This method does not check that the project is linked before the lookup; any
				// status other than Success is reported below, and the method returns false.
				EnumCONNECTClientErrorStatus result = client.GetProjectProtal(project.GetCONNECTEDProjectGUID(), out url);

				if (result == EnumCONNECTClientErrorStatus.Success)
				{
					Process.Start(url);
					return true;
				}

				ShowMessage(TextManager.Current["OpenProjectPortal_CCFailedToOpenProjectPortal", TextManager.Current[ConnectClient.GetResourceStringKeyForErrorStatus(result)]] );
			}
			else
			{
				ShowMessage(TextManager.Current["OpenProjectPortal_BentleyCloudServicesNotAvailable"]);
			}

			return false;
		}

		/// <summary>
		/// Does nothing when no message handler was supplied, so failures are then silent apart
		/// from the false result.
		/// </summary>
		private void ShowMessage(string message)
		{
			if (MessageHandler != null)
			{
				MessageHandler.ShowWarning(message);
			}
		}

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
