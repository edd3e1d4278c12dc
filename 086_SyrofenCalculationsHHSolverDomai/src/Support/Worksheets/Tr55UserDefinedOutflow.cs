/*
 * Stores one user-defined TR55 outflow as a frequency and a flow, both read-only once set by the
 * constructor.
 */
using Syrofen.Calculations.HHSolver.Domain.Support;

namespace Syrofen.Calculations.HHSolver.Domain.Support.Worksheets
{
	public class Tr55UserDefinedOutflow : ITr55UserDefinedOutflow
	{
		#region Constructor

		public Tr55UserDefinedOutflow(double frequency, double flow)
		{
			Frequency = frequency;
			Flow = flow;
		}

		#endregion

		#region Properties

		public double Frequency { get; private set; }
		public double Flow { get; private set; }

		#endregion
	}
}
