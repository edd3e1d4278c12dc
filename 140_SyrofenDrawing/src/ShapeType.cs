using System;

using Syrofen.Support.Support;
using Syrofen.GraphicsLibrary.Support;

namespace Syrofen.Drawing
{

	/// <summary>
	/// Enum for <see cref="IDrawingObject"/>.<c>ShapeType</c>
	/// </summary>
	public enum ShapeType { Point, Polyline ,Rectangle ,Polygon ,Text ,LinePrimitive,
		// Other names the drawing domain (142) uses for its core layers: nodes, taps and losses are points, annotations text.
		NODE = Point, TAP = Point, LOSS = Point, ANNOTATION = Text };
}
