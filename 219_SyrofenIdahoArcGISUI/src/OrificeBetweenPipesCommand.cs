/*
 * COM-visible layout tool for element type 307; since that is not 71, IdahoNodeToolBase hands
 * every click to NodeToolBase. It sets the bitmap, caption key, feature-tracking GUID and orifice
 * cursor.
 */
using Syrofen.Support.Support;
using System.Runtime.InteropServices;

namespace Syrofen.Idaho.ArcGIS.UI
{
	[Guid("E39AAB04-77FC-4d48-9C9A-693E067094BB")]
	[ProgId("Syrofen.Idaho.ArcGIS.UI.OrificeBetweenPipesCommand")]
	[ComVisible(true)]
	public class OrificeBetweenPipesCommand : IdahoNodeToolBase
	{
		public OrificeBetweenPipesCommand()  : base(307)
		{
			this.SetBitmap("orificebetweenpipes");
			this.SetCaptionKey("OrificeBetweenPipes");
			this.SetFeatureTrackingGuid(Syrofen.Framework.Application.FeatureTrackingGUIDs.ToolsLayoutOrificeBetweenPipes);

			m_pCursor = m_pCursorFactory.OrificeBetweenPipes;
		}
	}
}
