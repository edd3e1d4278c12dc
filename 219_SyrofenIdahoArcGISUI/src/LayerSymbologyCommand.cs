/*
 * A COM-visible ArcGIS command that adds no behaviour of its own. Its bitmap, caption and click
 * handling all come from ColorCodingCommandBase, and its constructor body does nothing.
 */
using System;
using System.Windows.Forms;
using Syrofen.ArcGIS;
using Syrofen.ArcGIS.UI;
using Syrofen.Support.Support;


namespace Syrofen.Idaho.ArcGIS.UI
{
	/// <summary>
	/// Summary description for LayerSymbologyCommand.
	/// </summary>
	[System.Runtime.InteropServices.Guid("AB74B0B1-AC75-4c4b-8A21-2D26AF61896D")]
	[System.Runtime.InteropServices.ComVisible(true)]
	[System.Runtime.InteropServices.ProgId("Syrofen.Idaho.ArcGIS.UI.LayerSymbologyCommand")]

	public class LayerSymbologyCommand : Syrofen.ArcGIS.UI.ColorCodingCommandBase
	{
		public LayerSymbologyCommand()
		{
			// nop.
		}
	}
}
