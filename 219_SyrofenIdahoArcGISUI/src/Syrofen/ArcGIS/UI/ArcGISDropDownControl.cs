// The GIS core's drop-down (namespace Syrofen.ArcGIS.UI) that a toolbar button of the host drops down,
// with only the members its caller (the sign-in command) uses: it holds the user controls added to it.
using System.Windows.Forms;

namespace Syrofen.ArcGIS.UI
{
	public class ArcGISDropDownControl : ToolStripDropDown
	{
		public void AddUserControl(UserControl control)
		{
			Items.Add(new ToolStripControlHost(control));
		}
	}
}
