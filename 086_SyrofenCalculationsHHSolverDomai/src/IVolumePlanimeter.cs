/*
 * A storage volume given as planimeter readings by elevation, together with a scale value.
 */
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.Support;

namespace Syrofen.Calculations.HHSolver.Domain {
	public interface IVolumePlanimeter : IVolume {
		double Scale { get; set; }
		IVolumeTable Planimeter { get; }
	}
}
