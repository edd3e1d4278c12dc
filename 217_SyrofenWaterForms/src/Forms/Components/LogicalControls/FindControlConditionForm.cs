/*
 * Shows a filterable list of control conditions and lets the user pick one. InitializeBindings
 * wires the virtual list view and the filter toolbar to sub-models of
 * FindControlConditionFormModel. Each change of list position is reported to the model through
 * SetSelectedItem, and the model's IsValidSelection decides whether the form may close. Filtering
 * runs from the toolbar's FilterExecuted event and is guarded, so a request made while a filter is
 * running is ignored.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Framework.Windows.Forms.Support;
using Syrofen.Support.Support;

using Syrofen.Water.Forms.Application.Components.LogicalControls;

namespace Syrofen.Water.Forms.Forms.Components.LogicalControls
{
	public class FindControlConditionForm : Syrofen.Framework.Windows.Forms.Forms.SyrofenForm
	{
		#region Constructors

		public FindControlConditionForm(SyrofenFormModel formModel) : base(formModel)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		#endregion

		#region Abstract overrides

		override protected void InitializeBindings()
		{
			// A direct cast, so it throws if the editor model does not implement
			// IListViewEditorModel.
			this.listViewControlConditions.ListViewModel = 
				(IListViewEditorModel)this.FindControlConditionFormModel.ControlConditionListViewControlModel.ControlConditionEditorModel;
			this.listViewControlConditions.BindToListViewModel();

			this.filterToolbar.LoadUserControl(
				this.FindControlConditionFormModel.ControlConditionListViewControlModel.FilterToolbarControlModel);

			this.InitializeHelpEx(this.buttonHelp, "81140");

			// Focus and Select go to the inner list so it takes keyboard input as soon as the form
			// opens.
			this.listViewControlConditions.ListView.Focus();
			this.listViewControlConditions.ListView.Select();
		}

		override protected void InitializeText()
		{
			this.buttonSelect.Text = TextManager.Current[this.buttonSelect.Name];
			this.buttonCancel.Text = TextManager.Current[this.buttonCancel.Name];
			this.buttonHelp.Text = TextManager.Current[this.buttonHelp.Name];

			// The title comes from the model's Label, not from the text table keyed by form name.
			this.Text = this.FormModel.Label;
		}

		override protected void InitializeVisually()
		{
			this.Icon = (System.Drawing.Icon)GraphicResourceManager.Current["logicalcontrolcondition"];
		}

		override protected void DisposeEvents()
		{
			// Only defers to the base; no handlers of this form are removed here.
			base.DisposeEvents ();
		}
		#endregion

		#region Attributes
		FindControlConditionFormModel FindControlConditionFormModel
		{
			get
			{
				return this.FormModel as FindControlConditionFormModel;
			}
		}

		/// <summary>
		/// True while a filter runs; it is set and cleared only in filterToolbar_FilterExecuted.
		/// </summary>
		bool IsFiltering { get; set; }

		#endregion

		#region Event handlers

		override protected void SyrofenForm_Load(object sender, System.EventArgs e)
		{
			// Composite editing uses a 30-pixel toolbar, otherwise 54. The list starts 6 pixels
			// below it (36 or 60) and loses the same height (363 or 339), so its bottom edge stays
			// at 399 in both layouts.
			if(this.FindControlConditionFormModel.EditingFromComposite)
			{
				this.filterToolbar.Size = new System.Drawing.Size(640, 30);
				this.listViewControlConditions.Size = new System.Drawing.Size(640, 363);
				this.listViewControlConditions.Location = new System.Drawing.Point(0, 36);
			}
			else
			{
				this.filterToolbar.Size = new System.Drawing.Size(640, 54);
				this.listViewControlConditions.Size = new System.Drawing.Size(640, 339);
				this.listViewControlConditions.Location = new System.Drawing.Point(0, 60);
			}
			// Keeps the toolbar drawn in front of the list where their bounds meet.
			this.filterToolbar.BringToFront();
			LoadFormSettings();
			base.SyrofenForm_Load (sender, e);
		}

		override protected void SyrofenForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// The model is told whether this is a Cancel close, which buttonCancel sets through
			// its designer DialogResult. If the model rejects the selection, the close is
			// cancelled and settings are not saved.
			if (this.FindControlConditionFormModel.IsValidSelection(this.DialogResult == DialogResult.Cancel) == false)
			{
				e.Cancel = true;
			}
			else
			{
				SaveFormSettings();
			}

			base.SyrofenForm_Closing (sender, e);
		}

		private void listViewControlConditions_PositionChanged(object aobject, PositionEventArgs apea)
		{
			// The model follows every position change, so the selection checked on close is the
			// last row made current.
			this.FindControlConditionFormModel.SetSelectedItem(apea.Position);
		}

		private void buttonSelect_Click(object sender, System.EventArgs e)
		{
			// Closing still passes through SyrofenForm_Closing, which can cancel it.
			this.DialogResult = DialogResult.OK;
			Close();
		}

		private void filterToolbar_FilterExecuted(Syrofen.Water.Forms.EditorModel.Components.LogicalControls.FilterExecutedEventArgs e )
		{
			// A request that arrives while IsFiltering is true is dropped, not queued.
			if(this.IsFiltering == false)
			{
				this.IsFiltering = true;
				AnimationFormManager.Current.StartAnimation(
					TextManager.Current["logicalControlsFilter"],
					this);
				try
				{
					// When the event asks for it, the toolbar is refreshed before Filter runs.
					if(e.RequiresRefresh)
						this.filterToolbar.RefreshUserControl ();

					this.FindControlConditionFormModel.ControlConditionListViewControlModel.
						ControlConditionEditorModel.Filter ();
				}
				finally
				{
					// Runs even if Filter throws, so the flag is always cleared and the animation
					// stopped.
					this.IsFiltering = false;
					AnimationFormManager.Current.StopAnimation();
				}
			}
		}

		#endregion

		#region Designer generated code

		private System.Windows.Forms.Button buttonSelect;
		private System.Windows.Forms.Button buttonCancel;
		private System.Windows.Forms.Button buttonHelp;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		private Syrofen.Water.Forms.UserControls.Components.LogicalControls.ControlFilterToolbarControl filterToolbar;
		private Syrofen.Framework.Windows.Forms.Components.VirtualListViewControl listViewControlConditions;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FindControlConditionForm));
            this.buttonSelect = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonHelp = new System.Windows.Forms.Button();
            this.listViewControlConditions = new Syrofen.Framework.Windows.Forms.Components.VirtualListViewControl();
            this.filterToolbar = new Syrofen.Water.Forms.UserControls.Components.LogicalControls.ControlFilterToolbarControl();
            this.SuspendLayout();
            // 
            // buttonSelect
            // 
            resources.ApplyResources(this.buttonSelect, "buttonSelect");
            this.buttonSelect.Name = "buttonSelect";
            this.buttonSelect.UseVisualStyleBackColor = true;
            this.buttonSelect.Click += new System.EventHandler(this.buttonSelect_Click);
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            // 
            // buttonHelp
            // 
            resources.ApplyResources(this.buttonHelp, "buttonHelp");
            this.buttonHelp.Name = "buttonHelp";
            this.buttonHelp.UseVisualStyleBackColor = true;
            // 
            // listViewControlConditions
            // 
            resources.ApplyResources(this.listViewControlConditions, "listViewControlConditions");
            this.listViewControlConditions.BackColor = System.Drawing.SystemColors.Window;
            this.listViewControlConditions.CanEditDelegate = null;
            this.listViewControlConditions.IncludeEditContextMenuItem = true;
            this.listViewControlConditions.ListViewLargeImageList = null;
            this.listViewControlConditions.ListViewModel = null;
            this.listViewControlConditions.ListViewSmallImageList = null;
            this.listViewControlConditions.Name = "listViewControlConditions";
            this.listViewControlConditions.OverrideDoubleClick = false;
            this.listViewControlConditions.Position = -1;
            this.helpProviderSyrofenForm.SetShowHelp(this.listViewControlConditions, ((bool)(resources.GetObject("listViewControlConditions.ShowHelp"))));
            this.listViewControlConditions.PositionChanged += new Syrofen.Framework.Adapting.PositionChangeHandler(this.listViewControlConditions_PositionChanged);
            // 
            // filterToolbar
            // 
            this.filterToolbar.SyrofenContainerControlModel = null;
            resources.ApplyResources(this.filterToolbar, "filterToolbar");
            this.filterToolbar.Name = "filterToolbar";
            this.filterToolbar.FilterExecuted += new Syrofen.Water.Forms.UserControls.Components.LogicalControls.ControlFilterToolbarControl.FilterExecutedDelegate(this.filterToolbar_FilterExecuted);
            // 
            // FindControlConditionForm
            // 
            this.AcceptButton = this.buttonSelect;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.Controls.Add(this.listViewControlConditions);
            this.Controls.Add(this.filterToolbar);
            this.Controls.Add(this.buttonHelp);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonSelect);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FindControlConditionForm";
            this.helpProviderSyrofenForm.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
            this.ShowInTaskbar = false;
            this.ResumeLayout(false);

		}
		#endregion
		#endregion
	}
}
