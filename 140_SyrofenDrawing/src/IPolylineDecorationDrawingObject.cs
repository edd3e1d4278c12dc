using System;

namespace Syrofen.Drawing
{
	/// <summary>
	/// A decoration drawn as a polyline, such as a connection between two composite objects.
	/// </summary>
	public interface IPolylineDecorationDrawingObject : IDecorationDrawingObject, IPolylineDrawingObject
	{
	}
}
