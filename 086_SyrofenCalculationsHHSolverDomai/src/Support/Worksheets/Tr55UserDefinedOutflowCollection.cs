/*
 * A list of user-defined TR55 outflows whose two-argument Add wraps a frequency and flow in a new
 * entry and appends it.
 */
using System.Collections.Generic;

namespace Syrofen.Calculations.HHSolver.Domain.Support.Worksheets
{
	public class Tr55UserDefinedOutflowCollection : List<ITr55UserDefinedOutflow>, ITr55UserDefinedOutflowCollection
	{
		#region Constructor

		public Tr55UserDefinedOutflowCollection() {}

		#endregion

		#region Methods

		public void Add(double frequency, double flow)
		{
			this.Add(new Tr55UserDefinedOutflow(frequency, flow));
		}

		#endregion
	}
}
