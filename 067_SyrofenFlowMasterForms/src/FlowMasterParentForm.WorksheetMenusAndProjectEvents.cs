/*
 * Menu clicks for pipe, weir, orifice and inlet worksheets each call AddWorksheet with one
 * ProjectExplorerTreeNodeType, and that type, not the menu name, decides which worksheet is added.
 * Project events from the model drive the main window's state. Adding or creating a project
 * enables the project controls and the engineering library. Removing a project closes its windows,
 * and removing the last one disables the controls and resets the library. Several helper objects
 * are built lazily on first read and cached in fields shared across the partial class.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Support;
using Syrofen.FlowMaster.Adapting.ProjectExplorer;
using Syrofen.FlowMaster.Application;
using Syrofen.FlowMaster.Domain;
using Syrofen.FlowMaster.Forms.Components;

namespace Syrofen.FlowMaster.Forms
{
	public partial class FlowMasterParentForm : SyrofenParentForm
	{
		/// <summary>
		/// The menu names and node types do not always match word for word: Elliptical maps to
		/// EllipseSectionWorksheet, and the slotted drain entries further down map to the SlotInlet
		/// types.
		/// </summary>
		private void menuButtonItemPipesElliptical_Click(object sender, EventArgs e)
		{
			AddWorksheet(ProjectExplorerTreeNodeType.EllipseSectionWorksheet);
		}

		private void menuButtonItemPipesIrregular_Click(object sender, EventArgs e)
		{
			AddWorksheet(ProjectExplorerTreeNodeType.IrregularPipeWorksheet);
		}

		private void menuButtonItemWeirsRectangular_Click(object sender, EventArgs e)
		{
			AddWorksheet(ProjectExplorerTreeNodeType.RectangularWeirWorksheet);
		}

		private void menuButtonItemWeirsVNotch_Click(object sender, EventArgs e)
		{
			AddWorksheet(ProjectExplorerTreeNodeType.VNotchWeirWorksheet);
		}

		private void menuButtonItemWeirsCipolletti_Click(object sender, EventArgs e)
		{
			AddWorksheet(ProjectExplorerTreeNodeType.CipollettiWeirWorksheet);
		}

		private void menuButtonItemWeirsBroadCrested_Click(object sender, EventArgs e)
		{
			AddWorksheet(ProjectExplorerTreeNodeType.BroadCrestedWeirWorksheet);
		}

		private void menuButtonItemWeirsGeneric_Click(object sender, EventArgs e)
		{
			AddWorksheet(ProjectExplorerTreeNodeType.GenericWeirWorksheet);
		}

		private void menuButtonItemOrificesRectangular_Click(object sender, EventArgs e)
		{
			AddWorksheet(ProjectExplorerTreeNodeType.RectangularOrificeWorksheet);
		}

		private void menuButtonItemOrificesCircular_Click(object sender, EventArgs e)
		{
			AddWorksheet(ProjectExplorerTreeNodeType.CircularOrificeWorksheet);
		}

		private void menuButtonItemOrificesGeneric_Click(object sender, EventArgs e)
		{
			AddWorksheet(ProjectExplorerTreeNodeType.GenericOrificeWorksheet);
		}

		private void menuButtonItemInletsGrateInletInSag_Click(object sender, EventArgs e)
		{
			AddWorksheet(ProjectExplorerTreeNodeType.GrateInletInSagWorksheet);
		}

		private void menuButtonItemInletsGrateInletOnGrade_Click(object sender, EventArgs e)
		{
			AddWorksheet(ProjectExplorerTreeNodeType.GrateInletOnGradeWorksheet);
		}

		private void menuButtonItemInletsCurbInletInSag_Click(object sender, EventArgs e)
		{
			AddWorksheet(ProjectExplorerTreeNodeType.CurbInletInSagWorksheet);
		}

		private void menuButtonItemInletsCurbInletOnGrade_Click(object sender, EventArgs e)
		{
			AddWorksheet(ProjectExplorerTreeNodeType.CurbInletOnGradeWorksheet);
		}

		private void menuButtonItemInletsDitchInletInSag_Click(object sender, EventArgs e)
		{
			AddWorksheet(ProjectExplorerTreeNodeType.DitchInletInSagWorksheet);
		}

		private void menuButtonItemInletsDitchInletOnGrade_Click(object sender, EventArgs e)
		{
			AddWorksheet(ProjectExplorerTreeNodeType.DitchInletOnGradeWorksheet);
		}

		private void menuButtonItemInletsSlottedDrainInletInSag_Click(object sender, EventArgs e)
		{
			AddWorksheet(ProjectExplorerTreeNodeType.SlotInletInSagWorksheet);
		}

		private void menuButtonItemInletsSlottedDrainInletOnGrade_Click(object sender, EventArgs e)
		{
			AddWorksheet(ProjectExplorerTreeNodeType.SlotInletOnGradeWorksheet);
		}

		private void menuButtonItemInletsCombinationInletInSag_Click(object sender, EventArgs e)
		{
			AddWorksheet(ProjectExplorerTreeNodeType.CombinationInletInSagWorksheet);
		}

		private void menuButtonItemInletsCombinationOnGrade_Click(object sender, EventArgs e)
		{
			AddWorksheet(ProjectExplorerTreeNodeType.CombinationInletOnGradeWorksheet);
		}

		/// <summary>
		/// The New Worksheet menu and the engineering library are set up before the project
		/// controls are enabled, so the enabled controls find the library ready.
		/// </summary>
		private void HandleProjectAdded(object aobject, ProjectEventArgs apea)
		{
			newWorksheetToolStripMenuItem.Enabled = true;
			InitializeEngineeringLibrary();			
			EnableProjectControls(true);
		}

		/// <summary>
		/// The new project is made through the same File New path as the menu command. The Project
		/// Explorer is then shown if hidden, so the new project's tree is visible even when the
		/// user had closed that pane.
		/// </summary>
		private void FlowMasterParentForm_ProjectCreated(object sender, EventArgs e)
		{
			HandleFileNew(sender, e);
			if (!dockControlProjectExplorer.Visible)
				dockControlProjectExplorer.Visible = true;
		}

		/// <summary>
		/// A new project asked for from outside the main window (the welcome dialog): the model
		/// raises ProjectCreated, which creates it as File New does.
		/// </summary>
		public override void FileNew()
		{
			FlowMasterParentFormModel.OnProjectCreated(this);
		}

		/// <summary>
		/// A project file opened from outside the main window (the welcome dialog), as a recent
		/// file is opened.
		/// </summary>
		public override void FileOpen(string astringOpenFileName)
		{
			// Controls are lazily initialized for the project-open order before the file is read,
			// so OpenFile has controls to fill.
			DoLazyInitializationOfControls(InitializationOrder.ProjectOpen);
			if (OpenFile(astringOpenFileName))
			{
				// These steps run only when OpenFile returns true, so a failed open leaves the
				// window's state as it was.
				ParentFormModel.CurrentProject.IsUntitled = false;
				EnableProjectControls(true);
				HideEngineeringLibraryExplorer();
			}
		}

		private void HandleProjectDirtyChanged(object aobject, ProjectEventArgs apea)
		{
		}

		private void HandleProjectRemoved(object aobject, ProjectEventArgs apea)
		{
			// The windows of the closed project (its worksheets and the windows opened from them)
			// close with it.
			foreach (Form child in MdiChildren)
				if (child is FlowMasterForm && ((ProjectExplorerTreeNodeModel)((FlowMasterForm)child).ProjectExplorerTreeNodeModel).Project == apea.Project)
					child.Close();
			// Mono raises no MdiChildActivate when a child closes: the commands and status bar of
			// the closed windows are set again for the window left active (or none).
			MdiChildActivated();
			// When no projects remain, the project controls are disabled and the library control
			// is torn down. The first-time flag is set again, so the next project's library
			// explorer is treated as a first showing.
			if (FlowMasterParentFormModel.FlowMasterApplicationModel.ProjectManager.Count == 0)
			{
				EnableProjectControls(false);
				UnInitializeEngineeringLibraryControl();
				InitState.m_EnggLibraryExplorerFirstTime = true;
			}
		}

		#region Properties

		private bool WindowStateChanging
		{
			get;
			set;
		}

		/// <summary>
		/// The initialization state is created on first read, so callers never see null. Every
		/// later read returns that same instance, which keeps flags such as the library's
		/// first-time flag across projects.
		/// </summary>
		private InitializationState InitState
		{
			get
			{
				if (m_InitState == null)
				{
					m_InitState = new InitializationState();
				}
				return m_InitState;
			}
		}

		private string FlowMaster2005FileExtension
		{
			get
			{
				return "fm8";
			}
		}

		/// <summary>
		/// The path is rebuilt on each read from the directory of the executing assembly joined
		/// with the prototype database filename. For an assembly in folder X, the result is X
		/// combined with that filename.
		/// </summary>
		private string FlowMasterDBFile
		{
			get
			{
				String dbFilename = FlowMasterDatabaseFile.FlowMasterPrototypeDatabaseFilename;
				String appPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
				return Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), dbFilename);
			}
		}

		/// <summary>
		/// The help object is built once, from the HelpFile value at first use. A HelpFile value
		/// set later does not change the cached instance.
		/// </summary>
		private HtmlHelp HelpDocument
		{
			get
			{
				if (m_HelpDocument == null)
					m_HelpDocument = new HtmlHelp(ParentFormModel.HelpFile);

				return m_HelpDocument;
			}
		}

		#endregion

		#region FlowMasterEngineeringLibraryExplorerPropertiesControl

		/// <summary>
		/// Only the first read creates the control. It gets a new user control model bound to the
		/// application model, and LoadUserControl runs before the control is stored and returned,
		/// so every caller receives a loaded control.
		/// </summary>
		private FlowMasterEngineeringLibraryExplorerPropertiesControl FlowMasterEngineeringLibraryExplorerPropertiesControl
		{
			get
			{
				if (m_FlowMasterEngineeringLibraryExplorerPropertiesControl == null)
				{
					SyrofenUserControlModel userControlModel = new SyrofenUserControlModel("SyrofenUserControlModel",
						FlowMasterParentFormModel.FlowMasterApplicationModel);
					m_FlowMasterEngineeringLibraryExplorerPropertiesControl
						= new FlowMasterEngineeringLibraryExplorerPropertiesControl();
					m_FlowMasterEngineeringLibraryExplorerPropertiesControl.LoadUserControl(userControlModel);
				}
				return m_FlowMasterEngineeringLibraryExplorerPropertiesControl;
			}
		}
		#endregion
	}

	////end of class
}
