/*
 * An ITcMethod with read-write channel factor, hydraulic length, slope and impervious values.
 */
using System.Xml.Serialization;

namespace Syrofen.Calculations.HHSolver.Domain
{
	public interface IEspeyWinslowTcMethod : ITcMethod
	{
		double ChannelFactor { get; set; }
		double HydraulicLength { get; set; }
		double Slope { get; set; }
		double Impervious { get; set; }
	}
}
