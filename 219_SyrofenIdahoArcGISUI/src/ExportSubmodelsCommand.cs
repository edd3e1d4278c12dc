/*
 * COM-registered menu command, item 1 of ExportMenu, whose click runs CommandType.SubmodelsExport
 * through the inherited ExecuteCommand and ignores the returned value.
 */
using System.Runtime.InteropServices;
using Syrofen.Framework.Application;
using Syrofen.Support.Support;

namespace Syrofen.Idaho.ArcGIS.UI
{
	/// <summary>
	/// Summary description for ExportSubmodelsCommand.
	/// </summary>
	[Guid("CE9429CB-27D3-4948-8BCD-7A254D37DD7F")]
	[ProgId( "Syrofen.Idaho.ArcGIS.UI.ExportSubmodelsCommand" )]
	[ComVisible(true)]
	public class ExportSubmodelsCommand : Syrofen.ArcGIS.UI.ParentCommandBase
	{
		#region Constructors

		public ExportSubmodelsCommand() : base()
		{
			SetCaptionKey( "ExportSubmodels" );
			// Needs an open project, whereas ImportSubmodelsCommand leaves this flag at its
			// default.
			RequiresProject = true;
		}

		#endregion Constructors


		#region Event Handlers

		public override void OnClick()
		{
			ExecuteCommand( CommandType.SubmodelsExport );
		}

		#endregion Event Handlers

	} // class ExportSubmodelsCommand

}
