/*
 * A WinForms control that shows scenario comparisons in a tree with a toolbar and turns user
 * actions into events for its host. LoadUserControl binds the tree to the TreeEditorModel held by
 * the control model and reselects the comparison whose ID is stored in InitiallySelectedId. Tree
 * selection changes are checked for validity, remembered as that ID, used to set which buttons are
 * enabled, and passed on as TreeNodeSelectionChanged. Toolbar clicks dispatch on each button's Tag
 * string. The tree's right-click menu is built from the buttons' current Enabled state, so
 * UpdateToolbarState also decides which menu items appear. Help binding, event wiring, images and
 * texts are set up in overrides of base-class hooks.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.ScenarioComparison.EditorModel;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.ScenarioComparison.Forms;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Framework.Windows.Forms.Support;
using Syrofen.ScenarioComparison.Application;
using Syrofen.Domain;

namespace Syrofen.ScenarioComparison.Components
{
	/// <summary>
	/// Every member that reads the model casts UserControlModel to TreeViewUserControlModel, so the
	/// control only works with that model type; any other type raises InvalidCastException.
	/// </summary>
	public class TreeViewUserControl : SyrofenUserControl
	{
		#region Public Properties

		/// <summary>
		/// Gives hosts access to the inner tree, including its TreeModel and selection.
		/// </summary>
		public TreeViewControl TreeViewControl
		{
			get { return treeViewControl; }
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// Builds only the designer-made controls; the tree gets no model until LoadUserControl
		/// runs.
		/// </summary>
		public TreeViewUserControl()
		{
			InitializeComponent();
		}

		public override void LoadUserControl(SyrofenContainerControlModel amodelUserControl)
		{
			// BaseClass Load

			base.LoadUserControl(amodelUserControl);

			// Load the Tree

			TreeViewUserControlModel tvucModel = (TreeViewUserControlModel)this.UserControlModel;

			// The tree is bound to the editor model and built before any selection is attempted,
			// because the root search below reads from this model.
			treeViewControl.TreeModel = tvucModel.TreeEditorModel;
			treeViewControl.InitializeTree();
			// This flag controls whether treeViewControl_TreeNodeSelectionChanged writes
			// InitiallySelectedId. It is set before the reselection below and is never cleared.
			m_controlLoaded = true;

			// Initiate a selected object

			if (tvucModel.InitiallySelectedId != 0)
			{
				// Zero means there is no stored selection. Only root nodes are searched. The
				// foreach casts each root to ScenarioComparisonTreeNodeModel, so a root of any
				// other type throws. If no root has a matching ComparisonID, nothing is selected.
				var treeNodeModels = treeViewControl.TreeModel.GetRootTreeNodeModels();

				foreach (ScenarioComparisonTreeNodeModel scenarioComparison in treeNodeModels)
				{
					if (scenarioComparison.Comparison.ComparisonID == tvucModel.InitiallySelectedId)
					{
						// For example, a stored ID of 7 selects the root whose ComparisonID is 7,
						// and the loop stops at that first match.
						treeViewControl.TreeModel.SelectedNodeModel = scenarioComparison;
						return;
					}
				}
			}
		}

		#endregion

		#region Protected Methods

		/// <summary>
		/// Each On* raiser below checks for null first, so raising with no subscribers does
		/// nothing.
		/// </summary>
		protected void OnTreeViewEmptied(EventArgs e)
		{
			if (TreeViewEmptied != null)
			{
				TreeViewEmptied(this, e);
			}
		}

		/// <summary>
		/// Raised after the node has been removed from the model, with the removed node as the
		/// selection.
		/// </summary>
		protected void OnTreeNodeDeleted(TreeNodeSelectionChangedEventArgs e)
		{
			if (TreeNodeDeleted != null)
			{
				TreeNodeDeleted(this, e);
			}
		}

		/// <summary>
		/// HandleDeleteSelected and the other handlers don't call this one; the selection handler
		/// raises it with a null selection.
		/// </summary>
		protected void OnInvalidComparisonSelected(TreeNodeSelectionChangedEventArgs e)
		{
			if (InvalidComparisonSelected != null)
			{
				InvalidComparisonSelected(this, e);
			}
		}

		protected void OnTreeNodeSelectionChanged(TreeNodeSelectionChangedEventArgs e)
		{
			if (TreeNodeSelectionChanged != null)
			{
				TreeNodeSelectionChanged(this, e);
			}
		}

		/// <summary>
		/// Reports are not built here; subscribers receive the selected node and produce the
		/// tabular report.
		/// </summary>
		protected void OnGenerateReportClicked(TreeNodeSelectionChangedEventArgs e)
		{
			if (GenerateReportClicked != null)
			{
				GenerateReportClicked(this, e);
			}
		}

		/// <summary>
		/// Works like OnGenerateReportClicked but for the differences-only report.
		/// </summary>
		protected void OnGenerateDiffOnlyReportClicked(TreeNodeSelectionChangedEventArgs e)
		{
			if (GenerateDiffOnlyReportClicked != null)
			{
				GenerateDiffOnlyReportClicked(this, e);
			}
		} 

		/// <summary>
		/// The only binding is the help topic ID taken from the control model.
		/// </summary>
		protected override void InitializeBindings()
		{
			InitializeHelpEx(this, TreeViewUserControlModel.HelpID);
		}

		/// <summary>
		/// These subscriptions must match DisposeEvents one for one. TreeNodeMenuRequested is wired
		/// separately in InitializeComponent.
		/// </summary>
		protected override void InitializeEvents()
		{
			treeViewControl.TreeNodeChanged += treeViewControl_TreeNodeChanged;
			treeViewControl.TreeNodeSelectionChanged += treeViewControl_TreeNodeSelectionChanged;
		}

		protected override void DisposeEvents()
		{
			treeViewControl.TreeNodeChanged -= treeViewControl_TreeNodeChanged;
			treeViewControl.TreeNodeSelectionChanged -= treeViewControl_TreeNodeSelectionChanged;
		}

		/// <summary>
		/// Toolbar and tree images are loaded by resource key. Each image's index is its position
		/// in the list.
		/// </summary>
		protected override void InitializeVisually()
		{
			// Init ToolBarButtons

			// Initialize the ImageList to which ToolBarButton images will be added
			// *** The images are added to the ImageList in the indexed order required
			// by the ToolBarButtons!

			ImageList toolBarImageList = new ImageList();
			// The seven images added here map to ImageIndex 0 to 6 below. Inserting an image
			// anywhere but the end shifts every later index.
			toolBarImageList.Images.Add((Icon)Syrofen.Support.Support.GraphicResourceManager.Current["new"]);
			toolBarImageList.Images.Add((Icon)Syrofen.Support.Support.GraphicResourceManager.Current["compute"]);
			toolBarImageList.Images.Add((Icon)Syrofen.Support.Support.GraphicResourceManager.Current["delete"]);
			toolBarImageList.Images.Add((Icon)Syrofen.Support.Support.GraphicResourceManager.Current["rename"]);
			toolBarImageList.Images.Add((Icon)Syrofen.Support.Support.GraphicResourceManager.Current["help"]);
			toolBarImageList.Images.Add((Icon)Syrofen.Support.Support.GraphicResourceManager.Current["report"]);
			toolBarImageList.Images.Add((Icon)Syrofen.Support.Support.GraphicResourceManager.Current["options"]);

			// Assign the new ImageList to the ToolBar control
			this.toolBarComparisons.ImageList = toolBarImageList;

			// ToolBarButtons: Set image indexes 
			this.toolBarButtonNew.ImageIndex = 0;
			this.toolBarButtonCompare.ImageIndex = 1;
			this.toolBarButtonDelete.ImageIndex = 2;
			this.toolBarButtonRename.ImageIndex = 3;
			this.toolBarButtonHelp.ImageIndex = 4;
			this.toolBarButtonReport.ImageIndex = 5;
			this.toolBarUserOptions.ImageIndex = 6;

			// ToolBarButtons: Initialize enabled status
			this.toolBarButtonNew.Enabled = true;
			// Compare, Delete, Rename and Report start disabled, and UpdateToolbarState turns them
			// on when a node is selected. User Options has no setting here.
			this.toolBarButtonCompare.Enabled = false;
			this.toolBarButtonDelete.Enabled = false;
			this.toolBarButtonRename.Enabled = false;
			this.toolBarButtonHelp.Enabled = true;
			this.toolBarButtonReport.Enabled = false;

			// Init TreeViewImages
			ImageList treeViewImageList = new ImageList();

			// The position of each image in this list is its index in the tree's image list. Add
			// new images at the end so existing indices stay the same.
			treeViewImageList.Images.Add((Icon)Syrofen.Support.Support.GraphicResourceManager.Current["scenariocomparison"]);
			treeViewImageList.Images.Add((Icon)Syrofen.Support.Support.GraphicResourceManager.Current["alternativetype"]);
			treeViewImageList.Images.Add((Icon)Syrofen.Support.Support.GraphicResourceManager.Current["alternatives"]);
			treeViewImageList.Images.Add((Icon)Syrofen.Support.Support.GraphicResourceManager.Current["alternativesame"]);
			treeViewImageList.Images.Add((Icon)Syrofen.Support.Support.GraphicResourceManager.Current["calculationoptions"]);
			treeViewImageList.Images.Add((Icon)Syrofen.Support.Support.GraphicResourceManager.Current["calculationoptionssame"]);
			treeViewImageList.Images.Add((Icon)Syrofen.Support.Support.GraphicResourceManager.Current["results"]);
			treeViewImageList.Images.Add((Icon)Syrofen.Support.Support.GraphicResourceManager.Current["scenariocomparisonx"]);
			
			treeViewControl.TreeViewImageList = treeViewImageList;
		}

		/// <summary>
		/// All visible strings come from TextManager, looked up by key.
		/// </summary>
		protected override void InitializeText()
		{
			// Context menu text initialization
			differencesOnlyReportToolStripMenuItem.Text = TextManager.Current["differencesOnlyReportToolStripMenuItem"];
			tabularReportToolStripMenuItem.Text = TextManager.Current["tabularReportToolStripMenuItem"];
			
			// Tool tip text initialization
			toolBarButtonNew.ToolTipText = TextManager.Current["tooltipNew"];
			// The Delete, Compare, Report and Help tooltip texts are also used as the captions of
			// the tree's right-click menu items.
			toolBarButtonCompare.ToolTipText = TextManager.Current["tooltipCompare"];
			toolBarButtonDelete.ToolTipText = TextManager.Current["tooltipDelete"];
			toolBarButtonRename.ToolTipText = TextManager.Current["tooltipRename"];
			toolBarButtonHelp.ToolTipText = TextManager.Current["tooltipHelp"];
			toolBarButtonReport.ToolTipText = TextManager.Current["tooltipReport"];
			toolBarUserOptions.ToolTipText = TextManager.Current["tooltipOptions"];
		}

		#endregion

		#region Private Properties

		/// <summary>
		/// This casts again on every read rather than caching the model.
		/// </summary>
		TreeViewUserControlModel TreeViewUserControlModel
		{
			get { return (TreeViewUserControlModel)this.UserControlModel; }
		}

		#endregion

		#region Private Methods

		/// <summary>
		/// The scenario dialog lists the editor model's DomainDataSet. Cancelling it leaves the
		/// tree and model unchanged.
		/// </summary>
		private void HandleNewComparison()
		{
			TreeEditorModel  treeEditorModel = (TreeEditorModel)treeViewControl.TreeModel;

			ScenariosToCompareForm scenariosToCompareForm = 
				new ScenariosToCompareForm(treeEditorModel.DomainDataSet);

			if (scenariosToCompareForm.ShowDialog() == DialogResult.OK)
			{
				// The chosen scenario pair is passed to the editor model first, and only then is a
				// new element added at root index 0 with no parent.
				treeEditorModel.ScenariosToCompare(scenariosToCompareForm.ScenarioID1,
					scenariosToCompareForm.ScenarioID2);

				// Add the new comparison instance to the tree root, which will initiate
				// a recompare of scenario data

				treeViewControl.TreeModel.AddElement(null /* selected */, 0);
			}
		}

		/// <summary>
		/// The EventHandler signature lets the right-click menu use this method directly. Node
		/// types that fail their IsComparable check get a warning and stop before any computing is
		/// done.
		/// </summary>
		private void HandleCompareSelected(object sender, EventArgs e)
		{
			TreeEditorModel treeEditorModel = (TreeEditorModel)treeViewControl.TreeModel;

			ITreeNodeModel selectedTreeNodeModel = TreeViewUserControlModel.TreeEditorModel.SelectedNodeModel;

			// If it is a pre-defined alternative, see if it can be compared and compute if possible

			if (selectedTreeNodeModel is AlternativeTypeTreeNodeModelBase)
			{
				var alternativeTreeNodeModel = (AlternativeTypeTreeNodeModelBase) selectedTreeNodeModel;

				// The warning text includes the alternative type's Label.
				if (!alternativeTreeNodeModel.IsComparable())
				{
					MessageBoxLibrary.ShowWarning(
						this,
						TextManager.Current["hsc.info.ScenariosReferencingSameAlternativeLabel", alternativeTreeNodeModel.AlternativeType.Label],
						TextManager.Current["hsc.info.ScenarioComparisonTitle"]);

					return;
				}
			}

			String calcOptionType = null;

			// Validate the engine type

			if (selectedTreeNodeModel is EngineTypeTreeNodeModelBase)
			{
				// Engine-type nodes go through the same check as alternative types. A failed check
				// shows a warning and returns without locking the UI.
				if (!((EngineTypeTreeNodeModelBase)selectedTreeNodeModel).IsComparable())
				{
					MessageBoxLibrary.ShowWarning(
						this,
						TextManager.Current["hsc.info.ScenariosReferencingSameCalcOptionsLabel", calcOptionType],
						TextManager.Current["hsc.info.ScenarioComparisonTitle"]);

					return;
				}
			}

			// If the scenario data has changed, the comparison sets will have to be deleted
			// and the ResultsManager will take care of recomputing type information

			// lock control
			SetLockControl(true);

			// The finally block unlocks the toolbar and tree whether or not ExecuteCompare throws.
			// A thrown exception is not rethrown; only its message is shown.
			try
			{
				treeEditorModel.ExecuteCompare(selectedTreeNodeModel);
			}
			catch (Exception exception)
			{
				MessageBoxLibrary.ShowWarning(exception.Message, TextManager.Current["hsc.info.ScenarioComparisonTitle"]);
			}
			finally
			{
				// unlock control
				SetLockControl(false);
			}
		}

		/// <summary>
		/// Passing true disables both the toolbar and the tree, and passing false enables both
		/// again.
		/// </summary>
		private void SetLockControl(bool lockControl)
		{
			toolBarComparisons.Enabled = !lockControl;

			// set containment for tree control to control lock
			treeViewControl.Enabled = !lockControl;
		}

		/// <summary>
		/// With no selected node nothing is raised. Otherwise the flag picks which of the two
		/// report events receives the selected node.
		/// </summary>
		private void HandleGenerateReportForSelected(bool generateDiffOnlyReport)
		{
			var selectedNode = TreeViewUserControlModel.TreeEditorModel.SelectedNodeModel;

			if (selectedNode == null)
			{
				return;
			}

			if (generateDiffOnlyReport)
			{
				OnGenerateDiffOnlyReportClicked(new TreeNodeSelectionChangedEventArgs(selectedNode));
			}
			else
			{
				OnGenerateReportClicked(new TreeNodeSelectionChangedEventArgs(selectedNode));
			}
		}

		/// <summary>
		/// Acts only when the model reports IsEmpty. It then disables the four node-dependent
		/// buttons and raises TreeViewEmptied. A tree that is not empty is left as it is.
		/// </summary>
		private void CheckTreeViewEmpty(TreeEditorModel treeEditorModel)
		{
			if (treeEditorModel.IsEmpty)
			{
				toolBarButtonDelete.Enabled = false;
				toolBarButtonCompare.Enabled = false;
				toolBarButtonRename.Enabled = false;
				toolBarButtonReport.Enabled = false;

				OnTreeViewEmptied(EventArgs.Empty);
			}
		}

		/// <summary>
		/// Opens the control's help topic, looked up by the model's HelpID, in a topic-only window.
		/// </summary>
		private void HandleShowHelp(Object sender, EventArgs e)
		{
			HtmlHelp.ShowHelp(
				this,
				Syrofen.Framework.Windows.Forms.Support.HtmlHelp.HelpWindowType.TopicOnly,
				TreeViewUserControlModel.HelpID);
		}

		/// <summary>
		/// Used both by the toolbar and as a right-click menu handler. A comparison root gets the
		/// comparison-delete question, and any other node gets the results-delete question.
		/// </summary>
		private void HandleDeleteSelected(Object sender, EventArgs e)
		{
			ITreeNodeModel treeNodeModel = TreeViewUserControlModel.TreeEditorModel.SelectedNodeModel;

			string messageText = treeNodeModel is ScenarioComparisonTreeNodeModel
				? TextManager.Current["hsc.info.ComparisonToBeDeletedQuestion"]
				: TextManager.Current["hsc.info.ResultsToBeDeletedQuestion"];

			// The confirmation goes through the stored-response box under
			// PromptKey.ScenarioDeleteResultsConfirm. Only a Yes result removes anything.
			if (MessageBoxLibrary.ShowStoredResponseMessageBox(
				PromptKey.ScenarioDeleteResultsConfirm,
				DialogResult.Yes,
				this,
				messageText,
				TextManager.Current["hsc.info.ScenarioComparisonTitle"]) == DialogResult.Yes)
			{
				var treeEditorModel = (TreeEditorModel)treeViewControl.TreeModel;

				treeEditorModel.RemoveElement(treeNodeModel);

				// The event fires after RemoveElement, so subscribers see a node that is already
				// gone from the model.
				OnTreeNodeDeleted(new TreeNodeSelectionChangedEventArgs(treeNodeModel));

				// See if there are any rows left in the tree; if not, disable the Report,
				// Delete, and Compare buttons for this scenario comparison

				if (treeNodeModel is ScenarioComparisonTreeNodeModel)
				{
					// Emptiness is checked only after a comparison root is removed. Clearing
					// SelectedNodeModel on an empty tree keeps the removed node from staying
					// selected before the buttons are disabled.
					if (treeEditorModel.IsEmpty)
					{
						treeEditorModel.SelectedNodeModel = null;
					}

					CheckTreeViewEmpty(treeEditorModel);
				}
			}
		}

		/// <summary>
		/// The options dialog is built around the current user options and the application model.
		/// Cancelling it raises nothing.
		/// </summary>
		private void HandleShowUserOptions()
		{
			ScenarioComparisonUserOptions comparisonUserOptions = TreeViewUserControlModel.GetUserOptions();

			var scenarioComparisonUserOptionsEditorModel = new ScenarioComparisonUserOptionsEditorModel(comparisonUserOptions);

			var scenarioComparisonUserOptionsFormModel =
				new ScenarioComparisonUserOptionsFormModel(scenarioComparisonUserOptionsEditorModel, TreeViewUserControlModel.GetApplicationModel());

			var comparisonOptionsForm = new ComparisonOptionsForm(scenarioComparisonUserOptionsFormModel);

			if (comparisonOptionsForm.ShowDialog(this) == DialogResult.OK)
			{
				// After the user presses OK, the current selection is raised again, so subscribers
				// handle the same node once more.
				OnTreeNodeSelectionChanged(new TreeNodeSelectionChangedEventArgs(treeViewControl.TreeModel.SelectedNodeModel));
			}
		}

		/// <summary>
		/// Report and the tabular menu item are enabled first. Each branch then sets Delete,
		/// Compare, Rename and the differences-only item. The type tests run in order and the first
		/// match wins.
		/// </summary>
		void UpdateToolbarState()
		{
			this.toolBarButtonReport.Enabled = true;
			this.tabularReportToolStripMenuItem.Enabled = true;
			var selectedNode = TreeViewUserControlModel.TreeEditorModel.SelectedNodeModel;

			if (selectedNode is ScenarioComparisonTreeNodeModel)
			{
				toolBarButtonDelete.Enabled = true;
				toolBarButtonCompare.Enabled = true;
				toolBarButtonRename.Enabled = true;
				differencesOnlyReportToolStripMenuItem.Enabled = false;
			}
			else if (selectedNode is AlternativesTreeNodeModel || selectedNode is CalculationOptionsTreeNodeModel)
			{
				toolBarButtonDelete.Enabled = false;
				toolBarButtonCompare.Enabled = true;
				toolBarButtonRename.Enabled = false;
				differencesOnlyReportToolStripMenuItem.Enabled = false;
			}
			else if (selectedNode is AlternativeTypeTreeNodeModel)
			{
				toolBarButtonDelete.Enabled = false;
				toolBarButtonCompare.Enabled = true;
				toolBarButtonRename.Enabled = false;
				differencesOnlyReportToolStripMenuItem.Enabled = true;

				// For alternative-type nodes, the Report enabled state from the first line is
				// replaced by the result of IsComparable.
				AlternativeTypeTreeNodeModel alternativeTreeNodeModel = (AlternativeTypeTreeNodeModel)selectedNode;

				// If we can't compare the alternative type (e.g. it is a calibration alternative in
				// one scenario and a hyetographs collection object in another) then we cannot run a 
				// tabular report either.

				this.toolBarButtonReport.Enabled = alternativeTreeNodeModel.IsComparable();
			}
			else if (selectedNode is EngineTypeTreeNodeModel)
			{
				toolBarButtonDelete.Enabled = false;
				toolBarButtonCompare.Enabled = true;
				toolBarButtonRename.Enabled = false;
				differencesOnlyReportToolStripMenuItem.Enabled = false;

				EngineTypeTreeNodeModel engineTreeNodeModel = (EngineTypeTreeNodeModel)selectedNode;

				// Same logic as for AlternativeTypeTreeNodeModel above

				this.toolBarButtonReport.Enabled = engineTreeNodeModel.IsComparable();
			}
			else if (selectedNode is AlternativeTypeResultTreeNodeModel || selectedNode is EngineTypeResultTreeNodeModel)
			{
				// For result nodes, element 0 of the path from the root is the owning comparison.
				// Delete is enabled only while that comparison is valid. The differences-only
				// report is offered for alternative-type results but not for engine-type results.
				var treeEditorModel = (TreeEditorModel)TreeViewControl.TreeModel;
				var treePath = treeEditorModel.GetNodeModelPath(selectedNode);
				toolBarButtonDelete.Enabled = treeEditorModel.IsScenarioComparisonValid((ScenarioComparisonTreeNodeModel)treePath[0]);
				toolBarButtonCompare.Enabled = true;
				toolBarButtonRename.Enabled = false;
				differencesOnlyReportToolStripMenuItem.Enabled = !(selectedNode is EngineTypeResultTreeNodeModel);
			}
			else
			{
				toolBarButtonDelete.Enabled = false;
				toolBarButtonCompare.Enabled = false;
				toolBarButtonRename.Enabled = false;
				differencesOnlyReportToolStripMenuItem.Enabled = false;
			}
		}

		#endregion

		#region Event handlers for TreeViewControl

		// Check for enabling of ToolBarButtons

		void treeViewControl_TreeNodeChanged(object sender, TreeNodeChangedEventArgs e)
		{
			// Any node change recomputes the button state from the current selection.
			UpdateToolbarState();
		}

		void treeViewControl_TreeNodeSelectionChanged(object sender, TreeNodeSelectionChangedEventArgs e)
		{
			// A null selection is ignored: no event is raised and the buttons keep their state.
			if (e.Selection == null)
			{
				return;
			}

			// This cast assumes every selectable node derives from
			// ScenarioComparisonTreeNodeModelBase; any other node throws.
			ScenarioComparisonTreeNodeModelBase treeNodeModel = (ScenarioComparisonTreeNodeModelBase)e.Selection;
			TreeViewUserControlModel treeViewUserControlModel = (TreeViewUserControlModel)this.UserControlModel;

			// Check to see if the comparison is valid
			if (!treeViewUserControlModel.TreeEditorModel.IsScenarioComparisonValid(treeNodeModel))
			{
				// Only the root of the invalid node's path has its image refreshed.
				// InitiallySelectedId and the toolbar are left unchanged, and
				// TreeNodeSelectionChanged is not raised.
				var treePath = treeViewUserControlModel.TreeEditorModel.GetNodeModelPath(treeNodeModel);
				treeViewUserControlModel.TreeEditorModel.RefreshTreeNodeImage(new[] { treePath[0] });
				OnInvalidComparisonSelected(new TreeNodeSelectionChangedEventArgs(null));
			}
			else
			{

				// Store the last selection as the 'InitiallySelectedId'

				if (m_controlLoaded)
				{
					// The stored value is the selected node's Comparison.ComparisonID, which
					// LoadUserControl later matches against the root comparisons.
					treeViewUserControlModel.InitiallySelectedId = treeNodeModel.Comparison.ComparisonID;
				}

				UpdateToolbarState();

				OnTreeNodeSelectionChanged(e);
			}
		}

		#endregion

		#region Event handlers for toolbars and context menus

		private void toolBarComparisons_ButtonClick(
			object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
		{
			// This is required because TreeView controls forward their focus to the previously-selected Control, and
			// this trickles down the control chain so that eventually the form's parent, the dockable content panel,
			// receives focus, which caused the form to gray its active indicator color.

			if (this.Parent != null)
			{
				this.Parent.Select();
				this.Parent.Focus();
			}

			// The case labels must equal the Tag strings set in InitializeComponent. A tag that
			// matches no case, including a null Tag, does nothing.
			switch ((string) e.Button.Tag)
			{
				case "New":
					HandleNewComparison();
					break;
				case "Compare":
					HandleCompareSelected(this, EventArgs.Empty);
					break;
				// Label editing starts only if the tree model allows it for the selected node.
				case "Rename":
					// Rename; need to call "BeginEdit" on the label

					if (treeViewControl.TreeModel.AllowLabelEdit(
						treeViewControl.TreeModel.SelectedNodeModel))
					{
						treeViewControl.TreeView.SelectedNode.BeginEdit();
					}
					break;
				case "Delete":
					HandleDeleteSelected(this, EventArgs.Empty);
					break;
				case "Help":
					HandleShowHelp(this, EventArgs.Empty);
					break;
				case "UserOptions":
					HandleShowUserOptions();
					break;
				// The report menu opens just below the button's left edge, and the Pushed state is
				// set around showing it.
				case "Report":
					// Change the "pushed" state of the button; UseCustomPainting doesn't work

					e.Button.Pushed = true;

					// Show the menu

					e.Button.DropDownMenu.GetContextMenu().Show(
						this, new Point(e.Button.Rectangle.Left, e.Button.Rectangle.Bottom));

					// Change the "pushed" state of the button; UseCustomPainting doesn't work

					e.Button.Pushed = false;
					break;
			}
		}

		/// <summary>
		/// The tabular item passes false, so the full report event is raised.
		/// </summary>
		private void tabularReportToolStripMenuItem_Click(object sender, EventArgs e)
		{
			HandleGenerateReportForSelected(false);
		}

		private void differencesOnlyReportToolStripMenuItem_Click(object sender, EventArgs e)
		{
			HandleGenerateReportForSelected(true);
		}

		/// <summary>
		/// Delete, Compare and Report items are added only when their toolbar buttons are enabled,
		/// and they reuse the same handlers. The Report item always asks for the tabular report.
		/// The separator and Help item are always added.
		/// </summary>
		void treeViewControl_TreeNodeMenuRequested(Object aobject, TreeNodeMenuEventArgs e)
		{
			//Delete
			if (toolBarButtonDelete.Enabled) { e.ContextMenu.MenuItems.Add(toolBarButtonDelete.ToolTipText, HandleDeleteSelected); }

			//Compare
			if (toolBarButtonCompare.Enabled) { e.ContextMenu.MenuItems.Add(toolBarButtonCompare.ToolTipText, HandleCompareSelected); }
			
			//Report
			if (toolBarButtonReport.Enabled) { e.ContextMenu.MenuItems.Add(toolBarButtonReport.ToolTipText, tabularReportToolStripMenuItem_Click); }

			e.ContextMenu.MenuItems.Add("-");

			//Help
			e.ContextMenu.MenuItems.Add(toolBarButtonHelp.ToolTipText, HandleShowHelp);
		}

		#endregion

		#region Public Events

		/// <summary>
		/// Raised for valid selections, and raised again with the current node after the options
		/// dialog is accepted.
		/// </summary>
		public event TreeNodeSelectionChangedEventHandler TreeNodeSelectionChanged;

		/// <summary>
		/// Carries a null selection.
		/// </summary>
		public event TreeNodeSelectionChangedEventHandler InvalidComparisonSelected;

		public event TreeNodeSelectionChangedEventHandler TreeNodeDeleted;

		/// <summary>
		/// Raised only when a delete leaves the tree with no nodes.
		/// </summary>
		public event EventHandler TreeViewEmptied;

		public event TreeNodeSelectionChangedEventHandler GenerateReportClicked;

		public event TreeNodeSelectionChangedEventHandler GenerateDiffOnlyReportClicked;

		#endregion

		#region Disposal

		/// <summary>
		/// The components container is disposed only on an explicit dispose, and the base class
		/// then disposes the rest.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}

			base.Dispose(disposing);
		}

		#endregion

		#region Component Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TreeViewUserControl));
			this.toolBarComparisons = new System.Windows.Forms.ToolBar();
			this.toolBarButtonNew = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonDelete = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonRename = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonSep3 = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonCompare = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonReport = new System.Windows.Forms.ToolBarButton();
			this.contextMenuReport = new System.Windows.Forms.ContextMenu();
			this.tabularReportToolStripMenuItem = new System.Windows.Forms.MenuItem();
			this.differencesOnlyReportToolStripMenuItem = new System.Windows.Forms.MenuItem();
			this.toolBarUserOptions = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonSep2 = new System.Windows.Forms.ToolBarButton();
			this.toolBarButtonHelp = new System.Windows.Forms.ToolBarButton();
			this.treeViewControl = new TreeViewControl();
			this.SuspendLayout();
			// 
			// toolBarComparisons
			// 
			resources.ApplyResources(this.toolBarComparisons, "toolBarComparisons");
			this.toolBarComparisons.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
            this.toolBarButtonNew,
            this.toolBarButtonDelete,
            this.toolBarButtonRename,
            this.toolBarButtonSep3,
            this.toolBarButtonCompare,
            this.toolBarButtonReport,
            this.toolBarUserOptions,
            this.toolBarButtonSep2,
            this.toolBarButtonHelp});
			this.toolBarComparisons.Divider = false;
			this.toolBarComparisons.Name = "toolBarComparisons";
			this.helpProviderSyrofenForm.SetShowHelp(this.toolBarComparisons, ((bool)(resources.GetObject("toolBarComparisons.ShowHelp"))));
			this.toolBarComparisons.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBarComparisons_ButtonClick);
			// 
			// toolBarButtonNew
			// 
			this.toolBarButtonNew.Name = "toolBarButtonNew";
			this.toolBarButtonNew.Tag = "New";
			resources.ApplyResources(this.toolBarButtonNew, "toolBarButtonNew");
			// 
			// toolBarButtonDelete
			// 
			this.toolBarButtonDelete.Name = "toolBarButtonDelete";
			this.toolBarButtonDelete.Tag = "Delete";
			resources.ApplyResources(this.toolBarButtonDelete, "toolBarButtonDelete");
			// 
			// toolBarButtonRename
			// 
			this.toolBarButtonRename.Name = "toolBarButtonRename";
			this.toolBarButtonRename.Tag = "Rename";
			resources.ApplyResources(this.toolBarButtonRename, "toolBarButtonRename");
			// 
			// toolBarButtonSep3
			// 
			this.toolBarButtonSep3.Name = "toolBarButtonSep3";
			this.toolBarButtonSep3.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// toolBarButtonCompare
			// 
			this.toolBarButtonCompare.Name = "toolBarButtonCompare";
			this.toolBarButtonCompare.Tag = "Compare";
			resources.ApplyResources(this.toolBarButtonCompare, "toolBarButtonCompare");
			// 
			// toolBarButtonReport
			// 
			this.toolBarButtonReport.DropDownMenu = this.contextMenuReport;
			this.toolBarButtonReport.Name = "toolBarButtonReport";
			this.toolBarButtonReport.Style = System.Windows.Forms.ToolBarButtonStyle.DropDownButton;
			this.toolBarButtonReport.Tag = "Report";
			resources.ApplyResources(this.toolBarButtonReport, "toolBarButtonReport");
			// 
			// contextMenuReport
			// 
			this.contextMenuReport.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.tabularReportToolStripMenuItem,
            this.differencesOnlyReportToolStripMenuItem});
			// 
			// tabularReportToolStripMenuItem
			// 
			this.tabularReportToolStripMenuItem.Index = 0;
			resources.ApplyResources(this.tabularReportToolStripMenuItem, "tabularReportToolStripMenuItem");
			this.tabularReportToolStripMenuItem.Click += new System.EventHandler(this.tabularReportToolStripMenuItem_Click);
			// 
			// differencesOnlyReportToolStripMenuItem
			// 
			this.differencesOnlyReportToolStripMenuItem.Index = 1;
			resources.ApplyResources(this.differencesOnlyReportToolStripMenuItem, "differencesOnlyReportToolStripMenuItem");
			this.differencesOnlyReportToolStripMenuItem.Click += new System.EventHandler(this.differencesOnlyReportToolStripMenuItem_Click);
			// 
			// toolBarUserOptions
			// 
			this.toolBarUserOptions.Name = "toolBarUserOptions";
			this.toolBarUserOptions.Tag = "UserOptions";
			resources.ApplyResources(this.toolBarUserOptions, "toolBarUserOptions");
			// 
			// toolBarButtonSep2
			// 
			this.toolBarButtonSep2.Name = "toolBarButtonSep2";
			this.toolBarButtonSep2.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// toolBarButtonHelp
			// 
			this.toolBarButtonHelp.Name = "toolBarButtonHelp";
			this.toolBarButtonHelp.Tag = "Help";
			resources.ApplyResources(this.toolBarButtonHelp, "toolBarButtonHelp");
			// 
			// treeViewControl
			// 
			this.treeViewControl.BackColor = System.Drawing.SystemColors.Window;
			this.treeViewControl.CustomDrageEffects = System.Windows.Forms.DragDropEffects.Move;
			resources.ApplyResources(this.treeViewControl, "treeViewControl");
			this.treeViewControl.EditAfterAdd = true;
			this.treeViewControl.Name = "treeViewControl";
			this.treeViewControl.ReflectChildOrder = false;
			this.helpProviderSyrofenForm.SetShowHelp(this.treeViewControl, ((bool)(resources.GetObject("treeViewControl.ShowHelp"))));
			this.treeViewControl.TreeModel = null;
			this.treeViewControl.TreeViewImageList = null;
			this.treeViewControl.TreeNodeMenuRequested += new Syrofen.Framework.Windows.Forms.Components.TreeNodeMenuRequestedHandler(this.treeViewControl_TreeNodeMenuRequested);
			// 
			// TreeViewUserControl
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.treeViewControl);
			this.Controls.Add(this.toolBarComparisons);
			this.Name = "TreeViewUserControl";
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

		#region Private Data

		private System.ComponentModel.IContainer components;

		private ToolBar toolBarComparisons;
		private ToolBarButton toolBarButtonNew;
		private ToolBarButton toolBarButtonDelete;
		private ToolBarButton toolBarButtonRename;
		private ToolBarButton toolBarButtonSep3;
		private ToolBarButton toolBarButtonReport;
		private ToolBarButton toolBarButtonSep2;
		private ToolBarButton toolBarButtonHelp;
		/// <summary>
		/// Holds the tree and its TreeModel. The casts to TreeEditorModel throughout this class
		/// assume that type.
		/// </summary>
		private TreeViewControl treeViewControl;
        private ToolBarButton toolBarButtonCompare;
        private ToolBarButton toolBarUserOptions;
		/// <summary>
		/// Stays false until LoadUserControl has bound the tree. Until then, selections are not
		/// stored as InitiallySelectedId.
		/// </summary>
		private bool m_controlLoaded;
		/// <summary>
		/// This is the Report button's drop-down, holding the tabular item at index 0 and the
		/// differences-only item at index 1.
		/// </summary>
		private ContextMenu contextMenuReport;
		private MenuItem tabularReportToolStripMenuItem;
		private MenuItem differencesOnlyReportToolStripMenuItem;

		#endregion Private Data

	}
}
