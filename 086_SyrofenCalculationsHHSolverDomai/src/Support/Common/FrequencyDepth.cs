/*
 * Holds a use flag, a frequency and a depth. All three are set by the constructor and cannot be
 * changed afterwards, since the setters are private.
 */
using Syrofen.Support.Support;

namespace Syrofen.Calculations.HHSolver.Domain.Support.Common
{
	public class FrequencyDepth : IFrequencyDepth
	{
		public FrequencyDepth(bool use, double frequency, double depth)
		{
			Use = use;
			Frequency = frequency;
			Depth = depth;
		}

		#region IScenarioFrequency Implementation

		public bool Use { get; private set; }
		public double Frequency { get; private set; }
		public double Depth { get; private set; }

		#endregion
	}
}
