using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.StormSewer.Application.ScenarioSetup;



namespace Syrofen.StormSewer.Forms.ScenarioSetup
{
	/// <summary>
	/// Dialog for setting up how scenarios are created, their label prefixes and the return events.
	/// </summary>
	public class ScenarioSetupForm : SyrofenForm
	{
		private System.ComponentModel.IContainer components;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlScenarioSetup;
		private Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridAutoCADControl flexGridControlReturnEvents;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlPreDevPrefix;
		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlPostDevPrefix;
		private System.Windows.Forms.Button buttonCreate;
		private System.Windows.Forms.Button buttonCancel;
		private System.Windows.Forms.Button buttonHelp;
		private System.Windows.Forms.Label labelDescription;
		private System.Windows.Forms.GroupBox groupBoxScenarioLabelPrefix;
		private System.Windows.Forms.GroupBox groupBoxReturnEvents;
		private System.Windows.Forms.ToolStrip toolStripReturnEvents;
		private System.Windows.Forms.ToolStripButton toolStripButtonNew;
		private System.Windows.Forms.ToolStripButton toolStripButtonDelete;

		/// <summary>
		/// Initializes a new instance of the <see cref="ScenarioSetupForm"/> class.
		/// </summary>
		/// <param name="formModel">The form model.</param>
		public ScenarioSetupForm(Syrofen.Framework.Application.SyrofenFormModel formModel)
			: base(formModel)
		{
			InitializeComponent();
		}

		/// <summary>
		/// Initialize the bindings.
		/// </summary>
		protected override void InitializeBindings()
		{
			this.fieldDefinitionControlScenarioSetup.FieldDefinition = ScenarioSetupFormModel.ScenarioSetupEditorModel.BindingFieldDefinitionNamed("ScenarioCreationType");
			this.fieldDefinitionControlPreDevPrefix.FieldDefinition = ScenarioSetupFormModel.ScenarioSetupEditorModel.BindingFieldDefinitionNamed("PreDevPrefix");
			this.fieldDefinitionControlPostDevPrefix.FieldDefinition = ScenarioSetupFormModel.ScenarioSetupEditorModel.BindingFieldDefinitionNamed("PostDevPrefix");

			this.flexGridControlReturnEvents.TableModel = ScenarioSetupFormModel.ReturnEventTableModel;
			// Delete starts enabled only when the grid already holds at least one return event, so
			// an empty list never offers a delete.
			this.toolStripButtonDelete.Enabled = this.flexGridControlReturnEvents.TableModel.Count > 0;

			InitializeHelpEx(buttonHelp, FormModel.HelpId);

		}

		/// <summary>
		/// Initializes the event handlers.
		/// </summary>
		protected override void InitializeEvents()
		{
			this.flexGridControlReturnEvents.PositionChanged += new PositionChangeHandler(flexGridControlReturnEvents_PositionChanged);
		}

		///<summary>
		/// Cleans up events.  Called on Form Disposal.
		///</summary>
		protected override void DisposeEvents()
		{
		// This detaches the same handler method attached in InitializeEvents; a new delegate to
		// the same method removes it, so the form is not kept alive by the grid.
		flexGridControlReturnEvents.PositionChanged -= new PositionChangeHandler(flexGridControlReturnEvents_PositionChanged);
		} //DisposeEvents

		///<summary>
		/// Occurs when Flex Grid Position is changed.
		///</summary>
		private void flexGridControlReturnEvents_PositionChanged(object aobject, PositionEventArgs apea)
		{
			// The null check covers a position change raised before the table model is bound,
			// which would otherwise throw here.
			toolStripButtonDelete.Enabled = flexGridControlReturnEvents.TableModel != null && flexGridControlReturnEvents.TableModel.Count > 0;				
		} //flexGridControlReturnEvents_PositionChanged

		/// <summary>
		/// Initializes the text
		/// </summary>
		protected override void InitializeText()
		{
			this.Text = this.FormModel.Label;

			this.groupBoxReturnEvents.Text = Syrofen.Support.Support.TextManager.Current["ScenarioSetup_ReturnEventsGroupBox"];
			this.groupBoxScenarioLabelPrefix.Text = Syrofen.Support.Support.TextManager.Current["ScenarioSetup_ScenarioLabelGroupBox"];
			this.labelDescription.Text = Syrofen.Support.Support.TextManager.Current["ScenarioSetup_Description"];

			this.toolStripButtonNew.ToolTipText = Syrofen.Support.Support.TextManager.Current["toolTipNew"];
			this.toolStripButtonDelete.ToolTipText = Syrofen.Support.Support.TextManager.Current["toolTipDelete"];
		}

