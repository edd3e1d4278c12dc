using System.Runtime.InteropServices;

namespace Syrofen.Support.Win32Api
{
	/// <summary>
	/// Entry points of winmm.dll used by the program.
	/// </summary>
	public static class WinmmDll
	{
		[DllImport("winmm.dll")]
		public static extern uint timeGetTime();
	}
}
