/*
 * Declares a 40-byte sequential native C++ value type whose single named field covers eight bytes.
 */
namespace std
{
	using System.Runtime.CompilerServices;
	using System.Runtime.InteropServices;

	[Microsoft.VisualC.MiscellaneousBits(0x40), Microsoft.VisualC.DebugInfoInPDB, NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 40)]
	internal struct d
	{
		private long sk;
	}
}
