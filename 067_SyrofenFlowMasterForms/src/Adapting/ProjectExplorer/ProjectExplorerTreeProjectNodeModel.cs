using System.IO;
using Syrofen.FlowMaster.Application;
using Syrofen.FlowMaster.Domain;

namespace Syrofen.FlowMaster.Adapting.ProjectExplorer
{
	/// <summary>
	/// The top node of one open project in the project explorer; its identifier is the project.
	/// </summary>
	public class ProjectExplorerTreeProjectNodeModel : ProjectExplorerTreeNodeModel
	{
		public ProjectExplorerTreeProjectNodeModel(FlowMasterProject aproject)
			: base(ProjectExplorerTreeNodeType.Project, aproject, null)
		{
		}

		public override FlowMasterProject Project
		{
			get { return (FlowMasterProject)Identifier; }
		}

		/// <summary>
		/// Worksheets and folders at the top of a project have no parent folder (0).
		/// </summary>
		public override int ElementId
		{
			get { return 0; }
		}

		public override string Label
		{
			get { return Path.GetFileName(Project.FullPath); }
		}
	}
}
