/*
 * An ITcMethod with read-write overland length, rational C and slope.
 */
using System.Xml.Serialization;

namespace Syrofen.Calculations.HHSolver.Domain
{
	public interface IFAATcMethod : ITcMethod
	{
		double OverlandQLength { get; set; }
		double RationalC { get; set; }
		double Slope { get; set; }
	}
}
