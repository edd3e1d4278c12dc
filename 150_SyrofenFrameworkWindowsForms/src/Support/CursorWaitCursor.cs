/*
 * Shows a wait cursor for the object's lifetime, on one form or application-wide, and Dispose
 * clears both and restores the default cursor, so it fits a using block.
 */
using System;
using System.Windows.Forms;

namespace Syrofen.Framework.Windows.Forms.Support
{
	public class CursorWaitCursor : IDisposable
	{
		private Form m_form;

		public CursorWaitCursor(WaitCursorStyle cursorStyle = WaitCursorStyle.ApplicationWaitCursor, Form form = null)
		{
			m_form = form;

			switch (cursorStyle)
			{
				case WaitCursorStyle.FormWaitCursor:
					if (form == null)
					{
						// Thrown before any cursor is changed, so nothing needs undoing.
						throw new InvalidOperationException("The Form argument needs to be provided when specifying FormWaitCursor style.");
					}
					form.UseWaitCursor = true;
					break;
				case WaitCursorStyle.ApplicationWaitCursor:
					System.Windows.Forms.Application.UseWaitCursor = true;
					break;
			}
			Cursor.Current = Cursors.WaitCursor;
		}

		public void Dispose()
		{
			if (m_form != null)
			{
				m_form.UseWaitCursor = false;
			}

			// Cleared even for the form style, which resets any application-wide wait cursor set
			// elsewhere.
			System.Windows.Forms.Application.UseWaitCursor = false;
			Cursor.Current = Cursors.Default;
			m_form = null;
		}
	}
}
