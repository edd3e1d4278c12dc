/*
 * COM-visible layout tool for element type 64 whose clicks go to NodeToolBase; it uses the generic
 * valve cursor shared with the breaker and sustaining valve tools.
 */
using Syrofen.Support.Support;
using System;
using System.Runtime.InteropServices;

namespace Syrofen.Idaho.ArcGIS.UI
{
	[Guid("1027D4A0-8F42-49c1-BF75-BD943F8131A3")]
	[ProgId("Syrofen.Idaho.ArcGIS.UI.PressureReducingValveCommand")]
	[ComVisible(true)]
	public class PressureReducingValveCommand : IdahoNodeToolBase
	{
		public PressureReducingValveCommand() : base(64)
		{
			this.SetBitmap("prv");
			this.SetCaptionKey("PressureReducingValve");
			this.SetFeatureTrackingGuid(Syrofen.Framework.Application.FeatureTrackingGUIDs.ToolsLayoutPRV);
		
			m_pCursor = m_pCursorFactory.Valve;
		}
	}
}
