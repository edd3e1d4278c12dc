namespace Syrofen.StormSewerProduct.UserControls.Tools.Analysis.Wizard
{
	partial class ScenarioWizardCreatorPreviewPageControl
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ScenarioWizardCreatorPreviewPageControl));
            this.flexGridControlScenarioCreator = new Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridControl();
            this.toolStripScenarioWizard = new Syrofen.Framework.Windows.Forms.Components.ToolStripEx();
            this.toolStripButtonInsert = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonDelete = new System.Windows.Forms.ToolStripButton();
            this.toolStripScenarioWizard.SuspendLayout();
            this.SuspendLayout();
            // 
            // flexGridControlScenarioCreator
            // 
            this.flexGridControlScenarioCreator.AllowGlobalEdit = true;
            this.flexGridControlScenarioCreator.AllowQueryBasedFiltering = false;
            this.flexGridControlScenarioCreator.ApplicationModel = null;
            this.flexGridControlScenarioCreator.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.flexGridControlScenarioCreator.CausesValidation = false;
            this.flexGridControlScenarioCreator.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flexGridControlScenarioCreator.IsDockingWindow = false;
            this.flexGridControlScenarioCreator.ListViewMode = false;
            this.flexGridControlScenarioCreator.Location = new System.Drawing.Point(0, 25);
            this.flexGridControlScenarioCreator.Name = "flexGridControlScenarioCreator";
            this.flexGridControlScenarioCreator.QueryModelingElementType = Syrofen.Domain.ModelingElementType.None;
            this.flexGridControlScenarioCreator.RefreshAfterGlobalEdit = false;
            this.flexGridControlScenarioCreator.Size = new System.Drawing.Size(582, 272);
            this.flexGridControlScenarioCreator.SupportsColumnTooltips = false;
            this.flexGridControlScenarioCreator.TabIndex = 0;
            this.flexGridControlScenarioCreator.TableModel = null;
			this.flexGridControlScenarioCreator.AfterGlobalEdit += new Syrofen.Framework.Adapting.GlobalEditEventHandler(this.flexGridControlScenarioCreator_AfterGlobalEdit);
            // 
            // toolStripScenarioWizard
            // 
            this.toolStripScenarioWizard.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStripScenarioWizard.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButtonInsert,
            this.toolStripButtonDelete});
            this.toolStripScenarioWizard.Location = new System.Drawing.Point(0, 0);
            this.toolStripScenarioWizard.Name = "toolStripScenarioWizard";
            this.toolStripScenarioWizard.Size = new System.Drawing.Size(582, 25);
            this.toolStripScenarioWizard.TabIndex = 2;
            this.toolStripScenarioWizard.Text = "toolStrip1";
            // 
            // toolStripButtonInsert
            // 
            this.toolStripButtonInsert.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonInsert.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonInsert.Image")));
            this.toolStripButtonInsert.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonInsert.Name = "toolStripButtonInsert";
            this.toolStripButtonInsert.Size = new System.Drawing.Size(23, 22);
            this.toolStripButtonInsert.ToolTipText = "[Insert]";
            this.toolStripButtonInsert.Click += new System.EventHandler(this.toolStripButtonInsert_Click);
            // 
            // toolStripButtonDelete
            // 
            this.toolStripButtonDelete.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButtonDelete.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonDelete.Image")));
            this.toolStripButtonDelete.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonDelete.Name = "toolStripButtonDelete";
            this.toolStripButtonDelete.Size = new System.Drawing.Size(23, 22);
            this.toolStripButtonDelete.ToolTipText = "[Delete]";
            this.toolStripButtonDelete.Click += new System.EventHandler(this.toolStripButtonDelete_Click);
            // 
            // ScenarioWizardCreatorPreviewPageControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.flexGridControlScenarioCreator);
            this.Controls.Add(this.toolStripScenarioWizard);
            this.Name = "ScenarioWizardCreatorPreviewPageControl";
            this.Size = new System.Drawing.Size(582, 297);
            this.toolStripScenarioWizard.ResumeLayout(false);
            this.toolStripScenarioWizard.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

		#endregion

		private Syrofen.Framework.Windows.Forms.Grid.Components.FlexGridControl flexGridControlScenarioCreator;
		private Syrofen.Framework.Windows.Forms.Components.ToolStripEx toolStripScenarioWizard;
		private System.Windows.Forms.ToolStripButton toolStripButtonInsert;
		private System.Windows.Forms.ToolStripButton toolStripButtonDelete;
    }
}
