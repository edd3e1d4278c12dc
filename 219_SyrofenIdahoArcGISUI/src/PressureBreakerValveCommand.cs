/*
 * COM-visible layout tool for element type 66 whose clicks go to NodeToolBase; it uses the generic
 * valve cursor shared with the reducing and sustaining valve tools.
 */
using Syrofen.Support.Support;
using System;
using System.Runtime.InteropServices;

namespace Syrofen.Idaho.ArcGIS.UI
{
	[Guid("4FBD6551-7654-475d-9A55-73865186A5F3")]
	[ProgId("Syrofen.Idaho.ArcGIS.UI.PressureBreakerValveCommand")]
	[ComVisible(true)]
	public class PressureBreakerValveCommand : IdahoNodeToolBase
	{
		public PressureBreakerValveCommand() : base(66)
		{
			this.SetBitmap("pbv");
			this.SetCaptionKey("PressureBreakerValve");
			this.SetFeatureTrackingGuid(Syrofen.Framework.Application.FeatureTrackingGUIDs.ToolsLayoutPBV);

			m_pCursor = m_pCursorFactory.Valve;
		}
	}
}
