/*
 * An ITcMethod taking hydraulic length, Manning's n, hydraulic radius and slope, all read-write.
 */
using System.Xml.Serialization;

namespace Syrofen.Calculations.HHSolver.Domain
{
	public interface IEaglesonTcMethod : ITcMethod
	{
		double HydraulicLength { get; set; }
		double ManningsN { get; set; }
		double HydraulicRadius { get; set; }
		double Slope { get; set; }
	}
}
