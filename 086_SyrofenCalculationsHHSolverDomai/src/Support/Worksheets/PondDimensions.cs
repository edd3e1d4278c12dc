using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Domain.Support;

namespace Syrofen.Calculations.HHSolver.Domain.Support.Worksheets
{
	/// <summary>
	/// Mutable holder for pond sizing inputs; every property defaults to zero until set.
	/// </summary>
	public class PondDimensions : IPondDimensions
	{
		public PondDimensions() { }

		/// <summary>
		/// How a pond's volume column counts (204's pond maker factory gives inline structures and proxy
		/// pipes Incremental and every other dimension type Cumulative).
		/// </summary>
		public enum VolumeTypeEnum
		{
			Incremental,
			Cumulative
		}

		#region Properties

		public PondDimensionType PondDimension { get; set; }
		public double TopSurfaceArea { get; set; }
		public double SideSlope { get; set; }
		public double FreeboardDepth { get; set; }
		public double TopPondElevation { get; set; }
		public double PondDepth { get; set; }
		public double PipeDiameter { get; set; }
		public int NumberOfBarrels { get; set; }
		public double PipeLength { get; set; }
		public double DiameterIncrement { get; set; }

		#endregion
	}
}
