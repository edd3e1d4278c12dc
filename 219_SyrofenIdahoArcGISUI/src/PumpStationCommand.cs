/*
 * COM-visible polygon tool for element type 700; through IdahoPolygonToolBase its sketch offers
 * finish and delete commands on right click. It sets the bitmap, caption key, feature-tracking
 * GUID and pump-station cursor.
 */
using Syrofen.Support.Support;
using System;
using System.Runtime.InteropServices;

namespace Syrofen.Idaho.ArcGIS.UI
{
	[Guid("1CC84125-0003-4b0d-BC3D-EE1557910864")]
	[ProgId("Syrofen.Idaho.ArcGIS.UI.PumpStationCommand")]
	[ComVisible(true)]
	public class PumpStationCommand : IdahoPolygonToolBase
	{
		public PumpStationCommand() : base(700)
		{
			this.SetBitmap("idahopumpstation");
			this.SetCaptionKey("PalettePumpStation");
			this.SetFeatureTrackingGuid(Syrofen.Framework.Application.FeatureTrackingGUIDs.ToolsLayoutPumpStation);	

			m_pCursor = m_pCursorFactory.PumpStation;
		}
	}
}
