/*
 * A storage volume shaped as a trapezoidal basin. It is given by top and bottom elevations with
 * their lengths and widths, plus width and length offsets and a vertical increment.
 */
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.Support;

namespace Syrofen.Calculations.HHSolver.Domain {
	public interface IVolumeTrapezoidal : IVolume {
		double TopElevation { get; set; }
		double TopLength { get; set; }
		double TopWidth { get; set; }
		double BottomElevation { get; set; }
		double BottomLength { get; set; }
		double BottomWidth { get; set; }
		double WidthOffset { get; set; }
		double LengthOffset { get; set; }
		double VerticalIncrement { get; set; }
	}
}
