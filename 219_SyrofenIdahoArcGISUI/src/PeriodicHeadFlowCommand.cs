/*
 * COM-visible layout tool for element type 321, whose clicks IdahoNodeToolBase hands to
 * NodeToolBase; it sets the bitmap, caption key, feature-tracking GUID and the periodic cursor.
 */
using Syrofen.Support.Support;
using System.Runtime.InteropServices;

namespace Syrofen.Idaho.ArcGIS.UI
{
	[Guid("F7CFAF25-FA35-412a-9AD6-5953B9EC1949")]
	[ProgId("Syrofen.Idaho.ArcGIS.UI.PeriodicHeadFlowCommand")]
	[ComVisible(true)]
	public class PeriodicHeadFlowCommand : IdahoNodeToolBase
	{
		public PeriodicHeadFlowCommand() : base(321)
		{
			this.SetBitmap("periodicheadflow");
			this.SetCaptionKey("PeriodicHeadFlow");
			this.SetFeatureTrackingGuid(Syrofen.Framework.Application.FeatureTrackingGUIDs.ToolsLayoutPeriodicHeadFlow);

			m_pCursor = m_pCursorFactory.Periodic;
		}
	}
}
