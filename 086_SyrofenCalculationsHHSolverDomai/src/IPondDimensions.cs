using Syrofen.Domain.StormSewer;

namespace Syrofen.Calculations.HHSolver.Domain
{
	/// <summary>
	/// For internal use only.  This interface is subject to change without warning.
	/// </summary>
	public interface IPondDimensions
	{
		/// <summary>
		/// PondDimension selects which of the geometry fields apply.
		/// </summary>
		PondDimensionType PondDimension{ get; }

		double TopSurfaceArea { get; }

		double SideSlope { get; }

		double FreeboardDepth { get; }

		double TopPondElevation { get; }

		double PondDepth { get; }

		double PipeDiameter { get; }

		/// <summary>
		/// Number of barrels and the diameter step used when sizing pipe storage.
		/// </summary>
		int NumberOfBarrels { get; }

		double PipeLength { get; }

		double DiameterIncrement { get; }
	}
}
