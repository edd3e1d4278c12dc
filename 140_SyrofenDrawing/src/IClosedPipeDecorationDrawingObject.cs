using System;

namespace Syrofen.Drawing
{
	/// <summary>
	/// The decoration drawn on a closed link.
	/// </summary>
	public interface IClosedPipeDecorationDrawingObject : IPointDecorationDrawingObject
	{
	}
}
