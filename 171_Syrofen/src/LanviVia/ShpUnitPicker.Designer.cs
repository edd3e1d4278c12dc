namespace LanviVia
{
	public partial class ShpUnitPicker
	{
		/// <summary>
		/// The unit choice above an OK button.
		/// </summary>
		private void InitializeComponent()
		{
			this.comboBoxLengthUnits = new Syrofen.Framework.Windows.Forms.Components.FieldDefinitionControl();
			this.buttonOK = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// comboBoxLengthUnits
			// 
			this.comboBoxLengthUnits.Location = new System.Drawing.Point(12, 12);
			this.comboBoxLengthUnits.Name = "comboBoxLengthUnits";
			this.comboBoxLengthUnits.Size = new System.Drawing.Size(260, 24);
			this.comboBoxLengthUnits.TabIndex = 0;
			// 
			// buttonOK
			// 
			this.buttonOK.Location = new System.Drawing.Point(197, 48);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Size = new System.Drawing.Size(75, 23);
			this.buttonOK.TabIndex = 1;
			this.buttonOK.Text = "OK";
			this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
			// 
			// ShpUnitPicker
			// 
			this.AcceptButton = this.buttonOK;
			this.ClientSize = new System.Drawing.Size(284, 83);
			this.Controls.Add(this.comboBoxLengthUnits);
			this.Controls.Add(this.buttonOK);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ShpUnitPicker";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.ResumeLayout(false);
		}
	}
}
