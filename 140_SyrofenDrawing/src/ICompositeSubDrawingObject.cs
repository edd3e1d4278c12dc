using System;

namespace Syrofen.Drawing
{
	/// <summary>
	/// A drawing object that belongs to a composite object (decorations such as flow arrows and check valves); selecting it alone never selects a network element.
	/// </summary>
	public interface ICompositeSubDrawingObject : IDrawingObject
	{
	}
}
