/*
 * Declares an internal class for add-bend menu items whose constructor accepts a drawing control,
 * a polyline drawing object and a world point.
 */
using Syrofen.Support.Support;

namespace Syrofen.Drawing.Tools
{
	internal class AddBendMenuItemArgs
	{
		#region Constructors
		internal AddBendMenuItemArgs(IDrawingControl drawingControl, IPolylineDrawingObject drawingObject, GeometryPoint worldPoint)
		//==============================================================
		{
		}
		//==============================================================

		#endregion
	}
}
