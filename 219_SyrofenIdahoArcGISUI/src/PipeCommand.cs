/*
 * Link layout tool built with ids 69 and 55, the latter being the element type of the junction
 * tool, and using the same pressure-junction cursor.
 */
using Syrofen.ArcGIS;
using Syrofen.ArcGIS.UI;
using Syrofen.Support.Support;
using System;
using System.Runtime.InteropServices;

namespace Syrofen.Idaho.ArcGIS.UI
{
	[Guid("2AEE5FA4-05C2-472f-BB78-C8CA81ABA141")]
	[ProgId("Syrofen.Idaho.ArcGIS.UI.PipeCommand")]
	[ComVisible(true)]
	public class PipeCommand : IdahoLinkToolBase
	{
		public PipeCommand() : base(69, 55)
		{
			this.SetBitmap("pressurepipe");
			this.SetCaptionKey("Pipe");
			this.SetFeatureTrackingGuid(Syrofen.Framework.Application.FeatureTrackingGUIDs.ToolsLayoutPipe);

			m_pCursor = m_pCursorFactory.PressureJunction;
		}

		/// <summary>
		/// Lists 73, one of the ids LateralCommand passes to its base, ahead of the 70, 71 and 23
		/// that LateralCommand also lists.
		/// </summary>
		protected override int[] DisallowConnectivityNodeIds { get { return new int[] { 73, 70, 71, 23 }; } }
	}
}
