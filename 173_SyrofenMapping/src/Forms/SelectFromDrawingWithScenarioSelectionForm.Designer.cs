namespace Syrofen.Mapping.Forms
{
    partial class SelectFromDrawingWithScenarioSelectionForm
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ComboBox comboBoxScenarios;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SelectFromDrawingWithScenarioSelectionForm));
            this.comboBoxScenarios = new System.Windows.Forms.ComboBox();
            this.SuspendLayout();
            //
            // m_label
            //
            resources.ApplyResources(this.m_label, "m_label");
            //
            // buttonFind
            //
            resources.ApplyResources(this.buttonFind, "buttonFind");
            //
            // comboBoxScenarios
            //
            resources.ApplyResources(this.comboBoxScenarios, "comboBoxScenarios");
            this.comboBoxScenarios.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxScenarios.FormattingEnabled = true;
            this.comboBoxScenarios.Name = "comboBoxScenarios";
            this.comboBoxScenarios.Sorted = true;
            this.comboBoxScenarios.SelectedIndexChanged += new System.EventHandler(this.comboBoxScenarios_SelectedIndexChanged);
            //
            // SelectFromDrawingWithScenarioSelectionForm
            //
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.comboBoxScenarios);
            this.Name = "SelectFromDrawingWithScenarioSelectionForm";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.SelectFromDrawingWithScenarioSelectionForm_FormClosed);
            this.Controls.SetChildIndex(this.comboBoxScenarios, 0);
            this.Controls.SetChildIndex(this.m_label, 0);
            this.Controls.SetChildIndex(this.buttonFind, 0);
            this.ResumeLayout(false);
        }
    }
}
