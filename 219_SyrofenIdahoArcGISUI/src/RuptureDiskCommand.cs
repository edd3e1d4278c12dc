/*
 * COM-visible layout tool for element type 306 whose clicks go to NodeToolBase; its COM attributes
 * are written fully qualified instead of through a using directive.
 */
using Syrofen.Support.Support;
using System;

namespace Syrofen.Idaho.ArcGIS.UI
{
	[System.Runtime.InteropServices.Guid("69219442-DE29-4e3d-AA13-0D37A6B6B561")]
	[System.Runtime.InteropServices.ProgId("Syrofen.Idaho.ArcGIS.UI.RuptureDiskCommand")]
	[System.Runtime.InteropServices.ComVisible(true)]
	public class RuptureDiskCommand:IdahoNodeToolBase
	{
		public RuptureDiskCommand() : base(306)
		{
			this.SetBitmap("rupturedisk");
			this.SetCaptionKey("RuptureDisk");
			this.SetFeatureTrackingGuid(Syrofen.Framework.Application.FeatureTrackingGUIDs.ToolsLayoutRuptureDisk);

			m_pCursor = m_pCursorFactory.RuptureDisk;
		}
	}
}
