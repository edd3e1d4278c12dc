/*
 * Concrete curb-opening inlet on grade; every calculation comes from CurbInletOnGradeBase.
 */
using Syrofen.Support.NumericalMethods.RootFinding;

namespace Syrofen.Hydraulics.InletElements
{
	public class CurbInletOnGrade : CurbInletOnGradeBase
	{
		#region Constructors

		public CurbInletOnGrade()
		{
		}

		#endregion // Constructors
	}
}
