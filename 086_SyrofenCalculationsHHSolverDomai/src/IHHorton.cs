/*
 * Initialize once with ia, a time increment, fo, fc, k and a max volume, then call Compute for
 * each incP.
 */
using System.Xml.Serialization;

namespace Syrofen.Calculations.HHSolver.Domain
{
	public interface IHHorton
	{
		void Initialize(double ia, double timeIncrement, double fo, double fc, double k, double maxVolume);
		double Compute(double incP);
	}
}
