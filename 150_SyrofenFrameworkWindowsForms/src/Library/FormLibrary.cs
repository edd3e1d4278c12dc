using System;
using System.Windows.Forms;

using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Forms;

namespace Syrofen.Framework.Windows.Forms.Library
{
	/// <summary>
	/// Shows forms over an owner window given as an object (a model's OwnerWindow is typed as
	/// object), and enables, disables and restores owner windows.
	/// </summary>
	public sealed class FormLibrary
	{
		private FormLibrary()
		{
		}

		#region Showing Forms

		public static DialogResult ShowDialog(Form aform)
		{
			return ShowDialog(aform, null, false);
		}

		public static DialogResult ShowDialog(Form aform, object aownerWindow)
		{
			return ShowDialog(aform, aownerWindow, false);
		}

		/// <summary>
		/// Shows aform modally over the owner window, when there is one. With aboolDispose the form
		/// is disposed once it has closed; callers that read the form afterwards pass false.
		/// </summary>
		public static DialogResult ShowDialog(Form aform, object aownerWindow, bool aboolDispose)
		{
			try
			{
				IWin32Window owner = OwnerOf(aform, aownerWindow);

				return owner == null ? aform.ShowDialog() : aform.ShowDialog(owner);
			}
			finally
			{
				if (aboolDispose)
				{
					aform.Dispose();
				}
			}
		}

		public static void Show(Form aform)
		{
			Show(aform, null);
		}

		/// <summary>
		/// Shows aform modelessly, owned by the owner window when it is a form.
		/// </summary>
		public static void Show(Form aform, object aownerWindow)
		{
			IWin32Window owner = OwnerOf(aform, aownerWindow);

			if (owner == null)
			{
				aform.Show();
			}
			else
			{
				aform.Show(owner);
			}
		}

		public static void Show(Form aform, object aownerWindow, FormStartPosition astartPosition)
		{
			aform.StartPosition = astartPosition;
			Show(aform, aownerWindow);
		}

		public static void ShowNumericFormatterEditorForm(NumericFormatterFormModel aformmodel, object aownerWindow)
		{
			ShowDialog(new NumericFormatterEditorForm(aformmodel), aownerWindow, true);
		}

		#endregion

		#region Owner Windows

		public static void EnableOwnerWindow(object aownerWindow)
		{
			Control control = ControlOf(aownerWindow);

			if (control != null && !control.IsDisposed)
			{
				control.Enabled = true;
			}
		}

		public static void DisableOwnerWindow(object aownerWindow)
		{
			Control control = ControlOf(aownerWindow);

			if (control != null && !control.IsDisposed)
			{
				control.Enabled = false;
			}
		}

		/// <summary>
		/// A window that is not one of this program's controls counts as enabled.
		/// </summary>
		public static bool IsWindowEnabled(object awindow)
		{
			Control control = ControlOf(awindow);

			return control == null || control.Enabled;
		}

		public static void SetOwnerWindow(Form aform, object aownerWindow)
		{
			aform.Owner = ControlOf(aownerWindow) as Form;
		}

		/// <summary>
		/// The form that holds acontrol, or acontrol itself when it is a form.
		/// </summary>
		public static Form GetOwnerForm(Control acontrol)
		{
			return acontrol as Form ?? (acontrol == null ? null : acontrol.FindForm());
		}

		/// <summary>
		/// Brings a minimized form back to its normal size.
		/// </summary>
		public static void RestoreWindow(Form aform)
		{
			if (aform != null && !aform.IsDisposed && aform.WindowState == FormWindowState.Minimized)
			{
				aform.WindowState = FormWindowState.Normal;
			}
		}

		public static void BringToFrontAndFocus(object awindow)
		{
			Form form = ControlOf(awindow) as Form;

			if (form == null || form.IsDisposed)
			{
				return;
			}

			RestoreWindow(form);
			form.BringToFront();
			form.Activate();
			form.Focus();
		}

		#endregion

		#region Private Methods

		/// <summary>
		/// The control behind an owner window given as a control, a window or a window handle.
		/// </summary>
		private static Control ControlOf(object awindow)
		{
			if (awindow is Control)
			{
				return (Control)awindow;
			}

			if (awindow is IWin32Window)
			{
				return Control.FromHandle(((IWin32Window)awindow).Handle);
			}

			if (awindow is IntPtr)
			{
				return Control.FromHandle((IntPtr)awindow);
			}

			return null;
		}

		/// <summary>
		/// A form cannot own itself, and a hidden or disposed owner is left out.
		/// </summary>
		private static IWin32Window OwnerOf(Form aform, object aownerWindow)
		{
			Control control = ControlOf(aownerWindow);

			if (control != null && (control == aform || control.IsDisposed || !control.Visible))
			{
				return null;
			}

			if (control != null)
			{
				return control;
			}

			return aownerWindow as IWin32Window;
		}

		#endregion
	}
}
