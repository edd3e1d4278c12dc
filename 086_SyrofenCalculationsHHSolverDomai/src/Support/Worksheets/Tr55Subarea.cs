/*
 * Stores one TR55 subarea: a description, area, CN, Tc and Tt, all fixed by the constructor and
 * read-only afterward.
 */
namespace Syrofen.Calculations.HHSolver.Domain.Support.Worksheets
{
	public class Tr55Subarea : ITr55Subarea
	{
		#region Constructor

		public Tr55Subarea(string descr, double area, double cn, double tc, double tt)
		{
			Description = descr;
			Area = area;
			CN = cn;
			Tc = tc;
			Tt = tt;
		}

		#endregion

		#region Properties

		public string Description { get; private set; }
		public double Area { get; private set; }
		public double CN { get; private set; }
		public double Tc { get; private set; }
		public double Tt { get; private set; }

		#endregion
	}
}
