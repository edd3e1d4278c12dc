/*
 * COM-visible layout tool for element type 303 whose clicks go to NodeToolBase, with a surge-valve
 * bitmap, the SavSrv cursor, a caption key and a feature-tracking GUID.
 */
using Syrofen.Support.Support;
using System;
using System.Runtime.InteropServices;

namespace Syrofen.Idaho.ArcGIS.UI
{
	[Guid("A51B5DD1-1749-4cfd-9908-29EE198B488B")]
	[ProgId("Syrofen.Idaho.ArcGIS.UI.SurgeValveCommand")]
	[ComVisible(true)]
	public class SurgeValveCommand : IdahoNodeToolBase
	{
		public SurgeValveCommand() : base(303)
		{
			this.SetBitmap("surgevalve");
			this.SetCaptionKey("SurgeValve");
			this.SetFeatureTrackingGuid(Syrofen.Framework.Application.FeatureTrackingGUIDs.ToolsLayoutSurgeValve);

			m_pCursor = m_pCursorFactory.SavSrv;
		}
	}
}
