/*
 * Rational catchment that also exposes a data header as its Qqp template.
 */
using System.Xml.Serialization;

namespace Syrofen.Calculations.HHSolver.Domain
{
	public interface ICatchmentRationalQqp : ICatchmentRational
	{
		IDataHeader QqpTemplate
		{
			get;
		}
	}
}
