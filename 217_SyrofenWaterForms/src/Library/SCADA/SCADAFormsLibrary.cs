using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Library;

namespace Syrofen.Water.Forms.Library.SCADA
{
	/// <summary>
	/// The water SCADA tools' "fake modal" windows. The window is shown modeless, owned by the
	/// project's main window, which is disabled meanwhile; the caller's closing handler calls
	/// ReEnableParentForm.
	/// </summary>
	public static class SCADAFormsLibrary
	{
		public static void ShowFakeModalForm(Form form, IProject project, bool showInTaskbar)
		{
			ShowFakeModalForm(form, project, showInTaskbar, FormStartPosition.CenterParent);
		}

		public static void ShowFakeModalForm(Form form, IProject project, bool showInTaskbar, FormStartPosition startPosition)
		{
			object ownerWindow = OwnerWindowOf(project);
			FormLibrary.DisableOwnerWindow(ownerWindow);
			form.ShowInTaskbar = showInTaskbar;
			FormLibrary.Show(form, ownerWindow, startPosition);
		}

		// The fake-modal windows open through ShowFakeModalFormRegistry, one per form type.
		private static readonly Dictionary<Type, Form> s_registeredForms = new Dictionary<Type, Form>();

		/// <summary>
		/// Shows a fake-modal window of the given type, as ShowFakeModalForm does, built by newForm
		/// (so its model is attached only when a window is made). While a window of that type is
		/// still open, that one is brought to the front instead and newForm is not called.
		/// </summary>
		public static void ShowFakeModalFormRegistry(Type formType, Func<Form> newForm, IProject project, bool showInTaskbar)
		{
			Form open;
			if (s_registeredForms.TryGetValue(formType, out open) && !open.IsDisposed)
			{
				FormLibrary.BringToFrontAndFocus(open);
				return;
			}

			Form form = newForm();
			s_registeredForms[formType] = form;
			form.FormClosed += delegate
			{
				Form registered;
				if (s_registeredForms.TryGetValue(formType, out registered) && registered == form)
				{
					s_registeredForms.Remove(formType);
				}
			};
			ShowFakeModalForm(form, project, showInTaskbar);
		}

		public static void ReEnableParentForm(IProject project)
		{
			FormLibrary.EnableOwnerWindow(OwnerWindowOf(project));
		}

		private static object OwnerWindowOf(IProject project)
		{
			return project.ProjectManager.ApplicationModel.UserInterface.OwnerWindow;
		}
	}
}
