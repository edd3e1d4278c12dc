/*
 * COM-visible layout tool for element type 72 whose clicks IdahoNodeToolBase hands to
 * NodeToolBase, with the variable-speed pump battery bitmap and cursor, a caption key and a
 * feature-tracking GUID.
 */
using Syrofen.Support.Support;
using System;
using System.Runtime.InteropServices;

namespace Syrofen.Idaho.ArcGIS.UI
{
	[Guid("50827BFA-C5F2-4604-9169-FFC03F7902F9")]
	[ProgId("Syrofen.Idaho.ArcGIS.UI.PumpBatteryCommand")]
	[ComVisible(true)]
	public  class PumpBatteryCommand : IdahoNodeToolBase
	{
		public PumpBatteryCommand() : base(72)
		{
			this.SetBitmap("variablespeedpumpbattery");
			this.SetCaptionKey("PumpBattery");
			this.SetFeatureTrackingGuid(Syrofen.Framework.Application.FeatureTrackingGUIDs.ToolsLayoutVSPB);

			m_pCursor = m_pCursorFactory.VariableSpeedPumpBattery;
		}
	}
}
