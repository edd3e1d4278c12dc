/*
 * A list of TR55 storms with helpers to append one and find one by frequency.
 */
using System.Collections.Generic;

namespace Syrofen.Calculations.HHSolver.Domain.Support.Worksheets
{
	public class Tr55StormCollection : List<ITr55Storm>, ITr55StormCollection
	{
		#region Constructor

		public Tr55StormCollection() {}

		#endregion

		#region Methods

		public ITr55Storm FindStorm(double frequency)
		{
			// Returns the first used storm whose frequency is exactly equal, or null if none
			// matches.
			return base.Find(s => (s.Use && s.Frequency == frequency));
		}

		public void Add(bool use, double freq, double depth)
		{
			this.Add(new Tr55Storm(use, freq, depth));
		}

		#endregion
	}
}
