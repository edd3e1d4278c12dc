/*
 * An ITcMethod with a settable intensity rainfall curve plus read-write hydraulic length, slope
 * and Manning's n.
 */
using System.Xml.Serialization;

namespace Syrofen.Calculations.HHSolver.Domain
{
	public interface IHec22SheetTcMethod : ITcMethod
	{
		IIntensityRainfallCurve Rainfall
		{
			get;
			set;
		}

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

		double ManningsN
		{
			get;
			set;
		}
	}
}
