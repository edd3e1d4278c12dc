/*
 * COM-registered layout tool built on IdahoNodeToolBase for the ValveWithLinearAreaChange element
 * type, configured entirely in its constructor.
 */
using System;
using System.Runtime.InteropServices;
using Syrofen.Framework.Application;

namespace Syrofen.Idaho.ArcGIS.UI
{
	/// <summary>
	/// Summary description for ValveWithLinearAreaChangeCommand.
	/// </summary>
	[Guid("2DE215C4-3F0B-46b3-8C7D-B810B0ECFD39")]
	[ProgId( "Syrofen.Idaho.ArcGIS.UI.ValveWithLinearAreaChangeCommand" )]
	[ComVisible(true)]
	public class ValveWithLinearAreaChangeCommand : IdahoNodeToolBase
	{
		#region Constructors

		/// <summary>
		/// ValveWithLinearAreaChangeCommand constructor.
		/// </summary>
		public ValveWithLinearAreaChangeCommand() : base( (int)ElementType.ValveWithLinearAreaChange )
		{
			// The element type goes to the base as an int, and the dedicated cursor set here sets
			// this tool apart from ThrottleControlValveCommand, which uses the generic Valve
			// cursor.
			SetBitmap( "linearareavalve" );
			SetCaptionKey( "ValveWithLinearAreaChange" );
			SetFeatureTrackingGuid( FeatureTrackingGUIDs.ToolsLayoutValveWithLinearAreaChange );
			m_pCursor = m_pCursorFactory.ValveWithLinearAreaChange;
		}

		#endregion Constructors

	} // class ValveWithLinearAreaChangeCommand

}
