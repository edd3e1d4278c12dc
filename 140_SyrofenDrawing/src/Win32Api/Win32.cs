/*
 * Declares direct calls into the Windows GDI for drawing lines with a pen on a device context. By
 * that API's rules, a pen from CreatePen is selected with SelectObject, which returns the previous
 * object. Lines are drawn with MoveToEx and LineTo. The old object should be selected back before
 * the pen is released with DeleteObject.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace Syrofen.Drawing.Win32Api
{
	public class Win32
	{

		/// <summary>
		/// The out parameter receives the previous current position. The call returns false on
		/// failure.
		/// </summary>
		[DllImport("gdi32.dll", CharSet=CharSet.Auto)]
		public static extern bool MoveToEx(IntPtr adc, int ax, int ay, out Point apt);

		[DllImport("gdi32.dll", CharSet=CharSet.Auto)]
		public static extern bool LineTo(IntPtr adc, int ax, int ay);

		[DllImport("gdi32.dll", CharSet=CharSet.Auto)]
		public static extern IntPtr CreatePen(int fnPenStyle, int nWidth, uint crColor);

		[DllImport("gdi32.dll", CharSet=CharSet.Auto)]
		public static extern IntPtr SelectObject(IntPtr hdc, IntPtr hgdiobj);

		[DllImport("gdi32.dll", CharSet=CharSet.Auto)]
		public static extern bool DeleteObject(IntPtr hobject);
	}
}
