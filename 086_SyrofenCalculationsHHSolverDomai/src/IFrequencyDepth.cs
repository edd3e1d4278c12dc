/*
 * Read-only frequency and depth pair with a Use flag.
 */
using System.Xml.Serialization;

namespace Syrofen.Calculations.HHSolver.Domain
{
	public interface IFrequencyDepth
	{
		bool Use
		{
			get;
		}
		double Frequency
		{
			get;
		}
		double Depth
		{
			get;
		}
	}
}
