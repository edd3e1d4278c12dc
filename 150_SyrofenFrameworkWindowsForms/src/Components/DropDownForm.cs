using System;
using System.Windows.Forms;

namespace Syrofen.Framework.Windows.Forms.Components
{
	/// <summary>
	/// The borderless window in which SyrofenEditorService drops a property editor's control down.
	/// It hides itself when it loses focus or on Esc, which ends the editor service's wait.
	/// </summary>
	public class DropDownForm : Form
	{
		private readonly SyrofenEditorService m_service;
		private Control m_component;

		public DropDownForm(SyrofenEditorService aservice)
		{
			m_service = aservice;

			FormBorderStyle = FormBorderStyle.None;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.Manual;
			KeyPreview = true;
			TopMost = true;
		}

		/// <summary>
		/// The control shown in the drop-down; the form takes its size.
		/// </summary>
		public Control Component
		{
			get { return m_component; }
			set
			{
				if (m_component != null)
				{
					Controls.Remove(m_component);
				}

				m_component = value;

				if (m_component != null)
				{
					ClientSize = m_component.Size;
					m_component.Dock = DockStyle.Fill;
					Controls.Add(m_component);
				}
			}
		}

		protected override void OnDeactivate(EventArgs e)
		{
			base.OnDeactivate(e);
			m_service.CloseDropDown();
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Escape)
			{
				m_service.CloseDropDown();
				e.Handled = true;
			}
			base.OnKeyDown(e);
		}
	}
}
