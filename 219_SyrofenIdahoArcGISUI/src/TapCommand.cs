/*
 * COM-registered layout tool built on IdahoNodeToolBase for the Tap element type; it sets its
 * bitmap, caption, feature-tracking id and cursor, and reports itself as a reference node.
 */
using System;
using System.Runtime.InteropServices;
using Syrofen.Framework.Application;
using Syrofen.ArcGIS;
using Syrofen.Support.User;

namespace Syrofen.Idaho.ArcGIS.UI
{
	/// <summary>
	/// Summary description for TapCommand.
	/// </summary>
	[Guid("9E1C19BA-23D2-4300-897D-2582ADCF1234")]
	[ProgId( "Syrofen.Idaho.ArcGIS.UI.TapCommand" )]
	[ComVisible(true)]
	public class TapCommand : IdahoNodeToolBase
    {
		#region Constructors

		/// <summary>
		/// TapCommand constructor.
		/// </summary>
		public TapCommand() : base( (int)ElementType.Tap )
		{
			SetBitmap( "tapnode" );
			SetCaptionKey( "Tap" );
			SetFeatureTrackingGuid( FeatureTrackingGUIDs.ToolsLayoutTap );
			m_pCursor = m_pCursorFactory.Tap;
		}

		#endregion Constructors

		#region Overridden Methods
		/// <summary>
		/// Returns true unconditionally, and the other node tools shown here do not override this
		/// property.
		/// </summary>
		protected override bool IsReferenceNode
		{
			get
			{
				return true;
			}
		}

		#endregion Overridden Methods
	} // class TapCommand

}
