/*
 * A COM-visible ArcGIS command that runs the base class OnClick and then asks the ArcGIS layer to
 * run its SynchronizeDrawing command type. Unlike most commands here, its constructor also sets a
 * feature tracking GUID.
 */
using Syrofen.ArcGIS;
using Syrofen.ArcGIS.UI;
using Syrofen.Support.Support;

using Syrofen.Framework.Application;

namespace Syrofen.Idaho.ArcGIS.UI
{
	/// <summary>
	/// Summary description for SynchronizeDrawingCommand.
	/// </summary>
	[System.Runtime.InteropServices.Guid("D9E2862F-B8B5-465a-9883-040C699B39AA")]
	[System.Runtime.InteropServices.ComVisible(true)]
	[System.Runtime.InteropServices.ProgId("Syrofen.Idaho.ArcGIS.UI.SynchronizeDrawingCommand")]

	public class SynchronizeDrawingCommand : Syrofen.ArcGIS.UI.ParentCommandBase
	{
		#region Constructors ............................................................................

		public SynchronizeDrawingCommand()
			:
			base()
		{
			this.SetBitmap("syncdrawing");
			this.SetCaptionKey( "DatabaseUtilitiesSynchronizeDrawing" );
			this.RequiresProject = true;
			this.SetFeatureTrackingGuid( FeatureTrackingGUIDs.ToolsSyncronizeDrawing );
		} 
		#endregion
		#region Overrides ...............................................................................

		public override void OnClick()
		{
			// The base behaviour runs first, so it completes before the synchronization command is
			// issued.
			base.OnClick();
			this.ExecuteArcGISCommand( ArcGISCommandType.SynchronizeDrawing );
		}	
		#endregion
	}
}
