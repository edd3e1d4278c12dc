using System;

namespace Syrofen.Drawing
{
	/// <summary>
	/// The decoration drawn on a diversion link.
	/// </summary>
	public interface IDiversionLinkDecorationDrawingObject : IPointDecorationDrawingObject
	{
	}
}
