/*
 * Stores one TR55 storm: a use flag, a frequency and a depth, all read-only after construction.
 */
namespace Syrofen.Calculations.HHSolver.Domain.Support.Worksheets
{
	public class Tr55Storm : ITr55Storm
	{
		#region Constructor

		public Tr55Storm(bool use, double freq, double depth)
		{
			Use = use;
			Frequency = freq;
			Depth = depth;
		}

		#endregion

		#region Properties

		public bool Use { get; private set; }
		public double Frequency { get; private set; }
		public double Depth { get; private set; }

		#endregion
	}
}
