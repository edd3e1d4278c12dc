/*
 * Opens the application's common settings directory in the shell and records the program-data
 * feature mark.
 */
using FTGUID = Syrofen.Framework.Application.FeatureTrackingGUIDs;
using System.Diagnostics;

namespace Syrofen.Framework.Support.Actions
{
	public class OpenProgramDataFolderAction : FeatureTrackingActionBase<bool, IQueryApplicationState>
	{
		public OpenProgramDataFolderAction(IQueryApplicationState queryApplicationState)
			: base("OpenProgramDataFolderAction", queryApplicationState)
		{
		}

		/// <summary>
		/// Passing a directory path to Process.Start lets the shell open it in its folder viewer.
		/// It returns true once the call returns; a failure to start throws instead.
		/// </summary>
		protected override bool ExecuteImpl(IQueryApplicationState queryApplicationState)
		{
			var applicationModel = queryApplicationState.QueryApplicationModel<Application.IApplicationModel>();
			applicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingMark);
			var programDataDir = applicationModel.Description.CommonApplicationSettingsDirectory;
			Process.Start(programDataDir);
			return true;
		}

		protected override System.Guid FeatureTrackingMark
		{
			get { return FTGUID.FileOpenProgramDataLocation; }
		}
	}
}
