/*
 * Declares an ITcMethod exposing hydraulic length, area and slope, which can also be read, written
 * and cloned as an ITcMethod.
 */
namespace Syrofen.Calculations.HHSolver.Domain
{
	public interface IBransbyWilliamsTcMethod : Syrofen.Calculations.HHSolver.Domain.ITcMethod, Syrofen.Calculations.HHSolver.Domain.IWriteable, Syrofen.Calculations.HHSolver.Domain.IReadable, Syrofen.Support.Support.ICloneable<Syrofen.Calculations.HHSolver.Domain.ITcMethod>
	{
		double HydraulicLength { get; set; }
		double Area { get; set; }
		double Slope { get; set; }
	}
}
