/*
 * Opens Windows Explorer on the folder of the current project's file with that file selected. It
 * also records the file-location feature mark.
 */
using System.Diagnostics;
using FTGUID = Syrofen.Framework.Application.FeatureTrackingGUIDs;

namespace Syrofen.Framework.Support.Actions
{
	public class OpenFileLocationAction : FeatureTrackingActionBase<bool, IQueryApplicationState>
	{
		public OpenFileLocationAction(IQueryApplicationState queryApplicationState)
			: base("OpenFileLocationAction", queryApplicationState)
		{
		}

		/// <summary>
		/// Builds the argument "/select, " followed by the project's full path. That asks
		/// explorer.exe to open the containing folder and highlight the file. It returns true once
		/// Process.Start returns, and start failures surface as exceptions.
		/// </summary>
		protected override bool ExecuteImpl(IQueryApplicationState queryApplicationState)
		{
			var applicationModel = queryApplicationState.QueryApplicationModel<Application.IDomainApplicationModel>();
			applicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingMark);
			var project = applicationModel.ProjectManager.CurrentProject;
			var url = project.FullPath;
			Process.Start("explorer.exe", "/select, " + url);
			return true;
		}

		protected override System.Guid FeatureTrackingMark
		{
			get { return FTGUID.FileOpenFileLocation; }
		}
	}
}
