/*
 * Infiltration method defined by one read-write loss fraction.
 */
using System.Xml.Serialization;

namespace Syrofen.Calculations.HHSolver.Domain
{
	public interface IConstantFractionInfiltrationMethod : IInfiltrationMethod
	{
		double LossFraction
		{
			get;
			set;
		}
	}
}
