/*
 * COM-visible layout tool for element type 68 whose clicks go to NodeToolBase, with a pump bitmap
 * and cursor, a caption key and a feature-tracking GUID.
 */
using Syrofen.Support.Support;
using System;
using System.Runtime.InteropServices;

namespace Syrofen.Idaho.ArcGIS.UI
{
	[Guid("33B8B9EE-1DFD-4307-9AEF-BB467572501E")]
	[ProgId("Syrofen.Idaho.ArcGIS.UI.PumpCommand")]
	[ComVisible(true)]
	public class PumpCommand : IdahoNodeToolBase
	{
		public PumpCommand() : base(68)
		{
			this.SetBitmap("pump");
			this.SetCaptionKey("Pump");
			this.SetFeatureTrackingGuid(Syrofen.Framework.Application.FeatureTrackingGUIDs.ToolsLayoutPump);

			m_pCursor = m_pCursorFactory.Pump;
		}
	}
}
