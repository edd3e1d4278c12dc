/*
 * Binds a tree control to the form model's scenario tree and shows it fully expanded. The tree and
 * buttons are anchored so that they follow the form when it is resized. OK only closes the dialog;
 * Cancel calls the form model and then closes with Cancel.
 */
using System;
using System.Windows.Forms;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Mapping.Application;
using Syrofen.Support.Support;

namespace Syrofen.Mapping.Forms
{
	/// <summary>
	/// Picks the scenarios that the post-calculation processor works on: a scenario tree with a
	/// check box on each scenario. OK keeps the checks; Cancel has the form model put back the
	/// scenarios it was given.
	/// </summary>
	public class PostCalculationProcessScenarioSelectorForm : SyrofenForm
	{
		private TreeViewControl treeViewControlScenarios;
		private Button buttonOK;
		private Button buttonCancel;

		public PostCalculationProcessScenarioSelectorForm(PostCalculationProcessScenarioSelectorFormModel formModel)
			: base(formModel)
		{
			InitializeComponent();
		}

		protected override void InitializeBindings()
		{
			// The tree model has to be set before InitializeTree builds the nodes, and ExpandAll
			// works only on nodes that are already built.
			treeViewControlScenarios.TreeModel = PostCalculationProcessScenarioSelectorFormModel.ScenarioTreeModel;
			treeViewControlScenarios.InitializeTree();
			treeViewControlScenarios.ExpandAll();
		}

		protected override void InitializeText()
		{
			Text = TextManager.Current["PostCalculationProcessScenarioSelectorFormTitle"];
			buttonOK.Text = TextManager.Current["OK"];
			buttonCancel.Text = TextManager.Current["Cancel"];
		}

		private PostCalculationProcessScenarioSelectorFormModel PostCalculationProcessScenarioSelectorFormModel
		{
			get { return (PostCalculationProcessScenarioSelectorFormModel)FormModel; }
		}

		private void buttonCancel_Click(object sender, EventArgs e)
		{
			// Escape also reaches this handler through CancelButton, but closing from the title
			// bar does not.
			PostCalculationProcessScenarioSelectorFormModel.Cancel();
		}

		private void InitializeComponent()
		{
			this.treeViewControlScenarios = new Syrofen.Framework.Windows.Forms.Components.TreeViewControl();
			this.buttonOK = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// treeViewControlScenarios
			// 
			this.treeViewControlScenarios.Anchor = (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right);
			this.treeViewControlScenarios.Location = new System.Drawing.Point(8, 8);
			this.treeViewControlScenarios.Name = "treeViewControlScenarios";
			this.treeViewControlScenarios.Size = new System.Drawing.Size(300, 260);
			this.treeViewControlScenarios.TabIndex = 0;
			// 
			// buttonOK
			// 
			this.buttonOK.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
			this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.buttonOK.Location = new System.Drawing.Point(152, 276);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Size = new System.Drawing.Size(75, 23);
			this.buttonOK.TabIndex = 1;
			// 
			// buttonCancel
			// 
			this.buttonCancel.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Location = new System.Drawing.Point(233, 276);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(75, 23);
			this.buttonCancel.TabIndex = 2;
			this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
			// 
			// PostCalculationProcessScenarioSelectorForm
			// 
			this.AcceptButton = this.buttonOK;
			this.CancelButton = this.buttonCancel;
			this.ClientSize = new System.Drawing.Size(316, 307);
			this.Controls.Add(this.treeViewControlScenarios);
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(this.buttonCancel);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "PostCalculationProcessScenarioSelectorForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.ResumeLayout(false);
		}
	}
}
