using System.Drawing;
using System.Windows.Forms;
using Syrofen.Drawing.Control.Application;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Support.Support;

namespace Syrofen.Drawing.Control.Forms
{
	/// <summary>
	/// Which files go into the package besides the model: the log, the calculation results, the
	/// backups and (where offered) the background layer files, with the size of the larger ones.
	/// </summary>
	public class SavePackageOptionsForm : SyrofenForm
	{
		private readonly CheckBox checkBoxLog = new CheckBox { Location = new Point(12, 12), Size = new Size(356, 20) };
		private readonly CheckBox checkBoxResults = new CheckBox { Location = new Point(12, 38), Size = new Size(356, 20) };
		private readonly CheckBox checkBoxBackups = new CheckBox { Location = new Point(12, 64), Size = new Size(356, 20) };
		private readonly CheckBox checkBoxBackground = new CheckBox { Location = new Point(12, 90), Size = new Size(356, 20) };
		private readonly Button buttonOK = new Button { DialogResult = DialogResult.OK, Location = new Point(212, 124), Size = new Size(75, 23) };
		private readonly Button buttonCancel = new Button { DialogResult = DialogResult.Cancel, Location = new Point(293, 124), Size = new Size(75, 23) };
		private readonly string m_resultFilesSize;
		private readonly string m_backgroundFilesSize;

		public SavePackageOptionsForm(SavePackageOptionsFormModel formModel, string resultFilesSize, string backgroundFilesSize)
			: base(formModel)
		{
			m_resultFilesSize = resultFilesSize;
			m_backgroundFilesSize = backgroundFilesSize;
			ClientSize = new Size(380, 159);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = MinimizeBox = ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			Controls.AddRange(new System.Windows.Forms.Control[] { checkBoxLog, checkBoxResults, checkBoxBackups, checkBoxBackground, buttonOK, buttonCancel });
			AcceptButton = buttonOK;
			CancelButton = buttonCancel;
		}

		private SavePackageOptionsFormModel PackageFormModel
		{
			get { return (SavePackageOptionsFormModel)FormModel; }
		}

		protected override void InitializeBindings()
		{
			checkBoxLog.Checked = PackageFormModel.IncludeLogFile;
			checkBoxResults.Checked = PackageFormModel.IncludeResultFiles;
			checkBoxBackups.Checked = PackageFormModel.IncludeBackupFiles;
			checkBoxBackground.Checked = PackageFormModel.IncludeBackgroundFiles;
			checkBoxBackground.Visible = PackageFormModel.ShowBackgroundCheckbox;
		}

		protected override void InitializeText()
		{
			Text = PackageFormModel.Label;
			checkBoxLog.Text = TextManager.Current["IncludeLogFile"];
			checkBoxResults.Text = TextManager.Current["IncludeResultFiles"] + " (" + m_resultFilesSize + ")";
			checkBoxBackups.Text = TextManager.Current["IncludeBackupFiles"];
			checkBoxBackground.Text = TextManager.Current["IncludeBackgroundFiles"] + " (" + m_backgroundFilesSize + ")";
			buttonOK.Text = TextManager.Current["buttonOK"];
			buttonCancel.Text = TextManager.Current["buttonCancel"];
		}

		protected override void SyrofenForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			PackageFormModel.IncludeLogFile = checkBoxLog.Checked;
			PackageFormModel.IncludeResultFiles = checkBoxResults.Checked;
			PackageFormModel.IncludeBackupFiles = checkBoxBackups.Checked;
			PackageFormModel.IncludeBackgroundFiles = checkBoxBackground.Visible && checkBoxBackground.Checked;
			base.SyrofenForm_Closing(sender, e);
		}
	}
}
