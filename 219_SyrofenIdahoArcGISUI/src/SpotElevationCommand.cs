/*
 * COM-visible layout tool for element type 70, which the lateral and pipe tools list among their
 * node ids; IsConnectiveNode is overridden to false and clicks go to NodeToolBase.
 */
using Syrofen.Support.Support;
using System;
using System.Runtime.InteropServices;

namespace Syrofen.Idaho.ArcGIS.UI
{
	[Guid("312A3B41-B815-4a95-804E-DE490B5518B4")]
	[ProgId("Syrofen.Idaho.ArcGIS.UI.SpotElevationCommand")]
	[ComVisible(true)]
	public class SpotElevationCommand : IdahoNodeToolBase
	{
		public SpotElevationCommand() : base(70)
		{
			this.SetBitmap("spotelevation");
			this.SetCaptionKey("IdahoSpotElevation");
			this.SetFeatureTrackingGuid(Syrofen.Framework.Application.FeatureTrackingGUIDs.ToolsLayoutSpotElev);

			m_pCursor = m_pCursorFactory.SpotElevation;
		}

		protected override bool IsConnectiveNode { get { return false; } }
	}
}
