namespace Syrofen.Calculations.HHSolver.Domain
{
	/// <summary>
	/// For internal use only.  This interface is subject to change without warning.
	/// </summary>
	public interface IILSAXUserDefinedSoilType
	{
		/// <summary>
		/// Rainfall depths for antecedent moisture conditions 1 to 4, in millimetres.
		/// </summary>
		double AMC1RainfallDepthMillimeters { get; }
		double AMC2RainfallDepthMillimeters { get; }
		double AMC3RainfallDepthMillimeters { get; }
		double AMC4RainfallDepthMillimeters { get; }
		/// <summary>
		/// The rates are in millimetres per hour and K is per hour, so callers must convert before
		/// mixing them with other units.
		/// </summary>
		double fcMillimeterPerHour { get; }
		double foMillimeterPerHour { get; }
		double KPerHour { get; }
	}
}
