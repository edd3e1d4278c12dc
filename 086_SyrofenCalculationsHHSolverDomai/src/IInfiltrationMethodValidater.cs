using Syrofen.Support.User;

namespace Syrofen.Calculations.HHSolver.Domain
{
	/// <summary>
	/// For internal use only.  This interface is subject to change without warning.
	/// </summary>
	public interface IInfiltrationMethodValidater
	{
		/// <summary>
		/// Validates infiltration method settings.
		/// </summary>
		/// <param name="elementID"></param>
		/// <param name="scenarioID"></param>
		/// <returns></returns>
		IUserNotification[] Validate( int elementID, int scenarioID );
	}
}
