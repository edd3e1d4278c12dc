/*
 * Copies a managed string into a Unicode buffer on the unmanaged global heap and frees it on
 * Dispose. A null string becomes a zero pointer, and repeated Dispose calls free the buffer only
 * once.
 */
using System;
using System.Runtime.InteropServices;

namespace Syrofen.ProjectWiseFacade
{
	internal partial class UnmanagedString : IDisposable
	{
		private bool	m_boolDisposed;
		private IntPtr	m_intptr;

		public unsafe UnmanagedString(string apstring)
		{
			m_boolDisposed = false;
			if (apstring != null)
			{
				m_intptr = new System.IntPtr(Marshal.StringToHGlobalUni(apstring).ToPointer());
			}
			else
			{
				m_intptr = IntPtr.Zero;
			}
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
