/*
 * Initialize once with ia, a time increment, ks, psi and md, then call Compute for each incP.
 */
using System.Xml.Serialization;

namespace Syrofen.Calculations.HHSolver.Domain
{
	public interface IHGreenAndAmpt
	{
		void Initialize(double ia, double timeIncrement, double ks, double psi, double md);
		double Compute(double incP);
	}
}
