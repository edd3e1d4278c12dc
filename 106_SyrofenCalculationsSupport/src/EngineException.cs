using System;

using Syrofen.Support;
using Syrofen.Support.User;

namespace Syrofen.Calculations.Support
{
	/// <summary>
	/// A cancel exception thrown when the user elects to cancel an engine run. Derived from Exception.
	/// </summary>
	public sealed class EngineCancelException : Exception
	{
		/// <summary>
		/// Ctor. Should only accept strings because message will be displayed to user.
		/// </summary>
		/// <param name="exceptionText"></param>
		public EngineCancelException(string exceptionText) : base(exceptionText) { }
	}

	/// <summary>
	/// A fatal error exception thrown when a fatal error is encountered by an engine. Derived from Exception.
	/// </summary>
	public sealed class EngineFatalErrorException : Exception
	{
		/// <summary>
		/// These are the notifications carried to whoever handles the failure. The array reference
		/// is kept as given.
		/// </summary>
		private IUserNotification[] m_userNotifications;

		/// <summary>
		/// Ctor.
		/// </summary>
		/// <param name="userNotifications"></param>
		public EngineFatalErrorException(params IUserNotification[] userNotifications)
		{
			m_userNotifications = userNotifications;
		}

		/// <summary>
		/// A fatal error whose notifications the engine has already recorded in its messages.
		/// </summary>
		public EngineFatalErrorException() : this(new IUserNotification[0]) { }

		/// <summary>
		/// Returns the user notifications.
		/// </summary>
		public IUserNotification[] UserNotifications
		{
			get { return m_userNotifications; }
		}
	}
}
