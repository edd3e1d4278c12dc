/*
 * Common contract for storage volume elements. It joins element identity and pond infiltration
 * with void space settings, which may be constant or variable.
 */
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;

namespace Syrofen.Calculations.HHSolver.Domain {
	public interface IVolume : IHHElement, IPondInfiltration
	{
		VolumeType VolumeType { get; }
		double VoidSpace { get; set; }
		bool IsVariableVoidSpace { get; set; }
		VoidSpaceType VoidSpaceType { get; }
		bool UseVoidSpace { get; set; }
	}
}
