/*
 * Gives the headers read and a queue grouping header lists by CalculationType.
 */
using System.Collections;
using System.Collections.Generic;

using Syrofen.Domain;

namespace Syrofen.Calculations.HHSolver.Domain
{
	public interface IDataHeaderReader
	{
		IList<IDataHeader> Headers 
		{
			get;
		}

		IDictionary<CalculationType, IList<IDataHeader>> DataQueue
		{
			get;
		}
	}
}
