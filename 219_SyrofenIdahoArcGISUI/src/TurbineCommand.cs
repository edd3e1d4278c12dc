/*
 * COM-registered layout tool built on IdahoNodeToolBase for the Turbine element type; its
 * constructor sets the bitmap, caption key, feature-tracking id and Turbine cursor, and it has no
 * overrides.
 */
using System;
using System.Runtime.InteropServices;
using Syrofen.Framework.Application;

namespace Syrofen.Idaho.ArcGIS.UI
{
	/// <summary>
	/// Summary description for TurbineCommand.
	/// </summary>
	[Guid("8014EDAE-D7E4-441c-856D-D2CF45FA562E")]
	[ProgId( "Syrofen.Idaho.ArcGIS.UI.TurbineCommand" )]
	[ComVisible(true)]
	public class TurbineCommand : IdahoNodeToolBase
	{
		#region Constructors

		public TurbineCommand() : base( (int)ElementType.Turbine )
		{
			SetBitmap( "turbine" );
			SetCaptionKey( "Turbine" );
			SetFeatureTrackingGuid( FeatureTrackingGUIDs.ToolsLayoutTurbine );
			m_pCursor = m_pCursorFactory.Turbine;
		}

		#endregion Constructors

	} // class TurbineCommand

}
