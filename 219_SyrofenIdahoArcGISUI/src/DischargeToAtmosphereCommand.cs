/*
 * Node placement tool for discharge-to-atmosphere devices. It passes that device type to
 * IdahoNodeToolBase and sets the toolbar bitmap, caption key, feature tracking identifier and
 * matching cursor, with no behaviour of its own.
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
    /// DischargeToAtmosphereCommand.
    /// </summary>
	[Guid("900FA6DC-EC52-4616-8F08-3BCDF1D196AB")]
	[ProgId("Syrofen.Idaho.ArcGIS.UI.DischargeToAtmosphereCommand")]
	[ComVisible(true)]
	public class DischargeToAtmosphereCommand : IdahoNodeToolBase
	{
		#region Construction

		/// <summary>
		/// Constructor
		/// </summary>
		public DischargeToAtmosphereCommand() : 
			base((int)ElementTypes.Devices.DischargeAtmosphere)
		{
			SetBitmap("dischargetoatomsphere");
			SetCaptionKey("DischargeToAtmosphere");
			SetFeatureTrackingGuid(FeatureTrackingGUIDs.ToolsLayoutDischarge2Atmosphere);
			
			m_pCursor = m_pCursorFactory.DischargeToAtmosphere;
		}

		#endregion Construction
	}
}
