/*
 * COM-registered menu command, item 2 of ExportMenu, that runs CommandType.ExportHammer7 and asks
 * the docking window manager to show user notifications only when that run reports success.
 */
using System.Runtime.InteropServices;
using Syrofen.ArcGIS;
using Syrofen.Framework.Application;
using Syrofen.Support.Support;

namespace Syrofen.Idaho.ArcGIS.UI
{
	/// <summary>
	/// Summary description for ExportHAMMER7Command.
	/// </summary>
	[Guid("CBB1D517-A89C-4a1a-9F39-CE7A6EB1A8CF")]
	[ProgId( "Syrofen.Idaho.ArcGIS.UI.ExportHAMMER7Command" )]
	[ComVisible(true)]
	public class ExportHAMMER7Command : Syrofen.ArcGIS.UI.ParentCommandBase
	{
		#region Constructors

		public ExportHAMMER7Command() : base()
		{
			SetCaptionKey( "FileExportHammer7" );
			RequiresProject = true;
		}

		#endregion Constructors


		#region Event Handlers

		public override void OnClick()
		{
			// The result is unboxed straight to bool, so ExecuteCommand must return a boxed bool
			// here, because null or another type throws on the cast.
			bool bDidExecute = (bool)ExecuteCommand( CommandType.ExportHammer7 );

            if( bDidExecute )
            {
                DockingWindowManager dockManager = DockingWindowManager.GetInstance();

                // If GetInstance yields null, the notifications are skipped without error.
                if( dockManager != null )
                {
                    dockManager.ShowUserNotifications();
                }
            }
		}

		#endregion Event Handlers

	} // class ExportHAMMER7Command
}
