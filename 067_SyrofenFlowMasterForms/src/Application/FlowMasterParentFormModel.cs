using System;
using System.Windows.Forms;

using Syrofen.Domain.LibraryObjects.Install;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Windows.Forms.Support;
using Syrofen.Support.Library;
using Syrofen.FlowMaster.Adapting;
using Syrofen.FlowMaster.Adapting.ProjectExplorer;
using Syrofen.FlowMaster.Domain;

namespace Syrofen.FlowMaster.Application
{
	/// <summary>
	/// The form model of the program's main window: the application model, the current project
	/// and the project explorer's tree of the open projects.
	/// </summary>
	public class FlowMasterParentFormModel : SyrofenParentFormModel
	{
		private ProjectExplorerTreeEditorModel m_projectExplorerTreeEditorModel;
		private readonly FlexTableDefinitionEventChannel m_flexTableDefinitionEventChannel = new FlexTableDefinitionEventChannel();

		/// <summary>
		/// Raised when a project is to be created from outside the main window (the welcome
		/// dialog); the main window creates it as File New does.
		/// </summary>
		public static event EventHandler ProjectCreated;

		public FlowMasterParentFormModel(IApplicationModel aapplicationModel)
			: base("FlowMasterParentFormModel", aapplicationModel)
		{
		}

		public static void OnProjectCreated(object sender)
		{
			if (ProjectCreated != null)
				ProjectCreated(sender, EventArgs.Empty);
		}

		public FlowMasterApplicationModel FlowMasterApplicationModel
		{
			get { return (FlowMasterApplicationModel)ApplicationModel; }
		}

		public FlowMasterProject FlowMasterProject
		{
			get { return (FlowMasterProject)CurrentProject; }
		}

		public Syrofen.Framework.Support.DomainElementEventChannel DomainElementEventChannel
		{
			get { return FlowMasterApplicationModel.DomainElementEventChannel; }
		}

		public FlexTableDefinitionEventChannel FlexTableDefinitionEventChannel
		{
			get { return m_flexTableDefinitionEventChannel; }
		}

		/// <summary>
		/// The tree of the project explorer, made on first use; it follows the projects that the
		/// application opens and closes.
		/// </summary>
		public ProjectExplorerTreeEditorModel ProjectExplorerTreeEditorModel
		{
			get
			{
				if (m_projectExplorerTreeEditorModel == null)
					m_projectExplorerTreeEditorModel = new ProjectExplorerTreeEditorModel(null, FlowMasterApplicationModel);
				return m_projectExplorerTreeEditorModel;
			}
		}

		/// <summary>
		/// The editor model of the project properties dialog, on properties of its own that the
		/// dialog fills from the project's options.
		/// </summary>
		public ProjectPropertiesPropertyEditorModel NewProjectPropertiesDisconnectedModel(IProject aproject)
		{
			return new ProjectPropertiesPropertyEditorModel(new ProjectPropertiesManager());
		}

		public AboutBoxFormModel NewAboutBoxFormModel()
		{
			return new AboutBoxFormModel(ApplicationModel);
		}

		/// <summary>
		/// Shows the help item (a HelpParameter) of the program's help.
		/// </summary>
		public void DisplayHelpItem(Control acontrol, HtmlHelp ahelp, int ahelpItem)
		{
			ahelp.ShowHelp(acontrol, HtmlHelp.HelpWindowType.TriPane, ahelpItem);
		}

		/// <summary>
		/// Installs the engineering libraries that the given installer file lists into the
		/// program's common data folder (application name and major version).
		/// </summary>
		public void RegisterEngineeringLibraries(string axmlInstallerFilename, string aapplicationName, bool anetworkLock)
		{
			string libraryPath = ApplicationLibrary.GetCommonApplicationDataPath(
				aapplicationName + "\\" + ApplicationModel.Description.Version.Major.ToString(System.Globalization.CultureInfo.InvariantCulture) + "\\", !anetworkLock);
			new EngineeringLibraryRegistrar().Install(axmlInstallerFilename, libraryPath);
		}
	}
}
