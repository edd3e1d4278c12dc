namespace Syrofen.Water.Forms.UserControls.Components.LogicalControls
{
    partial class LogicalControlsDescriptionSummaryUserControl
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(LogicalControlsDescriptionSummaryUserControl));
			this.fieldDefinitionControlDefineDescription = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.notesFieldDefinitionControlSummary = new Syrofen.Framework.Windows.Forms.Components.NotesFieldDefinitionControl();
			this.fieldDefinitionControlDescription = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.buttonMasks = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// fieldDefinitionControlDefineDescription
			// 
			this.fieldDefinitionControlDefineDescription.AccessibleDescription = resources.GetString("fieldDefinitionControlDefineDescription.AccessibleDescription");
			this.fieldDefinitionControlDefineDescription.AccessibleName = resources.GetString("fieldDefinitionControlDefineDescription.AccessibleName");
			this.fieldDefinitionControlDefineDescription.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("fieldDefinitionControlDefineDescription.Anchor")));
			this.fieldDefinitionControlDefineDescription.AutoScroll = ((bool)(resources.GetObject("fieldDefinitionControlDefineDescription.AutoScroll")));
			this.fieldDefinitionControlDefineDescription.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("fieldDefinitionControlDefineDescription.AutoScrollMargin")));
			this.fieldDefinitionControlDefineDescription.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("fieldDefinitionControlDefineDescription.AutoScrollMinSize")));
			this.fieldDefinitionControlDefineDescription.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("fieldDefinitionControlDefineDescription.BackgroundImage")));
			this.fieldDefinitionControlDefineDescription.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("fieldDefinitionControlDefineDescription.Dock")));
			this.fieldDefinitionControlDefineDescription.Enabled = ((bool)(resources.GetObject("fieldDefinitionControlDefineDescription.Enabled")));
			this.fieldDefinitionControlDefineDescription.FieldDefinition = null;
			this.fieldDefinitionControlDefineDescription.FieldDefinitionName = null;
			this.fieldDefinitionControlDefineDescription.Font = ((System.Drawing.Font)(resources.GetObject("fieldDefinitionControlDefineDescription.Font")));
			this.helpProviderSyrofenForm.SetHelpKeyword(this.fieldDefinitionControlDefineDescription, resources.GetString("fieldDefinitionControlDefineDescription.HelpKeyword"));
			this.helpProviderSyrofenForm.SetHelpNavigator(this.fieldDefinitionControlDefineDescription, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("fieldDefinitionControlDefineDescription.HelpNavigator"))));
			this.helpProviderSyrofenForm.SetHelpString(this.fieldDefinitionControlDefineDescription, resources.GetString("fieldDefinitionControlDefineDescription.HelpString"));
			this.fieldDefinitionControlDefineDescription.HighReadOnlyColor = false;
			this.fieldDefinitionControlDefineDescription.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("fieldDefinitionControlDefineDescription.ImeMode")));
			this.fieldDefinitionControlDefineDescription.InputBackColor = System.Drawing.Color.Empty;
			this.fieldDefinitionControlDefineDescription.Location = ((System.Drawing.Point)(resources.GetObject("fieldDefinitionControlDefineDescription.Location")));
			this.fieldDefinitionControlDefineDescription.Name = "fieldDefinitionControlDefineDescription";
			this.fieldDefinitionControlDefineDescription.OverrideExtraEditButton = false;
			this.fieldDefinitionControlDefineDescription.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("fieldDefinitionControlDefineDescription.RightToLeft")));
			this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlDefineDescription, ((bool)(resources.GetObject("fieldDefinitionControlDefineDescription.ShowHelp"))));
			this.fieldDefinitionControlDefineDescription.Size = ((System.Drawing.Size)(resources.GetObject("fieldDefinitionControlDefineDescription.Size")));
			this.fieldDefinitionControlDefineDescription.StandardCheckBox = true;
			this.fieldDefinitionControlDefineDescription.TabIndex = ((int)(resources.GetObject("fieldDefinitionControlDefineDescription.TabIndex")));
			this.fieldDefinitionControlDefineDescription.UnitsContextMenu = true;
			this.fieldDefinitionControlDefineDescription.Visible = ((bool)(resources.GetObject("fieldDefinitionControlDefineDescription.Visible")));
			// 
			// notesFieldDefinitionControlSummary
			// 
			this.notesFieldDefinitionControlSummary.AccessibleDescription = resources.GetString("notesFieldDefinitionControlSummary.AccessibleDescription");
			this.notesFieldDefinitionControlSummary.AccessibleName = resources.GetString("notesFieldDefinitionControlSummary.AccessibleName");
			this.notesFieldDefinitionControlSummary.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("notesFieldDefinitionControlSummary.Anchor")));
			this.notesFieldDefinitionControlSummary.AutoScroll = ((bool)(resources.GetObject("notesFieldDefinitionControlSummary.AutoScroll")));
			this.notesFieldDefinitionControlSummary.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("notesFieldDefinitionControlSummary.AutoScrollMargin")));
			this.notesFieldDefinitionControlSummary.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("notesFieldDefinitionControlSummary.AutoScrollMinSize")));
			this.notesFieldDefinitionControlSummary.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("notesFieldDefinitionControlSummary.BackgroundImage")));
			this.notesFieldDefinitionControlSummary.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("notesFieldDefinitionControlSummary.Dock")));
			this.notesFieldDefinitionControlSummary.Enabled = ((bool)(resources.GetObject("notesFieldDefinitionControlSummary.Enabled")));
			this.notesFieldDefinitionControlSummary.FieldDefinition = null;
			this.notesFieldDefinitionControlSummary.Font = ((System.Drawing.Font)(resources.GetObject("notesFieldDefinitionControlSummary.Font")));
			this.helpProviderSyrofenForm.SetHelpKeyword(this.notesFieldDefinitionControlSummary, resources.GetString("notesFieldDefinitionControlSummary.HelpKeyword"));
			this.helpProviderSyrofenForm.SetHelpNavigator(this.notesFieldDefinitionControlSummary, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("notesFieldDefinitionControlSummary.HelpNavigator"))));
			this.helpProviderSyrofenForm.SetHelpString(this.notesFieldDefinitionControlSummary, resources.GetString("notesFieldDefinitionControlSummary.HelpString"));
			this.notesFieldDefinitionControlSummary.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("notesFieldDefinitionControlSummary.ImeMode")));
			this.notesFieldDefinitionControlSummary.Location = ((System.Drawing.Point)(resources.GetObject("notesFieldDefinitionControlSummary.Location")));
			this.notesFieldDefinitionControlSummary.Name = "notesFieldDefinitionControlSummary";
			this.notesFieldDefinitionControlSummary.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("notesFieldDefinitionControlSummary.RightToLeft")));
			this.helpProviderSyrofenForm.SetShowHelp(this.notesFieldDefinitionControlSummary, ((bool)(resources.GetObject("notesFieldDefinitionControlSummary.ShowHelp"))));
			this.notesFieldDefinitionControlSummary.Size = ((System.Drawing.Size)(resources.GetObject("notesFieldDefinitionControlSummary.Size")));
			this.notesFieldDefinitionControlSummary.TabIndex = ((int)(resources.GetObject("notesFieldDefinitionControlSummary.TabIndex")));
			this.notesFieldDefinitionControlSummary.Visible = ((bool)(resources.GetObject("notesFieldDefinitionControlSummary.Visible")));
			// 
			// fieldDefinitionControlDescription
			// 
			this.fieldDefinitionControlDescription.AccessibleDescription = resources.GetString("fieldDefinitionControlDescription.AccessibleDescription");
			this.fieldDefinitionControlDescription.AccessibleName = resources.GetString("fieldDefinitionControlDescription.AccessibleName");
			this.fieldDefinitionControlDescription.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("fieldDefinitionControlDescription.Anchor")));
			this.fieldDefinitionControlDescription.AutoScroll = ((bool)(resources.GetObject("fieldDefinitionControlDescription.AutoScroll")));
			this.fieldDefinitionControlDescription.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("fieldDefinitionControlDescription.AutoScrollMargin")));
			this.fieldDefinitionControlDescription.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("fieldDefinitionControlDescription.AutoScrollMinSize")));
			this.fieldDefinitionControlDescription.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("fieldDefinitionControlDescription.BackgroundImage")));
			this.fieldDefinitionControlDescription.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("fieldDefinitionControlDescription.Dock")));
			this.fieldDefinitionControlDescription.Enabled = ((bool)(resources.GetObject("fieldDefinitionControlDescription.Enabled")));
			this.fieldDefinitionControlDescription.FieldDefinition = null;
			this.fieldDefinitionControlDescription.FieldDefinitionName = null;
			this.fieldDefinitionControlDescription.Font = ((System.Drawing.Font)(resources.GetObject("fieldDefinitionControlDescription.Font")));
			this.helpProviderSyrofenForm.SetHelpKeyword(this.fieldDefinitionControlDescription, resources.GetString("fieldDefinitionControlDescription.HelpKeyword"));
			this.helpProviderSyrofenForm.SetHelpNavigator(this.fieldDefinitionControlDescription, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("fieldDefinitionControlDescription.HelpNavigator"))));
			this.helpProviderSyrofenForm.SetHelpString(this.fieldDefinitionControlDescription, resources.GetString("fieldDefinitionControlDescription.HelpString"));
			this.fieldDefinitionControlDescription.HighReadOnlyColor = false;
			this.fieldDefinitionControlDescription.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("fieldDefinitionControlDescription.ImeMode")));
			this.fieldDefinitionControlDescription.InputBackColor = System.Drawing.Color.Empty;
			this.fieldDefinitionControlDescription.Location = ((System.Drawing.Point)(resources.GetObject("fieldDefinitionControlDescription.Location")));
			this.fieldDefinitionControlDescription.Name = "fieldDefinitionControlDescription";
			this.fieldDefinitionControlDescription.OverrideExtraEditButton = false;
			this.fieldDefinitionControlDescription.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("fieldDefinitionControlDescription.RightToLeft")));
			this.helpProviderSyrofenForm.SetShowHelp(this.fieldDefinitionControlDescription, ((bool)(resources.GetObject("fieldDefinitionControlDescription.ShowHelp"))));
			this.fieldDefinitionControlDescription.Size = ((System.Drawing.Size)(resources.GetObject("fieldDefinitionControlDescription.Size")));
			this.fieldDefinitionControlDescription.StandardCheckBox = false;
			this.fieldDefinitionControlDescription.TabIndex = ((int)(resources.GetObject("fieldDefinitionControlDescription.TabIndex")));
			this.fieldDefinitionControlDescription.UnitsContextMenu = true;
			this.fieldDefinitionControlDescription.Visible = ((bool)(resources.GetObject("fieldDefinitionControlDescription.Visible")));
			// 
			// buttonMasks
			// 
			this.buttonMasks.AccessibleDescription = resources.GetString("buttonMasks.AccessibleDescription");
			this.buttonMasks.AccessibleName = resources.GetString("buttonMasks.AccessibleName");
			this.buttonMasks.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("buttonMasks.Anchor")));
			this.buttonMasks.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("buttonMasks.BackgroundImage")));
			this.buttonMasks.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("buttonMasks.Dock")));
			this.buttonMasks.Enabled = ((bool)(resources.GetObject("buttonMasks.Enabled")));
			this.buttonMasks.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("buttonMasks.FlatStyle")));
			this.buttonMasks.Font = ((System.Drawing.Font)(resources.GetObject("buttonMasks.Font")));
			this.helpProviderSyrofenForm.SetHelpKeyword(this.buttonMasks, resources.GetString("buttonMasks.HelpKeyword"));
			this.helpProviderSyrofenForm.SetHelpNavigator(this.buttonMasks, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("buttonMasks.HelpNavigator"))));
			this.helpProviderSyrofenForm.SetHelpString(this.buttonMasks, resources.GetString("buttonMasks.HelpString"));
			this.buttonMasks.Image = ((System.Drawing.Image)(resources.GetObject("buttonMasks.Image")));
			this.buttonMasks.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("buttonMasks.ImageAlign")));
			this.buttonMasks.ImageIndex = ((int)(resources.GetObject("buttonMasks.ImageIndex")));
			this.buttonMasks.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("buttonMasks.ImeMode")));
			this.buttonMasks.Location = ((System.Drawing.Point)(resources.GetObject("buttonMasks.Location")));
			this.buttonMasks.Name = "buttonMasks";
			this.buttonMasks.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("buttonMasks.RightToLeft")));
			this.helpProviderSyrofenForm.SetShowHelp(this.buttonMasks, ((bool)(resources.GetObject("buttonMasks.ShowHelp"))));
			this.buttonMasks.Size = ((System.Drawing.Size)(resources.GetObject("buttonMasks.Size")));
			this.buttonMasks.TabIndex = ((int)(resources.GetObject("buttonMasks.TabIndex")));
			this.buttonMasks.Text = resources.GetString("buttonMasks.Text");
			this.buttonMasks.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("buttonMasks.TextAlign")));
			this.buttonMasks.Visible = ((bool)(resources.GetObject("buttonMasks.Visible")));
			this.buttonMasks.Click += new System.EventHandler(this.buttonMasks_Click);
			// 
			// LogicalControlsDescriptionSummaryUserControl
			// 
			this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
			this.AccessibleName = resources.GetString("$this.AccessibleName");
			this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
			this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
			this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
			this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
			this.Controls.Add(this.buttonMasks);
			this.Controls.Add(this.fieldDefinitionControlDefineDescription);
			this.Controls.Add(this.notesFieldDefinitionControlSummary);
			this.Controls.Add(this.fieldDefinitionControlDescription);
			this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
			this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
			this.helpProviderSyrofenForm.SetHelpKeyword(this, resources.GetString("$this.HelpKeyword"));
			this.helpProviderSyrofenForm.SetHelpNavigator(this, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("$this.HelpNavigator"))));
			this.helpProviderSyrofenForm.SetHelpString(this, resources.GetString("$this.HelpString"));
			this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
			this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
			this.Name = "LogicalControlsDescriptionSummaryUserControl";
			this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
			this.helpProviderSyrofenForm.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
			this.Size = ((System.Drawing.Size)(resources.GetObject("$this.Size")));
			this.ResumeLayout(false);

        }

        #endregion

        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlDefineDescription;
        private Syrofen.Framework.Windows.Forms.Components.NotesFieldDefinitionControl notesFieldDefinitionControlSummary;

        private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlDescription;
        private System.Windows.Forms.Button buttonMasks;
    }
}
