using System;

namespace Syrofen.Drawing
{
	/// <summary>
	/// A composite drawing object that stands for no network element (legends, borders, line and text primitives).
	/// </summary>
	public interface INonDomainCompositeDrawingObject : ICompositeDrawingObject
	{
	}
}
