/*
 * Declares a 16-byte sequential native C++ value type whose single named field covers eight bytes.
 */
namespace std
{
	using System.Runtime.CompilerServices;
	using System.Runtime.InteropServices;

	[Microsoft.VisualC.MiscellaneousBits(0x41), Microsoft.VisualC.DebugInfoInPDB, NativeCppClass, StructLayout(LayoutKind.Sequential, Size = 16)]
	internal struct _Fac_node
	{
		private long so;
	}
}
