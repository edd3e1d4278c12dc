using System;
using System.Drawing;
using System.Runtime.InteropServices;

namespace Syrofen.Support.Win32Api
{
	/// <summary>
	/// Entry points of gdi32.dll used by the program.
	/// </summary>
	public static class Gdi32Dll
	{
		public enum DeviceCapability
		{
			HorizontSize = 4,
			VerticalSize = 6,
			HorizontRes = 8,
			VerticalRes = 10,
		}

		public enum MixMode
		{
			XOR_PEN = 7,
		}

		public enum PenStyle
		{
			DOT = 2,
		}

		public enum StockObjectType
		{
			HOLLOW_BRUSH = 5,
		}

		[Flags]
		public enum GCPFlags : uint
		{
			GCP_REORDER = 0x00000002,
			FLI_GLYPHS = 0x00040000,
		}

		/// <summary>
		/// The GCP_RESULTS structure of GetCharacterPlacementW.
		/// </summary>
		[StructLayout(LayoutKind.Sequential)]
		public struct GCPResults
		{
			public int StructSize;
			public IntPtr OutString;
			public IntPtr Order;
			public IntPtr Dx;
			public IntPtr CaretPos;
			public IntPtr Class;
			public IntPtr Glyphs;
			public int GlyphCount;
			public int MaxFit;
		}

		/// <summary>
		/// The font measures of the TEXTMETRIC structure that the canvas driver reads, in device
		/// pixels: Height is the ascent and descent, InternalLeading the part of it above the em.
		/// </summary>
		public struct TextMetric
		{
			public int Height;
			public int Ascent;
			public int InternalLeading;
		}

		[DllImport("gdi32.dll")]
		public static extern int SaveDC(IntPtr hdc);

		[DllImport("gdi32.dll")]
		public static extern bool RestoreDC(IntPtr hdc, int nSavedDC);

		[DllImport("gdi32.dll")]
		public static extern GCPFlags GetFontLanguageInfo(IntPtr hdc);

		[DllImport("gdi32.dll", CharSet = CharSet.Unicode)]
		public static extern uint GetCharacterPlacementW(IntPtr hdc, string lpString, int nCount, int nMaxExtent, ref GCPResults lpResults, uint dwFlags);

		[DllImport("gdi32.dll")]
		public static extern int GetDeviceCaps(IntPtr hdc, DeviceCapability nIndex);

		[DllImport("gdi32.dll")]
		public static extern MixMode SetROP2(IntPtr hdc, MixMode fnDrawMode);

		[DllImport("gdi32.dll")]
		public static extern IntPtr CreatePen(PenStyle fnPenStyle, int nWidth, int crColor);

		[DllImport("gdi32.dll")]
		public static extern IntPtr SelectObject(IntPtr hdc, IntPtr hgdiobj);

		[DllImport("gdi32.dll")]
		public static extern IntPtr GetStockObject(StockObjectType fnObject);

		[DllImport("gdi32.dll")]
		public static extern bool DeleteObject(IntPtr hObject);

		[DllImport("gdi32.dll")]
		public static extern bool Rectangle(IntPtr hdc, int nLeftRect, int nTopRect, int nRightRect, int nBottomRect);

		[DllImport("gdi32.dll")]
		public static extern bool MoveToEx(IntPtr hdc, int x, int y, out Point lpPoint);

		[DllImport("gdi32.dll")]
		public static extern bool LineTo(IntPtr hdc, int nXEnd, int nYEnd);
	}
}
