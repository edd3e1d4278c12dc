using System.Runtime.InteropServices;
using System.Text;

namespace Syrofen.Support.Win32Api
{
	/// <summary>
	/// Entry points of shlwapi.dll (path helpers) used by the program.
	/// </summary>
	public static class ShlwapiDll
	{
		[DllImport("shlwapi.dll", CharSet = CharSet.Unicode)]
		public static extern bool PathCompactPathExW(StringBuilder pszOut, string pszSrc, uint cchMax, uint dwFlags);

		[DllImport("shlwapi.dll", CharSet = CharSet.Unicode)]
		public static extern bool PathIsSameRoot(string pszPath1, string pszPath2);
	}
}
