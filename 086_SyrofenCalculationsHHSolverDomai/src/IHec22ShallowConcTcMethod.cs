/*
 * An ITcMethod with read-write hydraulic length, slope and intercept coefficient.
 */
using System.Xml.Serialization;

namespace Syrofen.Calculations.HHSolver.Domain
{
	public interface IHec22ShallowConcTcMethod : ITcMethod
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

		double InterceptCoeff
		{
			get;
			set;
		}
	}
}