		/// <summary>
		/// Initializes the images and the icon.
		/// </summary>
		protected override void InitializeVisually()
		{
			ImageList imgList = new ImageList();
			imgList.Images.Add((Icon)Syrofen.Support.Support.GraphicResourceManager.Current["new"]);
			imgList.Images.Add((Icon)Syrofen.Support.Support.GraphicResourceManager.Current["delete"]);
			// Image indices 0 and 1 follow the order the icons are added above.
			this.toolStripReturnEvents.ImageList = imgList;
			this.toolStripButtonNew.ImageIndex = 0;
			this.toolStripButtonDelete.ImageIndex = 1;

			this.Icon = (Icon)Syrofen.Support.Support.GraphicResourceManager.Current["wizard"];
		}

		/// <summary>
		/// Gets the form model.
		/// </summary>
		/// <value>The form model.</value>
		private ScenarioSetupFormModel ScenarioSetupFormModel
		{
			// This is null if the form model is not a ScenarioSetupFormModel, and the bindings
			// below would then throw.
			get { return FormModel as ScenarioSetupFormModel; }
		}

		/// <summary>
		/// Refreshes the bound controls.
		/// </summary>
		/// <param name="aoSender">The sender.</param>
		/// <param name="aea">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		protected override void RefreshBoundControls(object aoSender, EventArgs aea)
		{
			fieldDefinitionControlPreDevPrefix.RefreshControls();
			fieldDefinitionControlPostDevPrefix.RefreshControls();
			fieldDefinitionControlScenarioSetup.RefreshControls();
		}

		/// <summary>
		/// Handles the Click event of the buttonCreate control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		private void buttonCreate_Click(object sender, EventArgs e)
		{
			// DialogResult is set before Close so the Closing handler sees OK and commits the
			// models.
			DialogResult = DialogResult.OK;
			Close();
		}

		/// <summary>
		/// Handles the Click event of the buttonCancel control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		private void buttonCancel_Click(object sender, EventArgs e)
		{
			DialogResult = DialogResult.Cancel;
			Close();
		}

		/// <summary>
		/// Handles the ComboSelectionCommitted event of the fieldDefinitionControlScenarioSetup control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="Syrofen.Framework.Adapting.ComboSelectionCommittedEventArgs"/> instance containing the event data.</param>        
		private void fieldDefinitionControlScenarioSetup_ComboSelectionCommitted(object sender, ComboSelectionCommittedEventArgs e)
		{
			// Changing the creation type can change what the prefix fields show, so all bound
			// controls are refreshed after a commit of the combo.
			RefreshBoundControls(this, EventArgs.Empty);
		}

		/// <summary>
		/// Handles the Closing event of the ScenarioSetupForm control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.ComponentModel.CancelEventArgs"/> instance containing the event data.</param>
		protected override void SyrofenForm_Closing(object sender, CancelEventArgs e)
		{
			// If user clicks 'x' at the top to close the form instead of buttons, like buttonCreate and buttonCancel,
			// lose change here in the Closing event handler, so user never needs to lose focus when attempting to
			// close the dialog box.
			buttonCreate.Select();

			// Only an OK close commits edits; Cancel or the title bar close leaves the models
			// uncommitted.
			if (this.DialogResult == DialogResult.OK)
			{
				// Both models are committed before the count check, so the count reflects rows
				// just added or deleted in the grid.
				ScenarioSetupFormModel.ReturnEventTableModel.Commit();
				ScenarioSetupFormModel.ScenarioSetupEditorModel.Commit();

				// At least one return event is required: with none, a warning is shown and the
				// close is cancelled, keeping the dialog open with the already committed edits.
				if (ScenarioSetupFormModel.ReturnEventTableModel.Count == 0)
				{
					ShowWarning(Syrofen.Support.Support.TextManager.Current["ScenarioSetup_NoReturnEvents"]);
					e.Cancel = true;
				}
			}
			// The base handler runs even when the close is cancelled, so it sees the final value
			// of e.Cancel.
			base.SyrofenForm_Closing(sender, e);
		}

