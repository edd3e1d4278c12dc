using System.Drawing;
using System.Windows.Forms;
using Syrofen.Support.Support;

namespace Syrofen.Drawing.Control.Forms
{
	/// <summary>
	/// Asks, before a model database is compacted, whether the records of deleted GIS ids are kept.
	/// </summary>
	public class DatabaseCompactPromptForm : Form
	{
		private readonly CheckBox checkBoxRetain;

		public DatabaseCompactPromptForm()
		{
			Text = TextManager.Current["CompactDatabase"];
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = MinimizeBox = ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			ClientSize = new Size(380, 100);
			checkBoxRetain = new CheckBox { Location = new Point(12, 15), Size = new Size(356, 36), Checked = true, Text = TextManager.Current["PreserveDeletedGISIDsQuestion"] };
			Button ok = new Button { Text = TextManager.Current["buttonOK"], DialogResult = DialogResult.OK, Location = new Point(212, 64), Size = new Size(75, 23) };
			Button cancel = new Button { Text = TextManager.Current["buttonCancel"], DialogResult = DialogResult.Cancel, Location = new Point(293, 64), Size = new Size(75, 23) };
			Controls.AddRange(new System.Windows.Forms.Control[] { checkBoxRetain, ok, cancel });
			AcceptButton = ok;
			CancelButton = cancel;
		}

		/// <summary>Whether the records of deleted GIS ids stay in the compacted database.</summary>
		public bool RetainDeletedGISIDRecords
		{
			get { return checkBoxRetain.Checked; }
		}
	}
}
