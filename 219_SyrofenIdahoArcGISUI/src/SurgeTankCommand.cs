/*
 * COM-visible layout tool for element type 308 whose clicks go to NodeToolBase, with a surge-tank
 * bitmap and cursor, a caption key and a feature-tracking GUID.
 */
using Syrofen.Support.Support;
using System;
using System.Runtime.InteropServices;

namespace Syrofen.Idaho.ArcGIS.UI
{
	[Guid("6F9F3D6B-9715-4c80-8361-154C5EE8D411")]
	[ProgId("Syrofen.Idaho.ArcGIS.UI.SurgeTankCommand")]
	[ComVisible(true)]
	public class SurgeTankCommand : IdahoNodeToolBase
	{
		public SurgeTankCommand() : base(308)
		{
			this.SetBitmap("surgetank");
			this.SetCaptionKey("SurgeTank");
			this.SetFeatureTrackingGuid(Syrofen.Framework.Application.FeatureTrackingGUIDs.ToolsLayoutSurgeTank);

			m_pCursor = m_pCursorFactory.SurgeTank;
		}
	}
}