		/// <summary>
		/// Handles the ItemClicked event of the toolStripReturnEvents control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.Windows.Forms.ToolStripItemClickedEventArgs"/> instance containing the event data.</param>
		private void toolStripReturnEvents_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
		{
			// Moving focus to the Create button first ends any pending cell edit in the grid, so
			// AddNew and DeleteSelectedItems act on committed rows.
			buttonCreate.Select();

			// The switch keys on the Tag strings set in InitializeComponent; renaming a Tag
			// silently disables that button.
			switch (e.ClickedItem.Tag as string)
			{
				case "New":
					this.flexGridControlReturnEvents.TableModel.AddNew();
					break;
				case "Delete":
					this.flexGridControlReturnEvents.DeleteSelectedItems();
					break;
			}
		}

		#region CodeConversion

		/// <summary>
		/// Releases the resources used by the form.
		/// </summary>
		/// <param name="disposing"></param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// This method is required for Windows Forms designer support.
		/// Do not change the method contents inside the source code editor. The Forms designer might
		/// not be able to load this method if it was changed manually.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ScenarioSetupForm));
			this.fieldDefinitionControlScenarioSetup = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.flexGridControlReturnEvents = new Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridAutoCADControl();
			this.fieldDefinitionControlPreDevPrefix = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.fieldDefinitionControlPostDevPrefix = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.buttonCreate = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.buttonHelp = new System.Windows.Forms.Button();
			this.labelDescription = new System.Windows.Forms.Label();
			this.groupBoxScenarioLabelPrefix = new System.Windows.Forms.GroupBox();
			this.groupBoxReturnEvents = new System.Windows.Forms.GroupBox();
			this.toolStripReturnEvents = new System.Windows.Forms.ToolStrip();
			this.toolStripButtonNew = new System.Windows.Forms.ToolStripButton();
			this.toolStripButtonDelete = new System.Windows.Forms.ToolStripButton();
			this.groupBoxScenarioLabelPrefix.SuspendLayout();
			this.groupBoxReturnEvents.SuspendLayout();
			this.toolStripReturnEvents.SuspendLayout();
			this.SuspendLayout();
			// 
			// fieldDefinitionControlScenarioSetup
			// 
			resources.ApplyResources(this.fieldDefinitionControlScenarioSetup, "fieldDefinitionControlScenarioSetup");
			this.fieldDefinitionControlScenarioSetup.ControlWidthPercent = 50;
			this.fieldDefinitionControlScenarioSetup.FieldDefinition = null;
			this.fieldDefinitionControlScenarioSetup.FieldDefinitionName = null;
			this.fieldDefinitionControlScenarioSetup.InputBackColor = System.Drawing.Color.Empty;
			this.fieldDefinitionControlScenarioSetup.LabelWidthPercent = 50;
			this.fieldDefinitionControlScenarioSetup.ManualSizing = true;
			this.fieldDefinitionControlScenarioSetup.Name = "fieldDefinitionControlScenarioSetup";
			this.fieldDefinitionControlScenarioSetup.ReadOnlyDelegate = null;
			this.fieldDefinitionControlScenarioSetup.UnitWidth = 0;
			this.fieldDefinitionControlScenarioSetup.ComboSelectionCommitted += new Syrofen.Framework.Adapting.ComboSelectionCommittedHandler(this.fieldDefinitionControlScenarioSetup_ComboSelectionCommitted);
			// 
			// flexGridControlReturnEvents
			// 
			this.flexGridControlReturnEvents.AllowGlobalEdit = true;
			this.flexGridControlReturnEvents.AllowQueryBasedFiltering = false;
			resources.ApplyResources(this.flexGridControlReturnEvents, "flexGridControlReturnEvents");
			this.flexGridControlReturnEvents.ApplicationModel = null;
			this.flexGridControlReturnEvents.IsDockingWindow = false;
			this.flexGridControlReturnEvents.Name = "flexGridControlReturnEvents";
			this.flexGridControlReturnEvents.RefreshAfterGlobalEdit = false;
			this.flexGridControlReturnEvents.TableModel = null;
			// 
			// fieldDefinitionControlPreDevPrefix
			// 
			resources.ApplyResources(this.fieldDefinitionControlPreDevPrefix, "fieldDefinitionControlPreDevPrefix");
			this.fieldDefinitionControlPreDevPrefix.ControlWidthPercent = 50;
			this.fieldDefinitionControlPreDevPrefix.FieldDefinition = null;
			this.fieldDefinitionControlPreDevPrefix.FieldDefinitionName = null;
			this.fieldDefinitionControlPreDevPrefix.InputBackColor = System.Drawing.Color.Empty;
			this.fieldDefinitionControlPreDevPrefix.LabelWidthPercent = 50;
			this.fieldDefinitionControlPreDevPrefix.ManualSizing = true;
			this.fieldDefinitionControlPreDevPrefix.Name = "fieldDefinitionControlPreDevPrefix";
			this.fieldDefinitionControlPreDevPrefix.ReadOnlyDelegate = null;
			this.fieldDefinitionControlPreDevPrefix.UnitWidth = 0;
			// 
			// fieldDefinitionControlPostDevPrefix
			// 
			resources.ApplyResources(this.fieldDefinitionControlPostDevPrefix, "fieldDefinitionControlPostDevPrefix");
			this.fieldDefinitionControlPostDevPrefix.ControlWidthPercent = 50;
			this.fieldDefinitionControlPostDevPrefix.FieldDefinition = null;
			this.fieldDefinitionControlPostDevPrefix.FieldDefinitionName = null;
			this.fieldDefinitionControlPostDevPrefix.InputBackColor = System.Drawing.Color.Empty;
			this.fieldDefinitionControlPostDevPrefix.LabelWidthPercent = 50;
			this.fieldDefinitionControlPostDevPrefix.ManualSizing = true;
			this.fieldDefinitionControlPostDevPrefix.Name = "fieldDefinitionControlPostDevPrefix";
			this.fieldDefinitionControlPostDevPrefix.ReadOnlyDelegate = null;
			this.fieldDefinitionControlPostDevPrefix.UnitWidth = 0;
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
			// buttonHelp
			// 
			resources.ApplyResources(this.buttonHelp, "buttonHelp");
			this.buttonHelp.Name = "buttonHelp";
			this.buttonHelp.UseVisualStyleBackColor = true;
			// 
			// labelDescription
			// 
			resources.ApplyResources(this.labelDescription, "labelDescription");
			this.labelDescription.Name = "labelDescription";
			// 
			// groupBoxScenarioLabelPrefix
			// 
			resources.ApplyResources(this.groupBoxScenarioLabelPrefix, "groupBoxScenarioLabelPrefix");
			this.groupBoxScenarioLabelPrefix.Controls.Add(this.fieldDefinitionControlPreDevPrefix);
			this.groupBoxScenarioLabelPrefix.Controls.Add(this.fieldDefinitionControlPostDevPrefix);
			this.groupBoxScenarioLabelPrefix.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.groupBoxScenarioLabelPrefix.Name = "groupBoxScenarioLabelPrefix";
			this.groupBoxScenarioLabelPrefix.TabStop = false;
			// 
			// groupBoxReturnEvents
			// 
			resources.ApplyResources(this.groupBoxReturnEvents, "groupBoxReturnEvents");
			this.groupBoxReturnEvents.Controls.Add(this.toolStripReturnEvents);
			this.groupBoxReturnEvents.Controls.Add(this.labelDescription);
			this.groupBoxReturnEvents.Controls.Add(this.flexGridControlReturnEvents);
			this.groupBoxReturnEvents.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.groupBoxReturnEvents.Name = "groupBoxReturnEvents";
			this.groupBoxReturnEvents.TabStop = false;
			// 
			// toolStripReturnEvents
			// 
			resources.ApplyResources(this.toolStripReturnEvents, "toolStripReturnEvents");
			this.toolStripReturnEvents.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.toolStripReturnEvents.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButtonNew,
            this.toolStripButtonDelete});
			this.toolStripReturnEvents.Name = "toolStripReturnEvents";
			this.toolStripReturnEvents.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
			this.toolStripReturnEvents.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.toolStripReturnEvents_ItemClicked);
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
			// ScenarioSetupForm
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.groupBoxReturnEvents);
			this.Controls.Add(this.groupBoxScenarioLabelPrefix);
			this.Controls.Add(this.buttonHelp);
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.buttonCreate);
			this.Controls.Add(this.fieldDefinitionControlScenarioSetup);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ScenarioSetupForm";
			this.helpProviderSyrofenForm.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
			this.groupBoxScenarioLabelPrefix.ResumeLayout(false);
			this.groupBoxReturnEvents.ResumeLayout(false);
			this.groupBoxReturnEvents.PerformLayout();
			this.toolStripReturnEvents.ResumeLayout(false);
			this.toolStripReturnEvents.PerformLayout();
			this.ResumeLayout(false);

		}
		#endregion
	}
}
