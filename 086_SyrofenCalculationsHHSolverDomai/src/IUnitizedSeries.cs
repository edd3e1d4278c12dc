/*
 * Adds units to generic series: each series carries an x and a y unit index from
 * UnitConversionManager. The XY variant adds point insertion, interpolation at an x value and
 * conversion to new units.
 */
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Support.Units;

using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Support.NumericalMethods;

namespace Syrofen.Calculations.HHSolver.Domain
{
	public interface IUnitizedSeries<T>: ISeries<T>
	{
		UnitConversionManager.UnitIndex XUnitIndex { get; }
		UnitConversionManager.UnitIndex YUnitIndex { get; }
	}

	public interface IUnitizedXYSeries<T> : IUnitizedSeries<T>
	{
		/// <summary>
		/// interpolationType is either NoExtrapolation or Extrapolate, and it decides how an x
		/// beyond the stored points is treated.
		/// </summary>
		double InterpolateValueAt(double x, InterpolationOptionType interpolationType);
		void AddRange(double[] xValues, double[] yValues);
		void Add(double x, double Y);
		/// <summary>
		/// Both unit indexes are passed in one call, so x and y units are changed together.
		/// </summary>
		void ChangeUnits(UnitConversionManager.UnitIndex xUnitIndex, UnitConversionManager.UnitIndex yUnitIndex);
	}
}
