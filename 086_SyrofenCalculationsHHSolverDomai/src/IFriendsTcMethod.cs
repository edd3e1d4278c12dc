/*
 * An ITcMethod with read-write hydraulic length, slope and Horton friction coefficient.
 */
using System.Xml.Serialization;

namespace Syrofen.Calculations.HHSolver.Domain
{
	public interface IFriendsTcMethod : ITcMethod
	{
		double HydraulicLength { get; set; }
		double Slope { get; set; }
		double HortonFrictionCoefficient { get; set; }
	}
}
