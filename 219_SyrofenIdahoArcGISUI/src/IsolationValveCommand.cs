/*
 * COM-visible layout tool for element type 71, the one type for which IdahoNodeToolBase tries to
 * attach the new node to a type-69 polyline under the click; it also sets the bitmap, caption key,
 * feature-tracking GUID and cursor.
 */
using Syrofen.Support.Support;
using System;
using System.Runtime.InteropServices;

namespace Syrofen.Idaho.ArcGIS.UI
{
	[Guid("78892355-E582-4b0b-98E9-1CBE8AD28D46")]
	[ProgId("Syrofen.Idaho.ArcGIS.UI.IsolationValveCommand")]
	[ComVisible(true)]
	public class IsolationValveCommand : IdahoNodeToolBase
	{
		public IsolationValveCommand() : base(71)
		{
			this.SetBitmap("isolationvalve");
			this.SetCaptionKey("IsolationValve");
			this.SetFeatureTrackingGuid(Syrofen.Framework.Application.FeatureTrackingGUIDs.ToolsLayoutIsoValve);

			m_pCursor = m_pCursorFactory.IsolationValve;
		}
	}
}
