/*
 * COM-registered layout tool built on IdahoNodeToolBase for the ThrottleControlValve element type,
 * whose constructor only sets its bitmap, caption, feature-tracking id and cursor.
 */
using System;
using System.Runtime.InteropServices;
using Syrofen.Framework.Application;

namespace Syrofen.Idaho.ArcGIS.UI
{
	/// <summary>
	/// Summary description for ThrottleControlValveCommand.
	/// </summary>
	[Guid("3016F744-7062-43f1-ADD0-5763098DD491")]
	[ProgId( "Syrofen.Idaho.ArcGIS.UI.ThrottleControlValveCommand" )]
	[ComVisible(true)]
	public class ThrottleControlValveCommand : IdahoNodeToolBase
	{
		#region Constructors

		/// <summary>
		/// ThrottleControlValveCommand constructor.
		/// </summary>
		public ThrottleControlValveCommand() : base( (int)ElementType.ThrottleControlValve )
		{
			SetBitmap( "tcv" );
			SetCaptionKey( "ThrottleControlValve" );
			SetFeatureTrackingGuid( FeatureTrackingGUIDs.ToolsLayoutTCV );
			// Uses the factory's generic Valve cursor, whereas ValveWithLinearAreaChangeCommand
			// takes a cursor of its own.
			m_pCursor = m_pCursorFactory.Valve;
		}

		#endregion Constructors

	} // class ThrottleControlValveCommand

}
