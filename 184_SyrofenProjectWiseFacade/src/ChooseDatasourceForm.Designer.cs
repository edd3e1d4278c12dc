using System.Drawing;
using System.Windows.Forms;

namespace Syrofen.ProjectWiseFacade
{
	public partial class ChooseDatasourceForm
	{
		private void InitializeComponent()
		{
			label1 = new System.Windows.Forms.Label();
			comboBoxDatasource = new System.Windows.Forms.ComboBox();
			buttonOk = new System.Windows.Forms.Button();
			buttonCancel = new System.Windows.Forms.Button();
			SuspendLayout();
			label1.AutoSize = true;
			label1.Location = new Point(12, 15);
			label1.Name = "label1";
			label1.Text = "Datasource:";
			comboBoxDatasource.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			comboBoxDatasource.Location = new Point(90, 12);
			comboBoxDatasource.Name = "comboBoxDatasource";
			comboBoxDatasource.Size = new Size(250, 21);
			buttonOk.Location = new Point(184, 48);
			buttonOk.Name = "buttonOk";
			buttonOk.Size = new Size(75, 23);
			buttonOk.Text = "OK";
			buttonOk.Click += new System.EventHandler(buttonOk_Click);
			buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			buttonCancel.Location = new Point(265, 48);
			buttonCancel.Name = "buttonCancel";
			buttonCancel.Size = new Size(75, 23);
			buttonCancel.Text = "Cancel";
			buttonCancel.Click += new System.EventHandler(buttonCancel_Click);
			AcceptButton = buttonOk;
			CancelButton = buttonCancel;
			ClientSize = new Size(352, 83);
			Controls.Add(buttonCancel);
			Controls.Add(buttonOk);
			Controls.Add(comboBoxDatasource);
			Controls.Add(label1);
			FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			Name = "ChooseDatasourceForm";
			ShowIcon = false;
			ShowInTaskbar = false;
			StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			Text = "Choose Datasource";
			Load += new System.EventHandler(ChooseDatasourceForm_Load);
			ResumeLayout(false);
			PerformLayout();
		}
	}
}
