using System.Collections.Generic;
using Syrofen.Support.User;

namespace Syrofen.Calculations.HHSolver.Domain
{
	/// <summary>
	/// For internal use only.  This interface is subject to change without warning.
	/// </summary>
	public interface IRealTimeKinematicData : IHHElement
	{
		/// <summary>
		/// R, T and K are parallel arrays; Validate fills UserNotifications for the scenario.
		/// </summary>
		double GetFirstNonZeroT();
		double[] GetR();
		double[] GetT();
		double[] GetK();
		bool Validate( int scenarioID );
		IList<IUserNotification> UserNotifications { get; }
	}
}
