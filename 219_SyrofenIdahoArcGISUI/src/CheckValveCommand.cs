/*
 * Node placement tool for check valve devices. The base class receives the element type, and the
 * constructor sets the bitmap, caption key, feature tracking identifier and cursor.
 */
using System;
using System.Runtime.InteropServices;

using Syrofen.ArcGIS.UI;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms;
using Syrofen.Support.Support;

namespace Syrofen.Idaho.ArcGIS.UI
{

    /// <summary>
    /// CheckValveCommand.
    /// </summary>
	[Guid("0B55948E-FBE2-43ee-BAF3-3938EC413707")]
	[ProgId("Syrofen.Idaho.ArcGIS.UI.CheckValveCommand")]
	[ComVisible(true)]
	public class CheckValveCommand : IdahoNodeToolBase
	{
		#region Construction

		/// <summary>
		/// Constructor
		/// </summary>
		public CheckValveCommand() : 
			base((int)ElementTypes.Devices.CheckValve)
		{
			SetBitmap("checkvalve");
			SetCaptionKey("CheckValve");
			SetFeatureTrackingGuid(FeatureTrackingGUIDs.ToolsLayoutCheckValve);
			
			// m_pCursor is the inherited cursor field, and it is filled from the cursor factory's
			// check valve entry.
			m_pCursor = m_pCursorFactory.HammerCheckValve;
		}

		#endregion Construction
	}
}
