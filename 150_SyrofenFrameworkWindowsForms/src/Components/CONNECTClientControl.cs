// The sign-in client's control that the GIS host's sign-in button drops down; its caller loads it
// with the main window's CONNECTClientControlModel.
// Its link opens the client's login window, as the main window's sign-in button does (141); the
// sign-in stand-in signs nobody in.
using System.Windows.Forms;
using Syrofen.Framework.Application;

namespace Syrofen.Framework.Windows.Forms.Components
{
	public class CONNECTClientControl : SyrofenUserControl
	{
		private readonly LinkLabel m_signIn = new LinkLabel { Dock = DockStyle.Fill, Text = "Sign In" };

		public CONNECTClientControl()
		{
			Controls.Add(m_signIn);
			m_signIn.LinkClicked += delegate
			{
				CONNECTClientControlModel model = UserControlModel as CONNECTClientControlModel;
				if (model != null)
				{
					model.ShowLoginWindow(null, Handle);
				}
			};
		}
	}
}
