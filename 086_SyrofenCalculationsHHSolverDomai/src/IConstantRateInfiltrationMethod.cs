/*
 * Infiltration method defined by one read-write loss rate.
 */
using System.Xml.Serialization;

namespace Syrofen.Calculations.HHSolver.Domain
{
	public interface IConstantRateInfiltrationMethod : IInfiltrationMethod
	{
		double LossRate
		{
			get;
			set;
		}
	}
}
