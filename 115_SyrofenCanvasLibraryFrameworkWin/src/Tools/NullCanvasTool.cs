/*
 * Provides a tool with a fixed name, the default cursor and no navigation role, and inherits every
 * no-op input handler from the base.
 */
using System.Windows.Forms;

namespace Syrofen.CanvasLibrary.Framework.Windows.Forms.Tools
{
	public class	NullCanvasTool : CanvasToolBase
	{
		#region Constructors

		public	NullCanvasTool()
			: base( "NullCanvasTool" )
		{
		}

		#endregion

		#region Public Properties

		public override	Cursor	Cursor
		{
			get
			{
				return System.Windows.Forms.Cursors.Default;
			}
		}

		public override	bool	IsNavigation
		{
			get
			{
				return false;
			}
		}

		#endregion
	}
}
