/*
 * A list of frequency-depth entries. The extra Add overload builds a FrequencyDepth from raw
 * values and appends it, so entries keep insertion order.
 */
using System.Collections.Generic;

namespace Syrofen.Calculations.HHSolver.Domain.Support.Common
{
	public class FrequencyDepthCollection : List<IFrequencyDepth>, IFrequencyDepthCollection
	{
		public FrequencyDepthCollection()
		{
		}

		#region IScenarioFrequencyCollection members

		public void Add(bool use, double frequency, double depth)
		{
			Add(new FrequencyDepth(use, frequency, depth));
		}

		#endregion
	}
}
