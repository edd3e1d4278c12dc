/*
 * Shape kinds for drawing objects: Point through LinePrimitive are implicitly 0 to 5, and the
 * explicit values continue without a gap from Arc at 6.
 */
using System;

using Syrofen.Support.Support;
using Syrofen.GraphicsLibrary.Support;

namespace Syrofen.Drawing
{

	/// <summary>
	/// Enum for <see cref="IDrawingObject"/>.<c>ShapeType</c>
	/// </summary>
	public enum ShapeType { Point, Polyline ,Rectangle ,Polygon ,Text ,LinePrimitive,
		Arc = 6,
		FilledPolygon = 7,
		MultiPatch = 8,
		Multipoint = 9,
		PolylineSelectable = 10, };
}
