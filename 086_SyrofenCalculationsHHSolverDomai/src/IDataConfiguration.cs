/*
 * Groups node, link and misc header maps, each keyed by Pair, with the per-type calculation
 * counts.
 */
using System.Collections.Generic;

using Syrofen.Support.Support;

namespace Syrofen.Calculations.HHSolver.Domain
{
	public interface IDataConfiguration
	{
		IDictionary<Pair, IDataHeader> NodeMap
		{
			get;
		}
		IDictionary<Pair, IDataHeader> LinkMap
		{
			get;
		}
		IDictionary<Pair, IDataHeader> MiscMap
		{
			get;
		}

		ICalculationTypeConfiguration CalculationTypeConfiguration
		{
			get;
		}
	}
}
