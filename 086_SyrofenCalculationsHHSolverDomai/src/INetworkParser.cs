using System;
using System.Collections.Generic;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.User;
using Syrofen.Support;
using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Calculations.HHSolver.Domain;

namespace Syrofen.Calculations.HHSolver.Domain
{
	/// <summary>
	/// For internal use only.  This interface is subject to change without warning.
	/// </summary>
	public interface INetworkParser : IDisposable 
	{
		/// <summary>
		/// isValidating lets a caller parse for validation only; UserNotifications collects the
		/// messages that result.
		/// </summary>
		int Parse( bool isValidating );
		/// <summary>
		/// Warnings and errors gathered during Parse.
		/// </summary>
		IList<IUserNotification> UserNotifications { get; }
	}
}
