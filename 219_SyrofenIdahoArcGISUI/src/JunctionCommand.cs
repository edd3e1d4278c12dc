/*
 * COM-visible layout tool for element type 55, which IdahoNodeToolBase hands to NodeToolBase, with
 * a pressure-junction bitmap and cursor, a caption key and a feature-tracking GUID.
 */
using Syrofen.Support.Support;
using System;
using System.Runtime.InteropServices;

namespace Syrofen.Idaho.ArcGIS.UI
{
	[Guid("3DE4EA64-7D2C-4e8b-A571-85F503CE4CCB")]
	[ProgId("Syrofen.Idaho.ArcGIS.UI.JunctionCommand")]
	[ComVisible(true)]
	public class JunctionCommand : IdahoNodeToolBase
	{
		public JunctionCommand() : base(55)
		{
			this.SetBitmap("pressurejunction");
			this.SetCaptionKey("Junction");
			this.SetFeatureTrackingGuid(Syrofen.Framework.Application.FeatureTrackingGUIDs.ToolsLayoutJunction);

			m_pCursor = m_pCursorFactory.PressureJunction;
		}
	}
}
