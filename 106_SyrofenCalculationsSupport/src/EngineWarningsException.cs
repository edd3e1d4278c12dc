/*
 * An exception carrying an array of warning notifications, which UserNotifications returns
 * unchanged.
 */
using System;
using Syrofen.Support.User;

namespace Syrofen.Calculations.Support
{
	public sealed class EngineWarningsException : Exception
	{
		#region Private Data

		private IUserNotification[] m_userNotifications;

		#endregion

		#region Constructor

		public EngineWarningsException( IUserNotification[] userNotifications )
		{
			m_userNotifications = userNotifications;
		}

		#endregion

		#region Public Properties

		public IUserNotification[] UserNotifications
		{
			get { return m_userNotifications; }
		}

		#endregion
	}
}
