/*
 * Builds a tree control and a tool strip of seven tagged buttons in the constructor, then fills
 * them when a model is loaded. InitializeBindings gives the tree a new scenario tree editor model,
 * and InitializeText and InitializeVisually set tool tips and images by item position. A button
 * click is dispatched on its tag to the tree model, the tree view or the panel model. Tree
 * selection changes and label edits are passed on as active-selection notifications.
 */
using System.Drawing;
using System.Windows.Forms;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.EditorModel;

namespace Syrofen.Framework.Windows.Forms.Components
{
	using Support = Syrofen.Support.Support;

	/// <summary>
	/// The scenario manager panel: the tree of the project's scenarios (ScenarioTreeEditorModel of
	/// ScenarioManagerUserControlModel), with new, delete, rename, make-current, expand and
	/// collapse on its tool strip. Selecting a scenario shows it in the property grid.
	/// </summary>
	public class ScenarioManagerTreeView : SyrofenDockingUserControl
	{
		private TreeViewControl treeViewControlScenarios;
		private ToolStripEx toolStripScenarios;
		private System.ComponentModel.Container components = new System.ComponentModel.Container();
		private object m_parentFormUIModel;

		public ScenarioManagerTreeView()
		{
			treeViewControlScenarios = new TreeViewControl { Dock = DockStyle.Fill, Name = "treeViewControlScenarios", EditAfterAdd = true };
			toolStripScenarios = new ToolStripEx { Dock = DockStyle.Top, GripStyle = ToolStripGripStyle.Hidden, Name = "toolStripScenarios" };
			// Other members rely on this order and these tags: InitializeText and
			// InitializeVisually match items to tool tips and images by index, and the click
			// handler switches on these tag strings. A new button therefore needs an entry at the
			// same position in all three lists.
			foreach (string tag in new[] { "Insert", "Delete", "Rename", "MakeCurrent", "ExpandAll", "CollapseAll", "Help" })
				toolStripScenarios.Items.Add(new ToolStripButton { Tag = tag, DisplayStyle = ToolStripItemDisplayStyle.Image, Name = "toolStripButton" + tag });
			toolStripScenarios.ItemClicked += toolStripScenarios_ItemClicked;
			treeViewControlScenarios.TreeNodeSelectionChanged += (sender, e) => NotifyActiveSelectionChanged();
			treeViewControlScenarios.TreeNodeSelectionEdited += (sender, e) => NotifyActiveSelectionEdited();
			// The fill-docked tree is added before the top-docked strip, so the strip claims the
			// top edge first and the tree fills what is left instead of running under it.
			Controls.Add(treeViewControlScenarios);
			Controls.Add(toolStripScenarios);
			Name = "ScenarioManagerTreeView";
			Size = new Size(250, 300);
		}

		/// <summary>Loads the panel on the model; the parent window's model is kept for its commands.</summary>
		public void LoadScenarioManager(ScenarioManagerUserControlModel model, object parentFormUIModel)
		{
			m_parentFormUIModel = parentFormUIModel;
			LoadUserControl(model);
		}

		public void CloseScenarioManager()
		{
			UnloadUserControl();
		}

		public void DoLazyInitialization()
		{
			treeViewControlScenarios.InitializeTree();
		}

		private ScenarioManagerUserControlModel ScenarioManagerUserControlModel
		{
			get { return (ScenarioManagerUserControlModel)DockingUserControlModel; }
		}

		protected override void InitializeBindings()
		{
			// Each binding builds a fresh tree editor model, and the tool strip handler works on
			// whichever model is assigned here.
			treeViewControlScenarios.TreeModel = ScenarioManagerUserControlModel.NewScenarioTreeEditorModel();
			InitializeHelpEx(this, "9002");
		}

		protected override void InitializeText()
		{
			string[] tips = { "toolBarButtonNew", "toolBarButtonDelete", "toolBarButtonRename", "makecurrent", "expandall", "collapseall", "tooltipHelp" };
			for (int i = 0; i < tips.Length; i++)
				toolStripScenarios.Items[i].ToolTipText = Support.TextManager.Current[tips[i]];
		}

		protected override void InitializeVisually()
		{
			// The image list is owned by components, so it is disposed with the panel in Dispose.
			ImageList images = new ImageList(components);
			foreach (string name in new[] { "new", "delete", "rename", "makecurrent", "expandall", "collapseall", "help" })
				images.Images.Add((Icon)Support.GraphicResourceManager.Current[name]);
			toolStripScenarios.ImageList = images;
			// Item i gets image i; with seven items and seven icons, each button shows the icon at
			// its own position.
			for (int i = 0; i < toolStripScenarios.Items.Count; i++)
				toolStripScenarios.Items[i].ImageIndex = i;
			RefreshControls(DockingUserControlModel.HasCurrentProject());
		}

		private void toolStripScenarios_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
		{
			ITreeEditorModel treeModel = treeViewControlScenarios.TreeModel;
			// This is null when nothing is selected. Delete checks for it, while Insert and Rename
			// pass it to the model's Allow checks, and Rename also needs a selected TreeView node
			// before it can start editing.
			ITreeNodeModel node = treeModel.SelectedNodeModel;
			switch ((string)e.ClickedItem.Tag)
			{
				case "Insert":
					if (treeModel.AllowNew(node))
						treeModel.AddElement(node, 1);
					break;
				case "Delete":
					if (node != null && treeModel.AllowRemove(node))
						treeModel.RemoveElement(node);
					break;
				case "Rename":
					if (treeModel.AllowLabelEdit(node) && treeViewControlScenarios.TreeView.SelectedNode != null)
						treeViewControlScenarios.TreeView.SelectedNode.BeginEdit();
					break;
				case "MakeCurrent":
					ScenarioManagerUserControlModel.MakeCurrent();
					break;
				case "ExpandAll":
					treeViewControlScenarios.TreeView.ExpandAll();
					break;
				case "CollapseAll":
					treeViewControlScenarios.TreeView.CollapseAll();
					break;
				case "Help":
					ShowHelp();
					break;
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
				components.Dispose();
			base.Dispose(disposing);
		}
	}
}
