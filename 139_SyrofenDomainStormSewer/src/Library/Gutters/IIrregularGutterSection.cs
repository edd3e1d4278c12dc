/*
 * A gutter section defined by an arbitrary list of geometry points.
 */
using System.Collections.Generic;
using Syrofen.Support.Support;

namespace Syrofen.Domain.StormSewer.Library.Gutters
{
	public interface IIrregularGutterSection : IGutterSectionData
	{
		IList<GeometryPoint> Points { get; }
	}
}
