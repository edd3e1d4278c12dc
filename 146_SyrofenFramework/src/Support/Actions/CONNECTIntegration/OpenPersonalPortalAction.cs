/*
 * Asks the active cloud client for the current user's personal portal address and opens it,
 * reporting failures as warnings. ExecuteImpl records a feature-tracking mark on every run and
 * then checks that cloud services are available. Only a successful URL lookup starts a process and
 * returns true; every other path shows a warning through ShowMessage and returns false.
 * ShowMessage does nothing when no message handler was supplied.
 */
namespace Syrofen.Framework.Support.Actions.CONNECTIntegration
{
	using System.Diagnostics;
	using Framework.Application;
	using Syrofen.ConnectClientIntegration;
	using Syrofen.Support.Support;
	using Syrofen.Support.User;

	/// <summary>
	/// An action that opens the personal portal of the active CONNECT user.
	/// </summary>
	public class OpenPersonalPortalAction : ActionBase<bool, IQueryApplicationState>
	{
		private IMessageHandler m_messageHandler;
		public OpenPersonalPortalAction(IQueryApplicationState queryApplicationState, IMessageHandler messageHandler)
			: base("OpenPersonalPortalAction", queryApplicationState) 
		{
			m_messageHandler = messageHandler;
		}

		protected override bool ExecuteImpl(IQueryApplicationState queryApplicationState)
		{
			IApplicationModel appModel = queryApplicationState.QueryApplicationModel<IApplicationModel>();

			appModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.BentleyCloudServices_PersonalPortal);

			if (appModel.LicensedFeatureSet.IsBentleyCloudServicesAvailable())
			{
				ConnectClient client = appModel.LicensedFeatureSet.GetActiveCONNECTClient();
				string url = string.Empty;
				EnumCONNECTClientErrorStatus result = client.GetPersonalPortalURL(out url);

				if (result == EnumCONNECTClientErrorStatus.Success)
				{
					Process.Start(url);
					return true;
				}
				
				// The warning is built from a format resource, with the resource text for the
				// client's error status filled in as its argument.
				ShowMessage(TextManager.Current["OpenPersonalPortal_CCFailedToGetPersonalPortalURL",
					TextManager.Current[ConnectClient.GetResourceStringKeyForErrorStatus(result)]] );
			}
			else
			{
				ShowMessage(TextManager.Current["OpenPersonalPortal_BentleyCloudServicesNotAvailable"] );
			}
			
			return false;
		}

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
