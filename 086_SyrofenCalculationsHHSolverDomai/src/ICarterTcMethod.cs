/*
 * An ITcMethod that adds read-write hydraulic length and slope values.
 */
using System.Xml.Serialization;

namespace Syrofen.Calculations.HHSolver.Domain
{
	public interface ICarterTcMethod : ITcMethod
	{
		double HydraulicLength
		{
			get;
			set;
		}

		double Slope
		{
			get;
			set;
		}
	}
}
