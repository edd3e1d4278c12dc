using Syrofen.Support.NumericalMethods;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Calculations.Support;

namespace Syrofen.Calculations.HHSolver.Domain
{
	/// <summary>
	/// For internal use only.  This interface is subject to change without warning.
	/// </summary>
	public interface IIntensityRainfallCurve : IRainfallCurve
	{
		/// <summary>
		/// Returns the rainfall intensity for a storm duration, in the units given by
		/// IntensityUnitIndex.
		/// </summary>
		double ComputeIntensity( double duration );
		/// <summary>
		/// Callers must convert the result of ComputeIntensity with this index before comparing it
		/// with other values.
		/// </summary>
		UnitConversionManager.UnitIndex IntensityUnitIndex { get; }
	}
}
