using System;

namespace Syrofen.Drawing
{
	/// <summary>
	/// A point drawing object that stands for a network node; links start and stop at it.
	/// </summary>
	public interface INodeDrawingObject : IPointDrawingObject, ILinkEndDrawingObject, IDomainCompositeDrawingObject
	{
	}
}
