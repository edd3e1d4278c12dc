using System;

namespace Syrofen.ProjectWiseFacade
{
	internal partial class UnmanagedString
	{
		/// <summary>
		/// The native copy as the client API takes it; zero for a null string.
		/// </summary>
		public IntPtr ToLPCTSTR()
		{
			return m_intptr;
		}
	}
}
