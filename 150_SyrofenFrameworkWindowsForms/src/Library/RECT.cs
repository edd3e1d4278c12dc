/*
 * Sequential-layout Win32 RECT and POINT structs for native calls; RECT stores edges and derives
 * its Location and Size from them.
 */
using System.Drawing;
using System.Runtime.InteropServices;

namespace Syrofen.Framework.Windows.Forms.Library
{
	/// <summary>
	/// The Win32 RECT structure.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct RECT
	{
		public int Left;
		public int Top;
		public int Right;
		public int Bottom;

		public RECT(int aleft, int atop, int aright, int abottom)
		{
			Left = aleft;
			Top = atop;
			Right = aright;
			Bottom = abottom;
		}

		public Point Location
		{
			get { return new Point(Left, Top); }
		}

		public Size Size
		{
			// Width is right minus left and height is bottom minus top, e.g. (10, 20, 110, 70)
			// gives 100 by 50.
			get { return new Size(Right - Left, Bottom - Top); }
		}
	}

	/// <summary>
	/// The Win32 POINT structure.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct POINT
	{
		public int X;
		public int Y;
	}
}
