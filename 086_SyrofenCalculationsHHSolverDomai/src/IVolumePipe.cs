/*
 * A storage volume formed by one or more pipe barrels. It is described by upstream and downstream
 * inverts, barrel length, diameter and barrel count, plus a slice width and a vertical increment.
 */
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.Support;

namespace Syrofen.Calculations.HHSolver.Domain {
	public interface IVolumePipe : IVolume {
		double UpstreamInvert { get; set; }
		double DownstreamInvert { get; set; }
		double BarrelLength { get; set; }
		double Diameter { get; set; }
		int NumberOfBarrels { get; set; }
		double SliceWidth { get; set; }
		double VerticalIncrement { get; set; }
	}
}
