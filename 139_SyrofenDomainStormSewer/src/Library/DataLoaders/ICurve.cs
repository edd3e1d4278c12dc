/*
 * An enumerable set of x-y points that can be added, indexed, sorted, and searched for the indices
 * bounding a given x.
 */
using System.Collections.Generic;

namespace Syrofen.Domain.StormSewer.Library.DataLoaders
{
	public interface ICurve : IEnumerable<ICurvePoint>
	{
		int Count { get; }

		void AddPoint(double x, double y);

		ICurvePoint this[int index] { get; }

		IList<ICurvePoint> SourcePoints { get; }

		void Sort();

		FindStatus FindBoundingIndex(double xVal, out int startIndex, out int stopIndex);
	}
}
