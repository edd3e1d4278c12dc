using Syrofen.Domain;
using Syrofen.Calculations.Support;
using Syrofen.Support.Units;

namespace Syrofen.Calculations.HHSolver.Domain
{
	/// <summary>
	/// For internal use only.  This interface is subject to change without warning.
	/// </summary>
	public interface IIDFCurveCoefficients
	{
		/// <summary>
		/// Coefficients of an intensity-duration-frequency curve; which ones are used depends on
		/// the curve type that reads them.
		/// </summary>
		double a { get; set; }
		double b { get; set; }
		double c { get; set; }
		double d { get; set; }
		double n { get; set; }
		double m { get; set; }
		int UKStandardLocation { get; set; }

		/// <summary>
		/// R and M560 are held alongside the UK standard location index.
		/// </summary>
		double R { get; set; }
		double M560 { get; set; }

		/// <summary>
		/// C and d1 to d3 are a further coefficient set, kept in the same object so that one type
		/// can serve every curve form.
		/// </summary>
		double C { get; set; }
		double d1 { get; set; }
		double d2 { get; set; }
		double d3 { get; set; }

		double e { get; set; }
		double f { get; set; }
	}
}
