/*
 * A time of concentration method whose Tc value is entered directly and can be set.
 */
#region Using Directives


#endregion

namespace Syrofen.Calculations.HHSolver.Domain
{
	public interface IUserDefinedTcMethod : ITcMethod
	{
		double Tc { get; set; }
	}
}
