using System;
using System.Runtime.InteropServices;

namespace Syrofen.LicensingFacade
{
	/// <summary>
	/// A copy of a managed string in unmanaged memory, for the native license client that takes an
	/// LPCTSTR. It lives until Dispose.
	/// </summary>
	internal class UnmanagedString : IDisposable
	{
		private bool	m_boolDisposed;
		private IntPtr	m_intptr;

		public UnmanagedString(string apstring)
		{
			m_boolDisposed = false;
			// A null input leaves a zero pointer, so the callee gets a null string.
			m_intptr = (apstring != null) ? Marshal.StringToHGlobalUni(apstring) : IntPtr.Zero;
		}

		public IntPtr ToLPCTSTR()
		{
			return m_intptr;
		}

		public virtual void Dispose()
		{
			if (m_boolDisposed == false)
			{
				if (m_intptr != IntPtr.Zero)
				{
					Marshal.FreeHGlobal(m_intptr);
					m_intptr = IntPtr.Zero;
				}
				m_boolDisposed = true;
			}
		}
	}
}
