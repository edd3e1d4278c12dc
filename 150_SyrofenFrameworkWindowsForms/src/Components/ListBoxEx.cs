using System.Windows.Forms;

namespace Syrofen.Framework.Windows.Forms.Components
{
	/// <summary>
	/// A list box that remembers whether its last key was Esc, so a drop-down can tell a cancelled
	/// pick from a made one.
	/// </summary>
	public class ListBoxEx : ListBox
	{
		private bool m_wasEscPressed;

		public bool WasEscPressed
		{
			get { return m_wasEscPressed; }
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			m_wasEscPressed = (e.KeyCode == Keys.Escape);
			base.OnKeyDown(e);
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			m_wasEscPressed = false;
			base.OnMouseDown(e);
		}
	}
}
