/*
 * Infiltration method storing read-write Ks, PSI and Md, the names IHGreenAndAmpt.Initialize also
 * takes.
 */
using System.Xml.Serialization;

namespace Syrofen.Calculations.HHSolver.Domain
{
	public interface IGreenAndAmptInfiltrationMethod : IInfiltrationMethod
	{
		double Ks
		{
			get;
			set;
		}
		double PSI
		{
			get;
			set;
		}
		double Md
		{
			get;
			set;
		}
	}
}
