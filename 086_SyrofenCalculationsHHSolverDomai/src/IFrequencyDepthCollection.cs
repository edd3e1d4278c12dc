/*
 * List of frequency-depth entries, added from a use flag, a frequency and a depth.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Syrofen.Calculations.HHSolver.Domain
{
	public interface IFrequencyDepthCollection : IList<IFrequencyDepth>
	{
		void Add(bool use, double frequency, double depth);
	}
}
