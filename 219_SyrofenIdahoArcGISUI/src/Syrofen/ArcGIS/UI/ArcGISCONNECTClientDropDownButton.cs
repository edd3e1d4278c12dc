// The sign-in button of the GIS host's toolbar (namespace Syrofen.ArcGIS.UI). Its caller is the
// sign-in command, which makes it with the core's owner window and the drop-down holding the sign-in
// client's control: a click drops that down below it (the button sits in the host's toolbar, inside
// the owner window).
using System.Windows.Forms;

namespace Syrofen.ArcGIS.UI
{
	public class ArcGISCONNECTClientDropDownButton : Button
	{
		private readonly ArcGISDropDownControl m_dropDown;

		public ArcGISCONNECTClientDropDownButton(IWin32Window parentWindow, ArcGISDropDownControl dropDown)
		{
			m_dropDown = dropDown;
		}

		protected override void OnClick(System.EventArgs e)
		{
			base.OnClick(e);
			m_dropDown.Show(this, 0, Height);
		}
	}
}
