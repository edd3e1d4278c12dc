/*
 * COM-registered menu command, the last item of ExportMenu at position 5, whose click runs
 * CommandType.ExportToExcel through the inherited ExecuteCommand.
 */
using System.Runtime.InteropServices;
using Syrofen.Framework.Application;
using Syrofen.Support.Support;

namespace Syrofen.Idaho.ArcGIS.UI
{
	/// <summary>
	/// Summary description for ExportToExcelCommand
	/// </summary>
	[Guid("D1A97334-BDCE-4395-92F6-08A85193DFF1")]
	[ProgId( "Syrofen.Idaho.ArcGIS.UI.ExportToExcelCommand" )]
	[ComVisible(true)]
	public class ExportToExcelCommand : Syrofen.ArcGIS.UI.ParentCommandBase
	{
		#region Constructors

		public ExportToExcelCommand() : base()
		{
			// The caption comes from key FileExportTables, not from the class name, and
			// RequiresProject marks the command as needing an open project, like the other
			// exports.
			SetCaptionKey( "FileExportTables" );
			RequiresProject = true;
		}

		#endregion Constructors


		#region Event Handlers

		public override void OnClick()
		{
			ExecuteCommand( CommandType.ExportToExcel );
		}

		#endregion Event Handlers

	} // ExportToExcelCommand

}
