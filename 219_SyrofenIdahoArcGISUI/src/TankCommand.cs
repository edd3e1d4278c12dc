/*
 * COM-visible layout tool for element type 52 whose clicks go to NodeToolBase, with a tank bitmap
 * and cursor, a caption key and a feature-tracking GUID.
 */
using Syrofen.Support.Support;
using System;
using System.Runtime.InteropServices;

namespace Syrofen.Idaho.ArcGIS.UI
{
	[Guid("0D48F800-92CF-4284-979E-C766AC8EEEE7")]
	[ProgId("Syrofen.Idaho.ArcGIS.UI.TankCommand")]
	[ComVisible(true)]
	public class TankCommand : IdahoNodeToolBase
	{
		public TankCommand() : base(52)
		{
			this.SetBitmap("tank");
			this.SetCaptionKey("Tank");
			this.SetFeatureTrackingGuid(Syrofen.Framework.Application.FeatureTrackingGUIDs.ToolsLayoutTank);

			m_pCursor = m_pCursorFactory.Tank;
		}
	}
}
