/*
 * COM-registered tool that adds nothing to MouseMoveToolBase; its constructor only calls the base
 * constructor.
 */
using System.Runtime.InteropServices;

namespace Syrofen.Idaho.ArcGIS.UI
{
	/// <summary>
	/// Summary description for MouseMoveCommand.
	/// </summary>
	[Guid("E8E1A63C-B7DC-427f-BE61-07865F727611")]
	[ProgId( "Syrofen.Idaho.ArcGIS.UI.MouseMoveCommand" )]
	[ComVisible(true)]
	public class MouseMoveCommand : Syrofen.ArcGIS.UI.MouseMoveToolBase
	{
		public MouseMoveCommand() : base()
		{
		}
	}
}
