/*
 * A fixed-size dialog that shows the model's graph tree so the user can choose a graph. The OK
 * button is enabled only while a node of the Graph type is selected, and editing such a node
 * clicks OK. Both OK and Cancel set DialogResult and close the form. The texts come from
 * TextManager, and the icons and help from GraphicResourceManager and the model's help file.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

using Syrofen.Framework.Windows.Forms.Adapting;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Framework.Windows.Forms.Application;
using Syrofen.Support.Support;
using Syrofen.Framework.Application;
using Syrofen.Framework.Adapting;

namespace Syrofen.Framework.Windows.Forms.Forms
{
	/// <summary>
	/// Dialog that lets the user pick the graph to add to.
	/// </summary>
	public class AddToGraphForm : SyrofenForm
	{
		#region Windows Form Designer generated code

        public AddToGraphForm(SyrofenFormModel aformModel)
            : base(aformModel)
		{
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
		}

        protected override void InitializeBindings()
        {
            // The order of adding fixes each icon's index in the list: 0 is folderclosed, 1 is
            // graph, and 2 is graphmanager16.
            ImageList imageList = new ImageList();
            imageList.Images.Add((Icon)(GraphicResourceManager.Current["folderclosed"]));
            imageList.Images.Add((Icon)(GraphicResourceManager.Current["graph"]));
            imageList.Images.Add((Icon)(GraphicResourceManager.Current["graphmanager16"]));

            treeViewControlEx.TreeViewImageList = imageList;
            treeViewControlEx.TreeModel = AddToGraphFormModel.GraphTreeModel;

            // Called only after the image list and tree model are assigned to the control.
            treeViewControlEx.InitializeTree();

            // Help is tied to the model's help file, with a fixed topic number passed as a string.
            InitializeHelpEx(buttonHelp, FormModel.HelpFile, 9106.ToString());
        }

        protected override void InitializeEvents()
        {
            // No events to Initialize
        }

        protected override void InitializeText()
        {
            // Each text is looked up with an empty argument array. The help button's text uses the
            // button's Name as its key.
            Text = TextManager.Current["addToGraph", new string[0]];

            labelAddTo.Text = TextManager.Current["hfwff.AddToGraph", new string[0]];
            buttonCancel.Text = TextManager.Current["buttonCancel", new string[0]];
            buttonOK.Text = TextManager.Current["buttonOk", new string[0]];
            buttonHelp.Text = TextManager.Current[buttonHelp.Name, new string[0]];
        }

        /// <summary>
        /// Private accessor to the AddToGraphFormModel.
        /// </summary>
        private AddToGraphFormModel AddToGraphFormModel
        {
            get
            {
                // Evaluates to null if FormModel is another type. InitializeBindings dereferences
                // it directly.
                return FormModel as AddToGraphFormModel;
            }
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
					components.Dispose();
			}
			base.Dispose( disposing );
		}

        private Syrofen.Framework.Windows.Forms.Components.TreeViewControlEx treeViewControlEx;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Button buttonCancel;

        private System.ComponentModel.Container components = null;
        private System.Windows.Forms.Label labelAddTo;
        private Button buttonHelp;

        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
		{
            ComponentResourceManager resources = new ComponentResourceManager(typeof(AddToGraphForm));
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.labelAddTo = new System.Windows.Forms.Label();
            this.buttonHelp = new System.Windows.Forms.Button();
            this.treeViewControlEx = new Syrofen.Framework.Windows.Forms.Components.TreeViewControlEx();
            this.SuspendLayout();
            // 
            // buttonOK
            // 
            resources.ApplyResources(this.buttonOK, "buttonOK");
            this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOK.Name = "buttonOK";
            this.helpProviderSyrofenForm.SetShowHelp(this.buttonOK, ((bool)(resources.GetObject("buttonOK.ShowHelp"))));
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Name = "buttonCancel";
            this.helpProviderSyrofenForm.SetShowHelp(this.buttonCancel, ((bool)(resources.GetObject("buttonCancel.ShowHelp"))));
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // labelAddTo
            // 
            resources.ApplyResources(this.labelAddTo, "labelAddTo");
            this.labelAddTo.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.labelAddTo.Name = "labelAddTo";
            this.helpProviderSyrofenForm.SetShowHelp(this.labelAddTo, ((bool)(resources.GetObject("labelAddTo.ShowHelp"))));
            // 
            // buttonHelp
            // 
            resources.ApplyResources(this.buttonHelp, "buttonHelp");
            this.buttonHelp.Name = "buttonHelp";
            this.helpProviderSyrofenForm.SetShowHelp(this.buttonHelp, ((bool)(resources.GetObject("buttonHelp.ShowHelp"))));
            // 
            // treeViewControlEx
            // 
            this.treeViewControlEx.BackColor = System.Drawing.SystemColors.Window;
            this.treeViewControlEx.CustomDrageEffects = System.Windows.Forms.DragDropEffects.Move;
            this.treeViewControlEx.EditAfterAdd = false;
            resources.ApplyResources(this.treeViewControlEx, "treeViewControlEx");
            this.treeViewControlEx.Name = "treeViewControlEx";
            this.treeViewControlEx.ReflectChildOrder = true;
            this.helpProviderSyrofenForm.SetShowHelp(this.treeViewControlEx, ((bool)(resources.GetObject("treeViewControlEx.ShowHelp"))));
            this.treeViewControlEx.TreeModel = null;
            this.treeViewControlEx.TreeViewImageList = null;
            this.treeViewControlEx.TreeNodeSelectionChanged += new TreeNodeSelectionChangedEventHandler(this.treeViewControlEx_TreeNodeSelectionChanged);
            this.treeViewControlEx.TreeNodeSelectionEdited += new TreeNodeSelectionEditedEventHandler(this.treeViewControlEx_TreeNodeSelectionEdited);
            this.treeViewControlEx.TreeNodeMenuRequested += new TreeNodeMenuRequestedHandler(this.treeViewControlEx_TreeNodeMenuRequested);
            // 
            // AddToGraphForm
            // 
            this.AcceptButton = this.buttonOK;
            resources.ApplyResources(this, "$this");
            this.CancelButton = this.buttonCancel;
            this.Controls.Add(this.treeViewControlEx);
            this.Controls.Add(this.buttonHelp);
            this.Controls.Add(this.labelAddTo);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AddToGraphForm";
            this.helpProviderSyrofenForm.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
            this.ShowInTaskbar = false;
            this.ResumeLayout(false);
            this.PerformLayout();

        }
		#endregion

		#region Event Handlers

        /// <summary>
        /// Clears the menu before it is shown.
        /// </summary>
        /// <param name="aobject"></param>
        /// <param name="e"></param>
        private void treeViewControlEx_TreeNodeMenuRequested(object aobject, TreeNodeMenuEventArgs e)
        {
            e.ContextMenu.MenuItems.Clear();
        }

        private void treeViewControlEx_TreeNodeSelectionChanged(object aobject, TreeNodeSelectionChangedEventArgs e)
        {
            // Get the selection, if valid set ok button to true.
            GraphTreeNodeModelBase graphTreeNodeModelBase = e.Selection as GraphTreeNodeModelBase;
            // A null selection, a node that is not a GraphTreeNodeModelBase, or any node type
            // other than Graph disables OK. Only a graph can be confirmed.
            if (graphTreeNodeModelBase != null && graphTreeNodeModelBase.Type == (int)Syrofen.Framework.Manager.GraphTreeNodeType.Graph)
            {
                buttonOK.Enabled = true;
            }
            else
            {
                buttonOK.Enabled = false;
            }
        }

        private void treeViewControlEx_TreeNodeSelectionEdited(object aobject, TreeNodeSelectionEditedEventArgs e)
        {
            GraphTreeNodeModelBase graphTreeNodeModelBase = e.TreeNodeModel as GraphTreeNodeModelBase;
            // Uses the same test as the selection handler, so editing a folder node does nothing.
            if (graphTreeNodeModelBase != null && graphTreeNodeModelBase.Type == (int)Syrofen.Framework.Manager.GraphTreeNodeType.Graph)
            {
                // PerformClick routes through buttonOK_Click, which sets the result and closes.
                buttonOK.PerformClick();
            }
        }

        private void buttonOK_Click(object sender, System.EventArgs e)
        {
            // The designer also sets the button's DialogResult, and AcceptButton and CancelButton
            // make Enter and Esc use these buttons. This handler sets the result explicitly and
            // closes.
            DialogResult = DialogResult.OK;
            Close();
        }

        private void buttonCancel_Click(object sender, System.EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

		#endregion Event Handlers
    }
}
