/*
 * Infiltration method storing read-write Ia, Fo, Fc, K and MaxVolume, the values
 * IHHorton.Initialize also takes.
 */
using System.Xml.Serialization;

namespace Syrofen.Calculations.HHSolver.Domain
{
	public interface IHortonInfiltrationMethod : IInfiltrationMethod
	{
		double Ia
		{
			get;
			set;
		}
		double Fo
		{
			get;
			set;
		}
		double Fc
		{
			get;
			set;
		}
		double K
		{
			get;
			set;
		}
		double MaxVolume
		{
			get;
			set;
		}
	}
}
