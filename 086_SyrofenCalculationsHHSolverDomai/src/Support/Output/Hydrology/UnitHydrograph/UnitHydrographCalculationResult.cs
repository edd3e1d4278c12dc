/*
 * Holds one row of unit hydrograph calculation output as ten read-only numbers set by the
 * constructor; the DebuggerDisplay attribute shows them in the same order in the debugger.
 */
using System.Diagnostics;

namespace Syrofen.Calculations.HHSolver.Domain.Support.Output.Hydrology.UnitHydrograph
{
	[DebuggerDisplay("{StormT}; {Pfract}; {Pi}; {Pa}; {Rap}; {Rip}; {Rai}; {Rii};, {Rwt}; {Qqi}")]
	public class UnitHydrographCalculationResult
	{
		#region Constructor

		/// <summary>
		/// The parameter names match the property names, so each assignment below needs this. to
		/// reach the property instead of the parameter.
		/// </summary>
		public UnitHydrographCalculationResult(double StormT, double Pfract, double Pi, double Pa, double Rap, double Rip,
			double Rai, double Rii, double Rwt, double Qqi)
		{
			this.StormT = StormT;
			this.Pfract = Pfract;
			this.Pi = Pi;
			this.Pa = Pa;
			this.Rap = Rap;
			this.Rip = Rip;
			this.Rai = Rai;
			this.Rii = Rii;
			this.Rwt = Rwt;
			this.Qqi = Qqi;
		}

		#endregion

		#region Properties

		public double StormT { get; private set; }
		public double Pfract { get; private set; }
		public double Pi { get; private set; }
		public double Pa { get; private set; }
		public double Rap { get; private set; }
		public double Rip { get; private set; }
		public double Rai { get; private set; }
		public double Rii { get; private set; }
		public double Rwt { get; private set; }
		public double Qqi { get; private set; }

		#endregion
	}
}
