/*
 * A comparable x-y point with tests for a shared x and for lying to the left.
 */
using System;

namespace Syrofen.Domain.StormSewer.Library.DataLoaders
{
	public interface ICurvePoint : IComparable<ICurvePoint>
	{
		double X { get; set; }

		double Y { get; set; }

		bool AtSameX(double x);

		bool AtSameX(ICurvePoint pnt2);

		bool PointIsToTheLeftOf(ICurvePoint pnt2);
	}
}
