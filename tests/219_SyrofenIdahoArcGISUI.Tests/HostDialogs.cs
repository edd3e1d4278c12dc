using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace Syrofen.Idaho.ArcGIS.UI.Tests
{
	/// <summary>The windows a command opens from the host, answered as the user would.</summary>
	internal static class HostDialogs
	{
		/// <summary>
		/// Runs act on the first shown window that matches (a modal window keeps the message loop, so the
		/// timer fires), then closes it.
		/// </summary>
		public static void WhenShown(Func<Form, bool> which, Action<Form> act)
		{
			Timer timer = new Timer { Interval = 200 };
			int ticks = 0;
			timer.Tick += (s, a) =>
			{
				Form shown = System.Windows.Forms.Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && f.IsHandleCreated && which(f));
				if (shown == null)
				{
					if (++ticks > 150)
						timer.Stop();
					return;
				}
				timer.Stop();
				timer.Dispose();
				// Answered from the window's own loop, once it runs; closed even when act fails.
				shown.BeginInvoke(new MethodInvoker(() =>
				{
					try
					{
						act(shown);
					}
					finally
					{
						shown.Close();
					}
				}));
			};
			timer.Start();
		}

		public static bool IsMessageBox(Form form)
		{
			return form.GetType().Name.Contains("MessageBox");
		}

		/// <summary>The texts a message box shows (Mono's box keeps them in its string fields).</summary>
		public static string[] Texts(Form box)
		{
			return box.GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic)
				.Where(f => f.FieldType == typeof(string)).Select(f => (string)f.GetValue(box)).ToArray();
		}
	}
}
