/*
 * Shows a modal tree of engineering libraries so the user can pick an engineering reference for a
 * field definition. EngineeringLibrarySelector builds a tree editor model and a control model,
 * creates the form with the field definition and friction method, calls
 * LoadEngineeringLibraryManager and returns the result of ShowDialog.
 * LoadEngineeringLibraryManager must run before the form is shown, because it stores the model
 * that ControlModel returns, wires the tree events and fills the tree. While the form is open,
 * selecting a node shows its properties in the grid below the tree. Pressing OK or double-clicking
 * an engineering reference node calls SetFieldValue and closes the form.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using Syrofen.Domain.LibraryObjects;
using Syrofen.Domain;
using Syrofen.Framework.Application;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.Framework.Windows.Forms.Adapting;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.FlowMaster.Forms.Components;
using Syrofen.FlowMaster.Domain;
using Syrofen.Framework.Windows.Forms.Application;
using Syrofen.Support.Support;
using Syrofen.FlowMaster.Application;

namespace Syrofen.FlowMaster.Forms
{
	#region EngineeringLibrarySelectionForm Summary

	public partial class EngineeringLibrarySelectionForm : SyrofenForm
	{
		/// <summary>
		/// Has no tree until LoadEngineeringLibraryManager calls InitializeTree, and every handler
		/// below reads its TreeModel.
		/// </summary>
		private TreeViewControl treeViewControl;
		private System.ComponentModel.IContainer  components;
		private System.Windows.Forms.ImageList        m_treeImageList;
		private PropertyGridControl                   propertyGridControl;  
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.Button buttonCancel;
        /// <summary>
        /// Set only by LoadEngineeringLibraryManager and exposed through ControlModel, so it stays
        /// null until that call.
        /// </summary>
        private EngineeringLibraryExplorerControlModel m_EngineeringLibrarySelectionFormModel;

		IEngineeringLibrary m_engineeringLibrary = null;

		/// <summary>
		/// Both constructors store their field definition here under the shared base type, so
		/// either overload leaves the form in the same state.
		/// </summary>
		private BindingFieldDefinitionBase m_BindingFieldDefinitionBase;
		private SelectedFrictionMethod     m_SelectedFrictionMethod;

		#region "Constructors"

        /// <summary>
        /// InitializeComponent runs first so the controls exist before any field is set, but the
        /// tree stays empty until LoadEngineeringLibraryManager.
        /// </summary>
        public EngineeringLibrarySelectionForm(DomainFieldDefinition fieldDefinition, SelectedFrictionMethod selectedFrictionMethod, SyrofenFormModel aformModel)
			:base(aformModel)
		{
			InitializeComponent();
			m_BindingFieldDefinitionBase = fieldDefinition;
			m_SelectedFrictionMethod     = selectedFrictionMethod;
		}

        /// <summary>
        /// Does the same work as the DomainFieldDefinition overload; only the parameter type
        /// differs.
        /// </summary>
        public EngineeringLibrarySelectionForm(FieldDefinition fieldDefinition,
                                               SelectedFrictionMethod selectedFrictionMethod,
                                               SyrofenFormModel aformModel)
			:base(aformModel)
		{
			InitializeComponent();
			m_BindingFieldDefinitionBase = fieldDefinition;
			m_SelectedFrictionMethod     = selectedFrictionMethod;
		}

		#endregion

        /// <summary>
        /// The model is stored before anything else because the selection handler reads
        /// ControlModel.TreeEditorModel. Each call subscribes the three tree handlers again and
        /// adds six more images to the list.
        /// </summary>
        public void LoadEngineeringLibraryManager(EngineeringLibraryExplorerControlModel model)
		{
            m_EngineeringLibrarySelectionFormModel = model;

			InitializeEvents();
            treeViewControl.InitializeTree(model.TreeEditorModel);
			InitializeIcons();

			EnableToolbar(true);
		}

		public virtual void HandleDoubleClick(ITreeNodeModel nodeModel)
		{
		}

		/// <summary>
		/// Acts only when the selected node is an engineering reference; double-clicking a library
		/// or folder leaves the form open. This follows the same path as the OK button.
		/// </summary>
		private void treeViewControl_DoubleClick(object sender, EventArgs e)
		{
			if(treeViewControl.TreeModel.SelectedNodeModel is EngineeringReferenceNodeModel)
			{
				 SetFieldValue((EngineeringLibraryExplorerTreeNodeModel)(treeViewControl.TreeModel.SelectedNodeModel));
				 Close();
			}
		}

		/// <summary>
		/// The trailing numbers are the indices the images get from the order of the Add calls, so
		/// inserting or reordering a call shifts every later index.
		/// </summary>
		private void InitializeIcons()
		{
			m_treeImageList.Images.Add(GraphicResourceManager.Current["engineeringlibraries"] as Icon);			          // 0
			m_treeImageList.Images.Add(GraphicResourceManager.Current["engineeringlibraryopen"]  as Icon);			       // 1
			m_treeImageList.Images.Add(GraphicResourceManager.Current["engineeringlibraryclosed"] as Icon);			       // 2
			m_treeImageList.Images.Add(GraphicResourceManager.Current["engineeringreference"] as Icon);    // 3
			m_treeImageList.Images.Add(GraphicResourceManager.Current["folderopen"] as Icon);              // 4
			m_treeImageList.Images.Add(GraphicResourceManager.Current["folderclosed"] as Icon);            // 5
			treeViewControl.TreeViewImageList = m_treeImageList;
		}

		/// <summary>
		/// Each handler is removed again in DisposeEvents, which Dispose calls.
		/// </summary>
		private void InitializeEvents()
		{ 
			treeViewControl.TreeNodeSelectionChanged += new TreeNodeSelectionChangedEventHandler(treeViewControl_TreeNodeSelectionChanged);
			treeViewControl.TreeNodeMenuRequested    += new TreeNodeMenuRequestedHandler(treeViewControl_TreeNodeMenuRequested);
			treeViewControl.DoubleClick+=new EventHandler(treeViewControl_DoubleClick);
		}

		/// <summary>
		/// Removing with a new delegate instance works because delegates compare equal when they
		/// have the same target and method.
		/// </summary>
		private void DisposeEvents()
		{
			treeViewControl.TreeNodeSelectionChanged -= new TreeNodeSelectionChangedEventHandler(treeViewControl_TreeNodeSelectionChanged);
			treeViewControl.TreeNodeMenuRequested    -= new TreeNodeMenuRequestedHandler(treeViewControl_TreeNodeMenuRequested);
			treeViewControl.DoubleClick-=new EventHandler(treeViewControl_DoubleClick);
		}


		private void EnableToolbar(bool enabled)
		{
		}

		/// <summary>
		/// The explicit cast lets null through, so an empty selection skips DisplayProperties. A
		/// selection of any other type throws InvalidCastException. Properties are shown read-only
		/// whenever the tree editor model is read-only.
		/// </summary>
		private void treeViewControl_TreeNodeSelectionChanged(object aobject, TreeNodeSelectionChangedEventArgs e)
		{
			if((EngineeringLibraryExplorerTreeNodeModel) e.Selection != null)
                DisplayProperties((EngineeringLibraryExplorerTreeNodeModel)e.Selection, 
                    ControlModel.TreeEditorModel.IsReadOnly);
        }
 
		/// <summary>
		/// Clearing the menu suppresses the context menu for every node in this picker.
		/// </summary>
		private void treeViewControl_TreeNodeMenuRequested(object aobject, TreeNodeMenuEventArgs e)
		{
			e.ContextMenu = null;
		}

		/// <summary>
		/// The last entry of the path is taken as the selected node. If a reference is selected, a
		/// new element goes at index 0 of its parent library. If a library is selected, it goes
		/// into that library. An empty path, or any other node type, adds nothing.
		/// </summary>
		private void NewMaterialReference_Click(object sender, System.EventArgs e)
		{
            ITreeNodeModel [] path = treeViewControl.TreeModel.GetNodeModelPath(treeViewControl.TreeModel.SelectedNodeModel);

			if(path.Length>0)
			{
                EngineeringLibraryExplorerTreeNodeModel selectedTreeNodeModel = (EngineeringLibraryExplorerTreeNodeModel)path[path.Length - 1];

				if(selectedTreeNodeModel is EngineeringReferenceNodeModel)
				{
					if(selectedTreeNodeModel.Parent is LibraryNodeModel)
						treeViewControl.TreeModel.AddElement(selectedTreeNodeModel.Parent, 0);
				}

				if(selectedTreeNodeModel is LibraryNodeModel)
					treeViewControl.TreeModel.AddElement(selectedTreeNodeModel, 0);
			}
		}

		/// <summary>
		/// Walks up to the root before adding at index 0: from a reference it goes through the
		/// parent library to the grandparent root, and from a library to its parent. For example, a
		/// reference whose parent is a folder and not a library adds nothing.
		/// </summary>
		private void buttonNewLibrary_Click(object sender, System.EventArgs e)
		{
            ITreeNodeModel [] path = treeViewControl.TreeModel.GetNodeModelPath(treeViewControl.TreeModel.SelectedNodeModel);

			if(path.Length>0)
			{
                EngineeringLibraryExplorerTreeNodeModel selectedTreeNodeModel = (EngineeringLibraryExplorerTreeNodeModel)path[path.Length - 1];

				if(selectedTreeNodeModel is EngineeringReferenceNodeModel)
					if(selectedTreeNodeModel.Parent is LibraryNodeModel)
						if(selectedTreeNodeModel.Parent.Parent is RootNodeModel)
							treeViewControl.TreeModel.AddElement(selectedTreeNodeModel.Parent.Parent, 0);

				if(selectedTreeNodeModel is LibraryNodeModel)
					if(selectedTreeNodeModel.Parent is RootNodeModel)
						treeViewControl.TreeModel.AddElement(selectedTreeNodeModel.Parent, 0);

				if(selectedTreeNodeModel is RootNodeModel)
						treeViewControl.TreeModel.AddElement(selectedTreeNodeModel, 0);
			}
		}

		private void buttonEdit_Click(object sender, System.EventArgs e)
		{
		}

		/// <summary>
		/// Only reference nodes can be renamed. BeginEdit starts in-place label editing on the
		/// WinForms node.
		/// </summary>
		private void buttonRename_Click(object sender, System.EventArgs e)
		{
			if(treeViewControl.TreeModel.SelectedNodeModel is EngineeringReferenceNodeModel)
				treeViewControl.TreeView.SelectedNode.BeginEdit();
		}

		/// <summary>
		/// Library, reference and folder nodes are removed; a root node is never removed. Each
		/// check reads SelectedNodeModel again after any earlier removal.
		/// </summary>
		private void buttonDelete_Click(object sender, System.EventArgs e)
		{
			if(treeViewControl.TreeModel.SelectedNodeModel is LibraryNodeModel)
				treeViewControl.TreeModel.RemoveElement(treeViewControl.TreeModel.SelectedNodeModel);

			if(treeViewControl.TreeModel.SelectedNodeModel is EngineeringReferenceNodeModel)
				treeViewControl.TreeModel.RemoveElement(treeViewControl.TreeModel.SelectedNodeModel);

			if(treeViewControl.TreeModel.SelectedNodeModel is LibraryFolderNodeModel)
				treeViewControl.TreeModel.RemoveElement(treeViewControl.TreeModel.SelectedNodeModel);
		}

		private void buttonReport_Click(object sender, System.EventArgs e)
		{
		}

        /// <summary>
        /// The editor model is tied to the current project's numeric presentation manager, undo
        /// manager and element event channel, and it finds the reference by its Id. A project must
        /// be open, because CurrentProject is dereferenced.
        /// </summary>
        private IElementEditorModel MaterialReferencePropertyEditorModel(IEngineeringReference aReference, EngineeringLibraryExplorerTreeNodeModel aselectedNode)
		{
            return new MaterialReferencePropertyEditorModel(
                "Material Reference",
                3,
                GetEngineeringLibrary(aselectedNode), 
                ControlModel.AppModel.ProjectManager.CurrentProject.NumericPresentationManager,
				ControlModel.AppModel.DomainElementEventChannel,
                ControlModel.AppModel.ProjectManager.CurrentProject.UndoManager,
                (IDomainProject)ControlModel.AppModel.ProjectManager.CurrentProject,
				aReference.Id,
                true);
		}

        /// <summary>
        /// A null model is ignored, so the grid keeps showing the previous editor.
        /// </summary>
        private void LoadPropertyEditorModel(IElementEditorModel propertyElementModel)
		{
			if(propertyElementModel!=null)
			{
				propertyGridControl.ElementEditorModel = propertyElementModel;
			}
		}

		/// <summary>
		/// Linear search that compares Ids after casting both sides to TreeEngineeringElementBase,
		/// and returns the first match or -1. For example, with element ids 4, 7 and 9 and a
		/// reference with id 7, it returns 1. Any element that is not an IEngineeringReference
		/// makes the cast throw.
		/// </summary>
		int GetMaterialReferencePosition(IEngineeringReference aReference, IEngineeringLibrary aLibrary)
		{	
			for(int i=0; i < aLibrary.BaseElements().Count ; i++)
			{
                IEngineeringReference engineeringreference = (IEngineeringReference) aLibrary.BaseElements()[i];

				if(((TreeEngineeringElementBase)aReference).Id==((TreeEngineeringElementBase)engineeringreference).Id)
					return i;
			}

			return -1;
		}

        /// <summary>
        /// Returns null before LoadEngineeringLibraryManager has run.
        /// </summary>
        public EngineeringLibraryExplorerControlModel ControlModel
        {
            get { return m_EngineeringLibrarySelectionFormModel; }
        }

        protected override void InitializeBindings()
        {
        }

		#region Windows Forms Designer generated code

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Child components are released only on the explicit-dispose path.
			if( disposing )
			{
				if( components != null )
				{
					components.Dispose();
				}
			}

			// Runs on both the disposing and the finalizer path, and before base.Dispose, so the
			// handlers are unhooked while the tree control is still referenced.
			DisposeEvents();
			base.Dispose( disposing );
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.treeViewControl = new TreeViewControl();

			this.propertyGridControl = new PropertyGridControl();
			this.m_treeImageList = new ImageList(this.components);
			this.buttonOK = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();

			this.treeViewControl.TreeModel = null;
			this.treeViewControl.TreeViewImageList = null;
			this.treeViewControl.Location = new System.Drawing.Point(0, 0);
			this.treeViewControl.Name = "treeViewControl";
			this.treeViewControl.Size = new System.Drawing.Size(296, 264);
			this.treeViewControl.TabIndex = 3;
			this.treeViewControl.AutoScrollMargin = new Size(20,20);
			this.treeViewControl.Anchor = ((System.Windows.Forms.AnchorStyles.Top
				| System.Windows.Forms.AnchorStyles.Bottom 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right);
			this.treeViewControl.BackColor = System.Drawing.SystemColors.Window;
			this.treeViewControl.AutoScroll = true;

			// m_treeImageList
			//
			this.m_treeImageList.ImageSize = new System.Drawing.Size(16, 16);
			this.m_treeImageList.TransparentColor = System.Drawing.Color.Transparent;

			// propertyGridControl
			//
			this.propertyGridControl.ElementEditorModel = null;
			this.propertyGridControl.Location = new System.Drawing.Point(0, 264);
			this.propertyGridControl.Name = "propertyGridControl";
			this.propertyGridControl.Size = new System.Drawing.Size(296, 192);
			this.propertyGridControl.Anchor = ((System.Windows.Forms.AnchorStyles.Bottom 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right);
			this.propertyGridControl.TabIndex = 4;

			// buttonOK
			//
			this.buttonOK.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.buttonOK.Location = new System.Drawing.Point(72, 464);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.TabIndex = 5;
			this.buttonOK.Text = "OK";
			this.buttonOK.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
			this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);

			// buttonCancel
			//
			this.buttonCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.buttonCancel.Location = new System.Drawing.Point(152, 464);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.TabIndex = 6;
			this.buttonCancel.Text = "Cancel";
			this.buttonCancel.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
			this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);

			// EngineeringLibrarySelectionForm
			//
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(296, 494);
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(this.propertyGridControl);
			this.Controls.Add(this.treeViewControl);
			this.Name = "EngineeringLibrarySelectionForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;

			this.Text = "Materials";
			this.FormBorderStyle = FormBorderStyle.SizableToolWindow;
			this.ResumeLayout(false);
		}

		#endregion

		/// <summary>
		/// When nothing is selected, or the selection is not an engineering reference, the form
		/// stays open.
		/// </summary>
		private void buttonOK_Click(object sender, System.EventArgs e)
		{
			if (treeViewControl.TreeModel.SelectedNodeModel==null)
				return;

			if (treeViewControl.TreeModel.SelectedNodeModel is EngineeringReferenceNodeModel)
			{
				SetFieldValue((EngineeringLibraryExplorerTreeNodeModel)(treeViewControl.TreeModel.SelectedNodeModel));
				Close();
			}
		}

		/// <summary>
		/// Closes without calling SetFieldValue.
		/// </summary>
		private void buttonCancel_Click(object sender, System.EventArgs e)
		{
			Close();
		}
	}

	#endregion

	#region EngineeringLibrarySelector Summary

	/// <summary>
	/// Holds no state, so each SelectFromLibrary call builds a new tree editor, control model and
	/// form.
	/// </summary>
	public class EngineeringLibrarySelector : Syrofen.FlowMaster.Support.IEngineeringLibrarySelector
	{

		#region "Constructors"

		public EngineeringLibrarySelector()
		{
		}

		#endregion

        /// <summary>
        /// applicationModel must be a FlowMasterApplicationModel, or the cast throws
        /// InvalidCastException. The value returned is whatever ShowDialog returns once the form
        /// closes.
        /// </summary>
        public DialogResult SelectFromLibrary(DomainFieldDefinition fielddef, SelectedFrictionMethod frictionmethod, IApplicationModel applicationModel, SupportElementEventChannel supportElementEventChannel)
		{
            EngineeringLibraryExplorerTreeEditorModel treeeditor
                = new EngineeringLibraryExplorerTreeEditorModel(null,
                                                                ((FlowMasterApplicationModel)applicationModel).DomainElementEventChannel,
                                                                true,
                                                                HmiProductBeta.Vegas,
                                                                @"MaterialLibrary", 
																applicationModel,
                                                                new TreeExpandedStateManager( 1 ));

            EngineeringLibraryExplorerControlModel engineeringLibrarySelectionFormModel 
                = new EngineeringLibraryExplorerControlModel(treeeditor, 
                                                             applicationModel,
                                                             supportElementEventChannel );

            SyrofenFormModel syrofenFormModel = new SyrofenFormModel("SyrofenFormModel", applicationModel);
            
            EngineeringLibrarySelectionForm elselector = new EngineeringLibrarySelectionForm(fielddef, 
                                                                                             frictionmethod,
																								                                     syrofenFormModel);
            elselector.LoadEngineeringLibraryManager(engineeringLibrarySelectionFormModel);
            
            return elselector.ShowDialog();
		}

        /// <summary>
        /// Differs from the DomainFieldDefinition overload in one way. When the explorer properties
        /// control already has a ControlModel, that same object is handed to the form, and the tree
        /// is then initialised from its TreeEditorModel rather than from the one built here.
        /// </summary>
        public DialogResult SelectFromLibrary(FieldDefinition fielddef,
                                              SelectedFrictionMethod frictionmethod,
                                              IApplicationModel applicationModel,
                                              SupportElementEventChannel supportElementEventChannel)
        {
            EngineeringLibraryExplorerTreeEditorModel treeeditor
                = new EngineeringLibraryExplorerTreeEditorModel(null,
                                                                ((FlowMasterApplicationModel)applicationModel).DomainElementEventChannel,
                                                                true,
                                                                HmiProductBeta.Vegas,
                                                                @"MaterialLibrary", 
																applicationModel,
                                                                new TreeExpandedStateManager( 1 ));

            EngineeringLibraryExplorerControlModel engineeringLibrarySelectionFormModel;

            if (FlowMasterEngineeringLibraryExplorerPropertiesControl.Instance.ControlModel == null)
                engineeringLibrarySelectionFormModel = new EngineeringLibraryExplorerControlModel(treeeditor, 
                                                                                                  applicationModel,
                                                                                                  supportElementEventChannel);
            else
                engineeringLibrarySelectionFormModel = FlowMasterEngineeringLibraryExplorerPropertiesControl.Instance.ControlModel;

            SyrofenFormModel syrofenFormModel = new SyrofenFormModel("SyrofenFormModel", applicationModel);

            EngineeringLibrarySelectionForm elselector = new EngineeringLibrarySelectionForm(fielddef, 
                                                                                             frictionmethod,
																							 syrofenFormModel);
            elselector.LoadEngineeringLibraryManager(engineeringLibrarySelectionFormModel);

            return elselector.ShowDialog();
        }
	}

	#endregion
}
