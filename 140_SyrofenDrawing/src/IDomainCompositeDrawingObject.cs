using System;

namespace Syrofen.Drawing
{
	/// <summary>
	/// A composite drawing object that stands for a network (domain) element, such as a node or a link.
	/// </summary>
	public interface IDomainCompositeDrawingObject : ICompositeDrawingObject
	{
	}
}
