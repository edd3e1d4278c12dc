/*
 * Shows an image stretched to fit and makes it act as a title-bar icon: a left single click opens
 * the system menu just below the icon, a left double click closes the parent form, and a right
 * click opens the system menu with no position given.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Syrofen.Support.Library;

namespace Syrofen.Framework.UI.Integration
{
	internal class ApplicationIcon : PictureBox
	{
		internal ApplicationIcon(Image image, ISystemMenuOpener systemMenuOpener, Form parentForm)
		{
			Image = image;
			SizeMode = PictureBoxSizeMode.StretchImage;

			SystemMenuOpener = systemMenuOpener;
			ParentForm = parentForm;

			MouseDown += new MouseEventHandler(ApplicationIcon_MouseDown);
			// Keeps the icon out of the keyboard tab order.
			TabStop = false;
		}

		private void ApplicationIcon_MouseDown(object sender, MouseEventArgs e)
		{
			// Single click.
			if (e.Button == MouseButtons.Left)
			{
				// Double clicks of any type.
				if (e.Clicks >= 2)
				{
					ParentForm.Close();
				}
				else
				{
					SystemMenuOpener.OpenSystemMenu(PointToScreen(new Point(Left - EnvironmentLibrary.ApplicationIconButtonPadding, Top + Height)));
				}
			}
			else if (e.Button == MouseButtons.Right)
			{
				SystemMenuOpener.OpenSystemMenu();
			}
		}

		private ISystemMenuOpener SystemMenuOpener { get; set; }
		private Form ParentForm { get; set; }
	}
}
