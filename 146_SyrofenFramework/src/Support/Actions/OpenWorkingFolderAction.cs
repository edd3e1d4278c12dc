/*
 * Opens the local user temporary directory, used as the working folder, and records the
 * working-folder feature mark.
 */
using System.Diagnostics;
using FTGUID = Syrofen.Framework.Application.FeatureTrackingGUIDs;

namespace Syrofen.Framework.Support.Actions
{
	public class OpenWorkingFolderAction : FeatureTrackingActionBase<bool, IQueryApplicationState>
	{
		public OpenWorkingFolderAction(IQueryApplicationState queryApplicationState)
			: base("OpenWorkingFolderAction", queryApplicationState)
		{
		}

		/// <summary>
		/// Reads LocalUserTemporaryDirectory from the application description and hands it to the
		/// shell. It returns true once Process.Start returns.
		/// </summary>
		protected override bool ExecuteImpl(IQueryApplicationState queryApplicationState)
		{
			var applicationModel = queryApplicationState.QueryApplicationModel<Application.IApplicationModel>();
			applicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingMark);
			var workingPath = applicationModel.Description.LocalUserTemporaryDirectory;
			Process.Start(workingPath);
			return true;
		}

		protected override System.Guid FeatureTrackingMark
		{
			get { return FTGUID.FileOpenWorkingFolder; }
		}
	}
}
