namespace Syrofen.StormSewerProduct.UserControls.Tools.Analysis.Wizard
{
	partial class ScenarioWizardPreviewPageControl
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
            this.fieldDefinitionControlStormEventGroupID = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
            this.treeViewControlOrganization = new Syrofen.Framework.Windows.Forms.Components.TreeViewControlEx();
            this.SuspendLayout();
            // 
            // fieldDefinitionControlStormEventGroupID
            // 
            this.fieldDefinitionControlStormEventGroupID.ControlWidthPercent = 55;
            this.fieldDefinitionControlStormEventGroupID.FieldDefinition = null;
            this.fieldDefinitionControlStormEventGroupID.FieldDefinitionName = null;
            this.fieldDefinitionControlStormEventGroupID.InputBackColor = System.Drawing.Color.Empty;
            this.fieldDefinitionControlStormEventGroupID.LabelWidthPercent = 45;
            this.fieldDefinitionControlStormEventGroupID.Location = new System.Drawing.Point(3, 3);
            this.fieldDefinitionControlStormEventGroupID.ManualSizing = true;
            this.fieldDefinitionControlStormEventGroupID.Name = "fieldDefinitionControlStormEventGroupID";
            this.fieldDefinitionControlStormEventGroupID.ReadOnlyDelegate = null;
            this.fieldDefinitionControlStormEventGroupID.Size = new System.Drawing.Size(325, 24);
            this.fieldDefinitionControlStormEventGroupID.SupportsTooltips = false;
            this.fieldDefinitionControlStormEventGroupID.TabIndex = 0;
            this.fieldDefinitionControlStormEventGroupID.TooltipAutoPopDelay = 0;
            this.fieldDefinitionControlStormEventGroupID.UnitsContextMenu = false;
            this.fieldDefinitionControlStormEventGroupID.UnitWidth = 0;
            this.fieldDefinitionControlStormEventGroupID.UseDropdownButton = false;
            this.fieldDefinitionControlStormEventGroupID.UseExtraEditButton2 = false;
            this.fieldDefinitionControlStormEventGroupID.ComboSelectionCommitted += new Syrofen.Framework.Adapting.ComboSelectionCommittedHandler(this.fieldDefinitionControlScenarioOrganizationType_ComboSelectionCommitted);
            // 
            // treeViewControlOrganization
            // 
            this.treeViewControlOrganization.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.treeViewControlOrganization.BackColor = System.Drawing.SystemColors.Window;
            this.treeViewControlOrganization.CustomDrageEffects = System.Windows.Forms.DragDropEffects.Move;
            this.treeViewControlOrganization.EditAfterAdd = true;
            this.treeViewControlOrganization.Location = new System.Drawing.Point(3, 33);
            this.treeViewControlOrganization.Name = "treeViewControlOrganization";
            this.treeViewControlOrganization.ReflectChildOrder = false;
            this.treeViewControlOrganization.Size = new System.Drawing.Size(325, 261);
            this.treeViewControlOrganization.TabIndex = 1;
            this.treeViewControlOrganization.TreeModel = null;
            this.treeViewControlOrganization.TreeViewImageList = null;
            // 
            // ScenarioWizardPreviewPageControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.fieldDefinitionControlStormEventGroupID);
            this.Controls.Add(this.treeViewControlOrganization);
            this.Name = "ScenarioWizardPreviewPageControl";
            this.Size = new System.Drawing.Size(582, 297);
            this.ResumeLayout(false);

		}

		#endregion

		private Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl fieldDefinitionControlStormEventGroupID;
		private Syrofen.Framework.Windows.Forms.Components.TreeViewControlEx treeViewControlOrganization;
	}
}
