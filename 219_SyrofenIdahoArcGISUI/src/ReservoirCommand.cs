/*
 * COM-visible layout tool for element type 56 whose clicks go to NodeToolBase, with a reservoir
 * bitmap and cursor, a caption key and a feature-tracking GUID.
 */
using Syrofen.Support.Support;
using System;
using System.Runtime.InteropServices;

namespace Syrofen.Idaho.ArcGIS.UI
{
	[Guid("508732BD-A606-46bc-966F-0AC36B50D208")]
	[ProgId("Syrofen.Idaho.ArcGIS.UI.ReservoirCommand")]
	[ComVisible(true)]
	public class ReservoirCommand : IdahoNodeToolBase
	{
		public ReservoirCommand() : base(56)
		{
			this.SetBitmap("reservoir");
			this.SetCaptionKey("Reservoir");
			this.SetFeatureTrackingGuid(Syrofen.Framework.Application.FeatureTrackingGUIDs.ToolsLayoutReservoir);

			m_pCursor = m_pCursorFactory.Reservoir;
		}
	}
}
