/*
 * Lets the user fill a grid of rows for a logical-control wizard and then run it. The form model
 * supplies the table model shown in the grid. InitializeBindings adds two extra edit commands to
 * each of the PumpID and StorageID fields. One command opens a modal search dialog and writes the
 * chosen element ID back. The other hides this form and hands a pick to the model, which raises
 * SelectionEnded to show the form again. Create validates and executes through the model, then
 * copies its StartingIndex out.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;

using Syrofen.Water.Forms.Application.Components.LogicalControls;

namespace Syrofen.Water.Forms.Forms.Components.LogicalControls
{
	public class ControlWizardForm : Syrofen.Framework.Windows.Forms.Forms.SyrofenForm
	{
		#region Constructors

		public ControlWizardForm(SyrofenFormModel formModel) : base(formModel)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		#endregion

		#region Public Properties

		/// <summary>
		/// Set from the model only after a successful Create, so callers should read it once the
		/// dialog has returned OK.
		/// </summary>
		public int StartingIndex
		{
			get{ return this.m_intStartingIndex; }
			set{ this.m_intStartingIndex = value; }
		}

		#endregion

		#region Visual Inialization

		override protected void InitializeBindings()
		{

			// Clearing first stops repeated binding runs from stacking duplicate commands on the
			// field. The first command added opens the search dialog, and the second starts an
			// interactive pick.
			this.ControlWizardFormModel.ControlWizardTableModel.FieldDefinitionNamed("PumpID").ExtraEditCommands.Clear();
			this.ControlWizardFormModel.ControlWizardTableModel.FieldDefinitionNamed("PumpID").ExtraEditCommands.Add(new CommandItem(
				TextManager.Current["select"],
				new SimpleCommand(new CommandDelegate(HandleFindPumpElement))));
			this.ControlWizardFormModel.ControlWizardTableModel.FieldDefinitionNamed("PumpID").ExtraEditCommands.Add(new CommandItem(
				TextManager.Current["find"],
				new SimpleCommand(new CommandDelegate(HandleSelectPump))));

			// Follows the PumpID pattern: the search uses the model's storage type IDs, and the
			// pick is started with the ID list {-1}.
			this.ControlWizardFormModel.ControlWizardTableModel.FieldDefinitionNamed("StorageID").ExtraEditCommands.Clear();
			this.ControlWizardFormModel.ControlWizardTableModel.FieldDefinitionNamed("StorageID").ExtraEditCommands.Add(new CommandItem(
				TextManager.Current["select"],
				new SimpleCommand(new CommandDelegate(HandleFindStorageElement))));
			this.ControlWizardFormModel.ControlWizardTableModel.FieldDefinitionNamed("StorageID").ExtraEditCommands.Add(new CommandItem(
				TextManager.Current["find"],
				new SimpleCommand(new CommandDelegate(HandleSelectStorageElement))));


			// The grid is bound only after the field commands are in place, and FullRefresh
			// redraws it against the new table model.
			this.flexGridControlWizard.TableModel = ControlWizardFormModel.ControlWizardTableModel;
			this.flexGridControlWizard.FullRefresh();

			this.InitializeHelpEx(this.buttonHelp, "9808");
		}

		override protected void InitializeVisually()
		{
			// Icons are added in a fixed order, so indices 0 to 3 below map to new, delete,
			// duplicate and zoom.
			ImageList imageList = new ImageList();
			imageList.Images.Add((Icon)GraphicResourceManager.Current["new"]);
			imageList.Images.Add((Icon)GraphicResourceManager.Current["delete"]);
			imageList.Images.Add((Icon)GraphicResourceManager.Current["duplicate"]);
			imageList.Images.Add((Icon)GraphicResourceManager.Current["zoomin"]);

			this.toolStripButtonNew.Image = imageList.Images[0];
			this.toolStripButtonDelete.Image = imageList.Images[1];
			this.toolStripButtonDuplicate.Image = imageList.Images[2];
			this.toolStripButtonZoom.Image = imageList.Images[3];

			this.Icon = (Icon)GraphicResourceManager.Current["wizard"];
		}

		override protected void InitializeText()
		{
			Text = TextManager.Current[this.Name];
			this.buttonCreate.Text = TextManager.Current[buttonCreate.Name];
			this.buttonCancel.Text = TextManager.Current[buttonCancel.Name];
			this.buttonHelp.Text = TextManager.Current[buttonHelp.Name];
		}

		override protected void InitializeEvents()
		{
			// Subscribed here and removed in DisposeEvents. Removal with a fresh delegate works
			// because delegates to the same instance method compare equal.
			ControlWizardFormModel.SelectionEnded += new EventHandler(ControlWizardFormModel_SelectionEnded);
		}

		override protected void DisposeEvents()
		{
			ControlWizardFormModel.SelectionEnded -= new EventHandler(ControlWizardFormModel_SelectionEnded);
		}
		#endregion

		#region Attributes

		/// <summary>
		/// Null if the form was built with a model of another type.
		/// </summary>
		ControlWizardFormModel ControlWizardFormModel
		{
			get{ return this.FormModel as ControlWizardFormModel; }
		}

		#endregion

		#region Event Handlers

		private void toolBarControlWizard_ItemClicked(object sender, System.Windows.Forms.ToolStripItemClickedEventArgs e)
		{
			// Items are told apart by the Tag strings set in InitializeComponent, not by
			// reference.
			string clickedTag = e.ClickedItem.Tag as string;
			
			if(clickedTag ==  "New")
				this.flexGridControlWizard.TableModel.AddNew();
			else if(clickedTag == "Delete")
				this.flexGridControlWizard.DeleteSelectedItems();
		}

		void HandleSelectPump()
		{
			// The owner window is enabled and this form hidden so the pick can happen in the
			// owner. ControlWizardFormModel_SelectionEnded reverses both steps.
			FormLibrary.EnableOwnerWindow(ControlWizardFormModel.OwnerWindow);
			this.Hide();

			this.ControlWizardFormModel.DoSelectionSinglePick("PumpID", new int[] { 68 });
		}

		void HandleFindPumpElement()
		{
			// Searches only elements whose type ID is in {68}, the same list the pick path passes
			// to DoSelectionSinglePick.
			DomainElementSearchFormModel model = new DomainElementSearchFormModel(
				new Syrofen.Support.Support.HmIDCollection(new int[] { 68 }));

			Syrofen.Framework.Windows.Forms.Grid.Forms.DomainElementSearchForm form = 
				new Syrofen.Framework.Windows.Forms.Grid.Forms.DomainElementSearchForm(model);
			
			form.AutoSelectOnSingleResult = true;

			DialogResult result = FormLibrary.ShowDialog(form, this,  false);

			// Any other result leaves the field unchanged, and the dialog is disposed either way.
			if(result == DialogResult.OK)
			{
				int elementID = model.SelectedItem;

				this.ControlWizardFormModel.SetValue("PumpID", elementID);
			}
			form.Dispose();
		}

		void HandleSelectStorageElement()
		{
			FormLibrary.EnableOwnerWindow(ControlWizardFormModel.OwnerWindow);
			this.Hide();

			this.ControlWizardFormModel.DoSelectionSinglePick("StorageID", new int[] { -1 });
		}

		void HandleFindStorageElement()
		{
			// Here the type IDs come from the model instead of a literal list.
			DomainElementSearchFormModel model = new DomainElementSearchFormModel(
				new Syrofen.Support.Support.HmIDCollection(this.ControlWizardFormModel.GetStorageElementTypeID()));

			Syrofen.Framework.Windows.Forms.Grid.Forms.DomainElementSearchForm form = 
				new Syrofen.Framework.Windows.Forms.Grid.Forms.DomainElementSearchForm(model);

			form.AutoSelectOnSingleResult = true;

			DialogResult result = FormLibrary.ShowDialog(form, this,  false);

			if(result == DialogResult.OK)
			{
				int elementID = model.SelectedItem;

				this.ControlWizardFormModel.SetValue("StorageID", elementID);
			}

			form.Dispose();
		}

		/// <summary>
		/// Saved form settings are applied before the base load runs.
		/// </summary>
		override protected void SyrofenForm_Load(object sender, System.EventArgs e)
		{
			LoadFormSettings();
			base.SyrofenForm_Load (sender, e);
		}

		/// <summary>
		/// Settings are saved on every close, whatever the dialog result.
		/// </summary>
		override protected void SyrofenForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			SaveFormSettings();
			base.SyrofenForm_Closing (sender, e);
		}

		/// <summary>
		/// Ends a pick started by HandleSelectPump or HandleSelectStorageElement. The owner is
		/// disabled again before this form is shown, so the form regains its modal hold.
		/// </summary>
		private void ControlWizardFormModel_SelectionEnded(object sender, EventArgs e)
		{
			FormLibrary.DisableOwnerWindow(this.ControlWizardFormModel.OwnerWindow);
			this.Show();
		}

		private void buttonCreate_Click(object sender, System.EventArgs e)
		{
			// A null string means the model found no errors. Any other value is the message shown
			// to the user, and the form stays open.
			string errors = this.ControlWizardFormModel.Validate();
			if(errors == null)
			{
				// Execute runs with a progress indicator owned by this form, and StartingIndex is
				// read only after it returns.
				this.ControlWizardFormModel.Execute(new ProgressIndicatorForm(true,	this));

				this.StartingIndex = this.ControlWizardFormModel.StartingIndex;

				this.DialogResult = DialogResult.OK;
				this.Close();
			}
			else
			{
				MessageBoxLibrary.ShowInfo(this, errors, Text);
				this.DialogResult = DialogResult.Cancel;
			}
		}

		private void buttonCancel_Click(object sender, System.EventArgs e)
		{
			this.DialogResult = DialogResult.Cancel;
			this.Close();
		}

		private void flexGridControlWizard_PositionChanged(object aobject, PositionEventArgs apea)
		{
			// A position of -1 means no row is current, so Delete is disabled; any row index of 0
			// or above enables it.
			this.toolStripButtonDelete.Enabled = (apea.Position > -1);
		}
		#endregion

		#region Windows Form Designer generated code

		private System.ComponentModel.IContainer components = null;
		private int m_intStartingIndex;
		private System.Windows.Forms.Button buttonCreate;
		private System.Windows.Forms.Button buttonCancel;
		private Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridControl flexGridControlWizard;
		private System.Windows.Forms.ToolStripButton toolStripButtonDuplicate;
		private System.Windows.Forms.ToolStripButton toolStripButtonZoom;
		private System.Windows.Forms.ToolStripButton toolStripButtonNew;
		private System.Windows.Forms.ToolStripButton toolStripButtonDelete;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator;
		private System.Windows.Forms.Button buttonHelp;
		private Syrofen.Framework.Windows.Forms.Components.ToolStripEx toolBarControlWizard;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Only the managed path releases the designer container, and the base class finishes
			// in both cases.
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ControlWizardForm));
            this.buttonCreate = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.flexGridControlWizard = new Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridControl();
            this.toolBarControlWizard = new Syrofen.Framework.Windows.Forms.Components.ToolStripEx();
            this.toolStripButtonNew = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonDelete = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButtonDuplicate = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonZoom = new System.Windows.Forms.ToolStripButton();
            this.buttonHelp = new System.Windows.Forms.Button();
            this.toolBarControlWizard.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonCreate
            // 
            resources.ApplyResources(this.buttonCreate, "buttonCreate");
            this.buttonCreate.Name = "buttonCreate";
            this.buttonCreate.UseVisualStyleBackColor = true;
            this.buttonCreate.Click += new System.EventHandler(this.buttonCreate_Click);
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // flexGridControlWizard
            // 
            this.flexGridControlWizard.AllowGlobalEdit = true;
            this.flexGridControlWizard.AllowQueryBasedFiltering = false;
            resources.ApplyResources(this.flexGridControlWizard, "flexGridControlWizard");
            this.flexGridControlWizard.ApplicationModel = null;
            this.flexGridControlWizard.IsDockingWindow = false;
            this.flexGridControlWizard.Name = "flexGridControlWizard";
            this.flexGridControlWizard.RefreshAfterGlobalEdit = false;
            this.flexGridControlWizard.TableModel = null;
            this.flexGridControlWizard.PositionChanged += new Syrofen.Framework.Adapting.PositionChangeHandler(this.flexGridControlWizard_PositionChanged);
            // 
            // toolBarControlWizard
            // 
            this.toolBarControlWizard.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButtonNew,
            this.toolStripButtonDelete,
            this.toolStripSeparator,
            this.toolStripButtonDuplicate,
            this.toolStripButtonZoom});
            resources.ApplyResources(this.toolBarControlWizard, "toolBarControlWizard");
            this.toolBarControlWizard.Name = "toolBarControlWizard";
            this.toolBarControlWizard.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.toolBarControlWizard_ItemClicked);
            // 
            // toolStripButtonNew
            // 
            this.toolStripButtonNew.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonNew, "toolStripButtonNew");
            this.toolStripButtonNew.Name = "toolStripButtonNew";
            this.toolStripButtonNew.Tag = "New";
            // 
            // toolStripButtonDelete
            // 
            this.toolStripButtonDelete.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonDelete, "toolStripButtonDelete");
            this.toolStripButtonDelete.Name = "toolStripButtonDelete";
            this.toolStripButtonDelete.Tag = "Delete";
            // 
            // toolStripSeparator
            // 
            this.toolStripSeparator.Name = "toolStripSeparator";
            resources.ApplyResources(this.toolStripSeparator, "toolStripSeparator");
            // 
            // toolStripButtonDuplicate
            // 
            this.toolStripButtonDuplicate.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonDuplicate, "toolStripButtonDuplicate");
            this.toolStripButtonDuplicate.Name = "toolStripButtonDuplicate";
            this.toolStripButtonDuplicate.Tag = "Duplicate";
            // 
            // toolStripButtonZoom
            // 
            this.toolStripButtonZoom.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonZoom, "toolStripButtonZoom");
            this.toolStripButtonZoom.Name = "toolStripButtonZoom";
            this.toolStripButtonZoom.Tag = "Zoom";
            // 
            // buttonHelp
            // 
            resources.ApplyResources(this.buttonHelp, "buttonHelp");
            this.buttonHelp.Name = "buttonHelp";
            this.helpProviderSyrofenForm.SetShowHelp(this.buttonHelp, ((bool)(resources.GetObject("buttonHelp.ShowHelp"))));
            this.buttonHelp.UseVisualStyleBackColor = true;
            // 
            // ControlWizardForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.buttonHelp);
            this.Controls.Add(this.toolBarControlWizard);
            this.Controls.Add(this.flexGridControlWizard);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonCreate);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ControlWizardForm";
            this.helpProviderSyrofenForm.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.toolBarControlWizard.ResumeLayout(false);
            this.toolBarControlWizard.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion
		#endregion
	}
}
