/*
 * COM-visible layout tool for element type 23, one of the node ids listed by the lateral and pipe
 * tools, with IsConnectiveNode overridden to false; clicks go to NodeToolBase.
 */
using Syrofen.Support.Support;
using System;
using System.Runtime.InteropServices;

namespace Syrofen.Idaho.ArcGIS.UI
{
	[Guid("76546755-1F3C-41E5-9773-924E2E79972A")]
	[ProgId("Syrofen.Idaho.ArcGIS.UI.SCADAElementCommand")]
	[ComVisible(true)]
	public class SCADAElementCommand : IdahoNodeToolBase
	{
		public SCADAElementCommand() : base(23)
		{
			this.SetBitmap("scadaelement");
			this.SetCaptionKey("ScadaElement");
			this.SetFeatureTrackingGuid(Syrofen.Framework.Application.FeatureTrackingGUIDs.ToolsLayoutScadaElement);

			m_pCursor = m_pCursorFactory.ScadaElement;
		}

		protected override bool IsConnectiveNode { get { return false; } }
	}
}
