using System;
using System.Windows.Forms;

using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Adapting;
using Syrofen.Framework.Windows.Forms.Application;

namespace Syrofen.Framework.Windows.Forms.Components
{
	/// <summary>
	/// The engineering library explorer: a tree of the library types, their libraries, folders and
	/// references. The property grid it is given shows the library or reference selected in the
	/// tree.
	/// </summary>
	public class EngineeringLibraryControl : SyrofenUserControl
	{
		private TreeViewControlEx treeViewControl;
		private PropertyGridControl m_propertyGridControl;
		private bool m_boolRefreshLibraries = true;

		public event TreeNodeChangedEventHandler TreeNodeChanged;

		public EngineeringLibraryControl()
		{
			InitializeComponent();
		}

		#region Public Members

		public EngineeringLibraryExplorerControlModel ControlModel
		{
			get { return (EngineeringLibraryExplorerControlModel)UserControlModel; }
		}

		public EngineeringLibraryExplorerTreeEditorModel TreeEditorModel
		{
			get { return ControlModel == null ? null : ControlModel.TreeEditorModel; }
		}

		/// <summary>
		/// Loads the explorer. With aboolUseCheckBoxes the tree shows a check box at each node.
		/// aboolRefreshLibraries tells whether the tree reads the libraries anew when it is built;
		/// without it a tree that was built before is kept.
		/// </summary>
		public void LoadUserControl(EngineeringLibraryExplorerControlModel acontrolModel, PropertyGridControl apropertyGridControl, bool aboolRefreshLibraries, bool aboolUseCheckBoxes)
		{
			m_propertyGridControl = apropertyGridControl;
			m_boolRefreshLibraries = aboolRefreshLibraries;

			if (aboolUseCheckBoxes)
			{
				acontrolModel.TreeEditorModel.SetSupportsCheckBoxes(true);
			}

			LoadUserControl(acontrolModel);
		}

		public override void UnloadUserControl()
		{
			if (UserControlModel != null)
			{
				treeViewControl.DeinitializeTree();
			}
			base.UnloadUserControl();
		}

		#endregion

		#region Protected Members

		protected override void InitializeBindings()
		{
			if (treeViewControl.TreeModel == TreeEditorModel && !m_boolRefreshLibraries)
			{
				return;
			}

			TreeEditorModel.BeforeTreeInitialized();
			treeViewControl.InitializeTree(TreeEditorModel);
			TreeEditorModel.AfterTreeInitialized();
		}

		protected override void InitializeEvents()
		{
			treeViewControl.TreeNodeSelectionChanged += new TreeNodeSelectionChangedEventHandler(HandleTreeNodeSelectionChanged);
			treeViewControl.TreeNodeChanged += new TreeNodeChangedEventHandler(HandleTreeNodeChanged);
		}

		protected override void DisposeEvents()
		{
			treeViewControl.TreeNodeSelectionChanged -= new TreeNodeSelectionChangedEventHandler(HandleTreeNodeSelectionChanged);
			treeViewControl.TreeNodeChanged -= new TreeNodeChangedEventHandler(HandleTreeNodeChanged);
		}

		protected override void RefreshBoundControls()
		{
			if (m_propertyGridControl != null)
			{
				m_propertyGridControl.RefreshControls();
			}
		}

		#endregion

		#region Private Members

		private void InitializeComponent()
		{
			this.treeViewControl = new Syrofen.Framework.Windows.Forms.Components.TreeViewControlEx();
			this.SuspendLayout();
			// 
			// treeViewControl
			// 
			this.treeViewControl.Dock = System.Windows.Forms.DockStyle.Fill;
			this.treeViewControl.Name = "treeViewControl";
			// 
			// EngineeringLibraryControl
			// 
			this.Controls.Add(this.treeViewControl);
			this.Name = "EngineeringLibraryControl";
			this.Size = new System.Drawing.Size(250, 400);
			this.ResumeLayout(false);
		}

		/// <summary>
		/// A library or a reference shows its properties; any other node clears the grid.
		/// </summary>
		private void HandleTreeNodeSelectionChanged(object aobject, TreeNodeSelectionChangedEventArgs e)
		{
			if (m_propertyGridControl == null)
			{
				return;
			}

			IElementEditorModel editorModel = null;

			if (e.Selection is EngineeringReferenceNodeModel)
			{
				editorModel = ControlModel.NewElementEditorModel(((EngineeringReferenceNodeModel)e.Selection).EngineeringReference, TreeEditorModel.IsReadOnly);
			}
			else if (e.Selection is LibraryNodeModel)
			{
				editorModel = ControlModel.NewElementEditorModel(((LibraryNodeModel)e.Selection).Library);
			}

			m_propertyGridControl.ElementEditorModel = editorModel;
		}

		private void HandleTreeNodeChanged(object aobject, TreeNodeChangedEventArgs e)
		{
			if (TreeNodeChanged != null)
			{
				TreeNodeChanged(this, e);
			}
		}

		#endregion
	}
}
