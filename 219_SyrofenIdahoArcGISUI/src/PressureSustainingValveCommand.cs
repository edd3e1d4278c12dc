/*
 * COM-visible layout tool for element type 65 whose clicks go to NodeToolBase; it uses the generic
 * valve cursor shared with the breaker and reducing valve tools.
 */
using Syrofen.Support.Support;
using System.Runtime.InteropServices;

namespace Syrofen.Idaho.ArcGIS.UI
{
	[Guid("66EE569E-AEB1-4991-A49E-5512F3AE02C2")]
	[ProgId("Syrofen.Idaho.ArcGIS.UI.PressureSustainingValveCommand")]
	[ComVisible(true)]
	public class PressureSustainingValveCommand : IdahoNodeToolBase
	{
		public PressureSustainingValveCommand() : base(65)
		{
			this.SetBitmap("psv");
			this.SetCaptionKey("PressureSustainingValve");
			this.SetFeatureTrackingGuid(Syrofen.Framework.Application.FeatureTrackingGUIDs.ToolsLayoutPSV);

			m_pCursor = m_pCursorFactory.Valve;
		}
	}
}
