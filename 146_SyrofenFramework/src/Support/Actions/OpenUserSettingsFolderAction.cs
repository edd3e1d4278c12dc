/*
 * Opens the local user settings directory in the shell and records the user-settings feature mark.
 */
using FTGUID = Syrofen.Framework.Application.FeatureTrackingGUIDs;
using System.Diagnostics;

namespace Syrofen.Framework.Support.Actions
{
	public class OpenUserSettingsFolderAction : FeatureTrackingActionBase<bool, IQueryApplicationState>
	{
		public OpenUserSettingsFolderAction(IQueryApplicationState queryApplicationState)
			: base("OpenUserSettingsFolderAction", queryApplicationState)
		{
		}

		/// <summary>
		/// The folder comes from the application description's LocalUserSettingsDirectory. The
		/// method returns true once Process.Start returns, and start failures throw.
		/// </summary>
		protected override bool ExecuteImpl(IQueryApplicationState queryApplicationState)
		{
			var applicationModel = queryApplicationState.QueryApplicationModel<Application.IApplicationModel>();
			applicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingMark);
			var settingsPath = applicationModel.Description.LocalUserSettingsDirectory;
			Process.Start(settingsPath);
			return true;
		}

		protected override System.Guid FeatureTrackingMark
		{
			get { return FTGUID.FileOpenUserSettingsFolder; }
		}
	}
}
