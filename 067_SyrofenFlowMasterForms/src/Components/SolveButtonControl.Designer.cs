namespace Syrofen.FlowMaster.Forms.Components
{
    partial class SolveButtonControl
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.labelSolveButton = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // labelSolveButton
            // 
            this.labelSolveButton.Location = new System.Drawing.Point(0, 0);
            this.labelSolveButton.Name = "labelSolveButton";
            this.labelSolveButton.Size = new System.Drawing.Size(22, 22);
            this.labelSolveButton.TabIndex = 7;
            // 
            // SolveButtonControl
            // 
            this.Controls.Add(this.labelSolveButton);
            this.Name = "SolveButtonControl";
            this.Size = new System.Drawing.Size(24, 24);
            this.ResumeLayout(false);

		}

        #endregion
    }
}
