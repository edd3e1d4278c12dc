using System;

namespace Syrofen.Drawing
{
	/// <summary>
	/// The check valve decoration drawn on a link.
	/// </summary>
	public interface ICheckValveDrawingObject : IPointDecorationDrawingObject
	{
	}
}
