using System.Collections.Generic;
using System.Windows.Forms;
using Syrofen.Support.Support;

namespace Syrofen.Water.Forms.Forms.SCADA
{
	/// <summary>
	/// The list the SCADA signal search action offers (the tree has no signal search form): one
	/// row per signal; OK (or a double click) returns the selected signal's id.
	/// </summary>
	public class ScadaSignalSearchForm : Form
	{
		public ScadaSignalSearchForm(IList<KeyValuePair<int, string>> signals)
		{
			Text = TextManager.Current["ScadaSignal"];
			StartPosition = FormStartPosition.CenterParent;
			ClientSize = new System.Drawing.Size(360, 300);
			MinimizeBox = false;
			MaximizeBox = false;

			m_list = new ListBox { Dock = DockStyle.Fill, DisplayMember = "Value", ValueMember = "Key", IntegralHeight = false };
			foreach (KeyValuePair<int, string> signal in signals)
				m_list.Items.Add(signal);
			m_list.DoubleClick += (sender, e) => { if (m_list.SelectedItem != null) DialogResult = DialogResult.OK; };

			Button ok = new Button { Text = TextManager.Current["buttonOK"], DialogResult = DialogResult.OK, Anchor = AnchorStyles.Right | AnchorStyles.Bottom };
			Button cancel = new Button { Text = TextManager.Current["buttonCancel"], DialogResult = DialogResult.Cancel, Anchor = AnchorStyles.Right | AnchorStyles.Bottom };
			Panel buttons = new Panel { Dock = DockStyle.Bottom, Height = 36 };
			ok.SetBounds(ClientSize.Width - 170, 6, 75, 24);
			cancel.SetBounds(ClientSize.Width - 85, 6, 75, 24);
			buttons.Controls.Add(ok);
			buttons.Controls.Add(cancel);
			Controls.Add(m_list);
			Controls.Add(buttons);
			AcceptButton = ok;
			CancelButton = cancel;
			if (m_list.Items.Count > 0)
				m_list.SelectedIndex = 0;
		}

		/// <summary>The id of the selected signal, or -1 when the list is empty.</summary>
		public int SelectedSignalId
		{
			get { return m_list.SelectedItem == null ? -1 : ((KeyValuePair<int, string>)m_list.SelectedItem).Key; }
		}

		/// <summary>The signals offered, as listed.</summary>
		public ListBox SignalList
		{
			get { return m_list; }
		}

		private readonly ListBox m_list;
	}
}
