/*
 * Link layout tool built on IdahoLinkToolBase with ids 24 and 73, using the customer-node cursor.
 * Once a node has been placed and the sketch is no longer active, it sets the next node type to
 * 26.
 */
using Syrofen.ArcGIS;
using Syrofen.ArcGIS.UI;
using Syrofen.Support.Support;
using System;
using System.Runtime.InteropServices;

namespace Syrofen.Idaho.ArcGIS.UI
{
	[Guid("7D97A690-91C2-45D5-82BF-C17210BE805F")]
	[ProgId("Syrofen.Idaho.ArcGIS.UI.LateralCommand")]
	[ComVisible(true)]
	public class LateralCommand : IdahoLinkToolBase
	{
		public LateralCommand() : base(24, 73)
		{
			this.SetBitmap("lateralpipe");
			this.SetCaptionKey("Lateral");
			this.SetFeatureTrackingGuid(Syrofen.Framework.Application.FeatureTrackingGUIDs.ToolsLayoutLateral);

			m_pCursor = m_pCursorFactory.CustomerNode;
		}

		protected override void PostNodeLayout()
		{
			// While the sketch is still active, CurrentNodeType is left as it was.
			if (m_bInSketch)
			{
				return;
			}

			CurrentNodeType = 26;
		}

		/// <summary>
		/// Builds a new array of node ids 70, 71 and 23 each time it is read.
		/// </summary>
		protected override int[] DisallowConnectivityNodeIds { get { return new int[] { 70, 71, 23 }; } }
	}
}
