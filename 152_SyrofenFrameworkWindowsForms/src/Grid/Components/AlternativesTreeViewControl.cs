/*
 * Hosts the alternatives tree in a docked panel with a toolbar of seven buttons.
 * InitializeBindings points the tree at the panel model's tree editor model, and
 * LoadAlternativesManager builds the tree after handing the model to the base control. Each
 * toolbar click reads the tree model's selected node. Insert, delete and rename first ask the tree
 * model whether they are allowed, while expand and collapse go to the panel model. Editing, from
 * the Edit button or from the tree's own edit event, raises AlternativeEdited only for an
 * alternative node, never for a type node.
 */
using System.Drawing;
using System.Windows.Forms;
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.EditorModel;
using Syrofen.Framework.Windows.Forms.Components;

namespace Syrofen.Framework.Windows.Forms.Grid.Components
{
	using Support = Syrofen.Support.Support;

	/// <summary>Tells that the user asked to edit an alternative.</summary>
	public delegate void AlternativeEditedDelegate(AlternativeEditedEventArgs e);

	/// <summary>
	/// The alternatives panel: the tree of the alternative types and their alternatives
	/// (AlternativesTreeEditorModel of AlternativesUserControlModelBase), with new, delete, rename,
	/// edit, expand and collapse. Editing an alternative raises AlternativeEdited with its type and id.
	/// </summary>
	public class AlternativesTreeViewControl : SyrofenDockingUserControl
	{
		private TreeViewControl treeViewControlAlternatives;
		private ToolStripEx toolStripAlternatives;
		/// <summary>
		/// Owns the image lists made in InitializeVisually, so that Dispose releases them with the
		/// control.
		/// </summary>
		private System.ComponentModel.Container components = new System.ComponentModel.Container();

		/// <summary>
		/// Raised with the type and id of the alternative to edit; with no subscriber, an edit only
		/// notifies the selection.
		/// </summary>
		public event AlternativeEditedDelegate AlternativeEdited;

		public AlternativesTreeViewControl()
		{
			treeViewControlAlternatives = new TreeViewControl { Dock = DockStyle.Fill, Name = "treeViewControlAlternatives", EditAfterAdd = true };
			toolStripAlternatives = new ToolStripEx { Dock = DockStyle.Top, GripStyle = ToolStripGripStyle.Hidden, Name = "toolStripAlternatives" };
			// The order of these tags must match the tooltip keys in InitializeText and the icon
			// names in InitializeVisually, which both pair with the buttons by index.
			foreach (string tag in new[] { "Insert", "Delete", "Rename", "Edit", "ExpandAll", "CollapseAll", "Help" })
				toolStripAlternatives.Items.Add(new ToolStripButton { Tag = tag, DisplayStyle = ToolStripItemDisplayStyle.Image, Name = "toolStripButton" + tag });
			toolStripAlternatives.ItemClicked += toolStripAlternatives_ItemClicked;
			// Selection changes call NotifyActiveSelectionChanged, and an edit in the tree goes
			// through EditAlternative, the same path as the Edit button.
			treeViewControlAlternatives.TreeNodeSelectionChanged += (sender, e) => NotifyActiveSelectionChanged();
			treeViewControlAlternatives.TreeNodeSelectionEdited += (sender, e) => EditAlternative(e.TreeNodeModel);
			// The fill-docked tree is added before the top-docked strip because WinForms docks
			// controls in reverse collection order, so the strip takes its band first and the tree
			// fills the rest.
			Controls.Add(treeViewControlAlternatives);
			Controls.Add(toolStripAlternatives);
			Name = "AlternativesTreeViewControl";
			Size = new Size(250, 300);
		}

		public void LoadAlternativesManager(AlternativesUserControlModelBase model)
		{
			LoadUserControl(model);
			treeViewControlAlternatives.InitializeTree();
		}

		public void UnloadAlternativesManager()
		{
			UnloadUserControl();
		}

		private AlternativesUserControlModelBase AlternativesUserControlModel
		{
			// Throws InvalidCastException if the loaded model is of another type.
			get { return (AlternativesUserControlModelBase)DockingUserControlModel; }
		}

		protected override void InitializeBindings()
		{
			treeViewControlAlternatives.TreeModel = AlternativesUserControlModel.AlternativesTreeEditorModel;
			InitializeHelpEx(this, "9003");
		}

		protected override void InitializeText()
		{
			// Tip i goes to item i, so a new button needs its key at the same position.
			string[] tips = { "toolBarButtonNew", "toolBarButtonDelete", "toolBarButtonRename", "toolBarButtonEdit", "expandall", "collapseall", "tooltipHelp" };
			for (int i = 0; i < tips.Length; i++)
				toolStripAlternatives.Items[i].ToolTipText = Support.TextManager.Current[tips[i]];
		}

		protected override void InitializeVisually()
		{
			ImageList images = new ImageList(components);
			foreach (string name in new[] { "new", "delete", "rename", "edit", "expandall", "collapseall", "help" })
				images.Images.Add((Icon)Support.GraphicResourceManager.Current[name]);
			toolStripAlternatives.ImageList = images;
			// Image i becomes item i's image, so the icon names above follow the button order.
			for (int i = 0; i < toolStripAlternatives.Items.Count; i++)
				toolStripAlternatives.Items[i].ImageIndex = i;
			RefreshControls(DockingUserControlModel.HasCurrentProject());
		}

		/// <summary>An alternative (not an alternative type) is edited through AlternativeEdited.</summary>
		private void EditAlternative(ITreeNodeModel node)
		{
			// A type node or a null selection is not an AlternativeTreeNodeModel, so it yields
			// null here and raises no event.
			AlternativeTreeNodeModel alternative = node as AlternativeTreeNodeModel;
			if (alternative != null && AlternativeEdited != null)
				AlternativeEdited(new AlternativeEditedEventArgs((AlternativeType)alternative.AlternativeTypeId, (int)alternative.Identifier));
			// Runs for every node, alternative or not.
			NotifyActiveSelectionEdited();
		}

		private void toolStripAlternatives_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
		{
			ITreeEditorModel treeModel = treeViewControlAlternatives.TreeModel;
			// Null when nothing is selected; each case below handles that on its own terms.
			ITreeNodeModel node = treeModel.SelectedNodeModel;
			switch ((string)e.ClickedItem.Tag)
			{
				case "Insert":
					// Insert does not check for null; AllowNew receives the null selection and
					// decides.
					if (treeModel.AllowNew(node))
						treeModel.AddElement(node, 1);
					break;
				case "Delete":
					if (node != null && treeModel.AllowRemove(node))
						treeModel.RemoveElement(node);
					break;
				case "Rename":
					// Both the model's permission and a selected view node are needed, since
					// BeginEdit works on the view's node.
					if (treeModel.AllowLabelEdit(node) && treeViewControlAlternatives.TreeView.SelectedNode != null)
						treeViewControlAlternatives.TreeView.SelectedNode.BeginEdit();
					break;
				case "Edit":
					EditAlternative(node);
					break;
				case "ExpandAll":
					// Expand and collapse go through the panel model, not the tree view.
					AlternativesUserControlModel.ExpandAll();
					break;
				case "CollapseAll":
					AlternativesUserControlModel.CollapseAll();
					break;
				case "Help":
					ShowHelp();
					break;
			}
		}

		protected override void Dispose(bool disposing)
		{
			// Releases every image list held by components, including any made by repeated
			// InitializeVisually calls.
			if (disposing)
				components.Dispose();
			base.Dispose(disposing);
		}
	}
}
