/*
 * Declares the user32, kernel32 and dwmapi entry points and structures the ribbon's windows need.
 * It wraps three calls that need setup: SetKeyboardHook supplies the module handle,
 * GetWindowPlacement fills in the structure size, and SetWindowTransparency combines the alpha
 * value with an extended style bit. Other classes call the internal imports directly.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace Syrofen.Framework.UI.Integration
{
	/// <summary>
	/// The user32 and dwmapi calls of the ribbon host and its windows: the low-level keyboard hook,
	/// the system menu, window placement and enumeration, layered windows and the glass frame.
	/// </summary>
	internal static class Win32Library
	{
		private const int WH_KEYBOARD_LL = 13;
		private const int GWL_EXSTYLE = -20;
		private const int WS_EX_TRANSPARENT = 0x20;
		private const uint LWA_ALPHA = 0x2;

		/// <summary>
		/// The native side keeps only a function pointer to this delegate, so the caller must hold
		/// a reference to it for as long as the hook stays installed.
		/// </summary>
		internal delegate IntPtr LowLevelKeyboardProcDelegate(int nCode, IntPtr wParam, IntPtr lParam);

		/// <summary>
		/// Returning true continues the enumeration; returning false stops it.
		/// </summary>
		internal delegate bool EnumWindowsProc(IntPtr hWnd, IntPtr lParam);

		internal enum SystemMetric
		{
			/// <summary>
			/// Nonzero when pop-up menus are right-aligned to their item.
			/// </summary>
			SM_MENUDROPALIGNMENT = 40
		}

		internal enum DWMWINDOWATTRIBUTE
		{
			DWMWA_NCRENDERING_ENABLED = 1,
			DWMWA_NCRENDERING_POLICY = 2
		}

		/// <summary>
		/// Matches the native layout that a low-level hook's lParam points to. dwExtraInfo is
		/// pointer-sized, so it is a UIntPtr.
		/// </summary>
		[StructLayout(LayoutKind.Sequential)]
		internal struct KBDLLHOOKSTRUCT
		{
			public uint vkCode;
			public uint scanCode;
			public uint flags;
			public uint time;
			public UIntPtr dwExtraInfo;
		}

		/// <summary>
		/// cbSize must hold Marshal.SizeOf of this struct before SetMenuItemInfo is called. fMask
		/// selects which of the other fields are read.
		/// </summary>
		[StructLayout(LayoutKind.Sequential)]
		internal struct MENUITEMINFO
		{
			public uint cbSize;
			public uint fMask;
			public uint fType;
			public uint fState;
			public uint wID;
			public IntPtr hSubMenu;
			public IntPtr hbmpChecked;
			public IntPtr hbmpUnchecked;
			public IntPtr dwItemData;
			public IntPtr dwTypeData;
			public uint cch;
			public IntPtr hbmpItem;
		}

		/// <summary>
		/// The native RECT is spelled out as four ints in left, top, right, bottom order, keeping
		/// the sequential layout identical.
		/// </summary>
		[StructLayout(LayoutKind.Sequential)]
		internal struct WINDOWPLACEMENT
		{
			public int length;
			public int flags;
			public int showCmd;
			public POINT ptMinPosition;
			public POINT ptMaxPosition;
			public int rcLeft;
			public int rcTop;
			public int rcRight;
			public int rcBottom;
		}

		/// <summary>
		/// Private: reached only through SetKeyboardHook.
		/// </summary>
		[DllImport("user32.dll", SetLastError = true)]
		private static extern IntPtr SetWindowsHookEx(int idHook, LowLevelKeyboardProcDelegate lpfn, IntPtr hMod, uint dwThreadId);

		[DllImport("user32.dll", SetLastError = true)]
		internal static extern bool UnhookWindowsHookEx(IntPtr hhk);

		/// <summary>
		/// A hook procedure passes each event on through this call so that later hooks still
		/// receive it.
		/// </summary>
		[DllImport("user32.dll")]
		internal static extern IntPtr CallNextHookEx(IntPtr hhk, int nCode, IntPtr wParam, IntPtr lParam);

		[DllImport("kernel32.dll", CharSet = CharSet.Unicode)]
		private static extern IntPtr GetModuleHandle(string lpModuleName);

		[DllImport("user32.dll")]
		internal static extern IntPtr GetSystemMenu(IntPtr hWnd, bool bRevert);

		[DllImport("user32.dll")]
		internal static extern int GetSystemMetrics(SystemMetric smIndex);

		[DllImport("user32.dll")]
		internal static extern int TrackPopupMenu(IntPtr hMenu, uint uFlags, int x, int y, int nReserved, IntPtr hWnd, IntPtr prcRect);

		[DllImport("user32.dll")]
		internal static extern bool SetMenuItemInfo(IntPtr hMenu, uint uItem, bool fByPosition, ref MENUITEMINFO lpmii);

		[DllImport("user32.dll")]
		internal static extern bool SetMenuDefaultItem(IntPtr hMenu, uint uItem, bool fByPos);

		[DllImport("user32.dll")]
		internal static extern IntPtr GetParent(IntPtr hWnd);

		[DllImport("user32.dll")]
		internal static extern bool EnumWindows(EnumWindowsProc lpEnumFunc, IntPtr lParam);

		[DllImport("user32.dll", EntryPoint = "GetWindowPlacement")]
		private static extern bool GetWindowPlacementNative(IntPtr hWnd, ref WINDOWPLACEMENT lpwndpl);

		[DllImport("user32.dll")]
		private static extern bool SetLayeredWindowAttributes(IntPtr hwnd, uint crKey, byte bAlpha, uint dwFlags);

		[DllImport("user32.dll")]
		private static extern int GetWindowLong(IntPtr hWnd, int nIndex);

		[DllImport("user32.dll")]
		private static extern int SetWindowLong(IntPtr hWnd, int nIndex, int dwNewLong);

		[DllImport("dwmapi.dll")]
		internal static extern int DwmSetWindowAttribute(IntPtr hwnd, DWMWINDOWATTRIBUTE dwAttribute, ref int pvAttribute, int cbAttribute);

		/// <summary>
		/// Installs a low-level keyboard hook for the whole desktop, run on this thread.
		/// </summary>
		internal static IntPtr SetKeyboardHook(LowLevelKeyboardProcDelegate proc)
		{
			// The handle of the main executable's module is passed as hMod. Thread id 0 makes the
			// hook global. A zero result means installation failed; because SetLastError is set,
			// Marshal.GetLastWin32Error gives the reason.
			using (ProcessModule module = Process.GetCurrentProcess().MainModule)
			{
				return SetWindowsHookEx(WH_KEYBOARD_LL, proc, GetModuleHandle(module.ModuleName), 0);
			}
		}

		internal static WINDOWPLACEMENT GetWindowPlacement(IntPtr hWnd)
		{
			WINDOWPLACEMENT placement = new WINDOWPLACEMENT();
			// The native call requires length to hold the structure's size before it fills the
			// rest.
			placement.length = Marshal.SizeOf(typeof(WINDOWPLACEMENT));
			GetWindowPlacementNative(hWnd, ref placement);
			return placement;
		}

		/// <summary>
		/// Makes a layered window see-through (all but invisible, yet still hit by the mouse) or
		/// opaque again; transparent to messages, mouse input passes through it as well.
		/// </summary>
		internal static void SetWindowTransparency(IntPtr hWnd, bool transparent, bool transparentToMessages)
		{
			// Alpha 1 of 255 leaves the window almost invisible, and 255 makes it opaque. crKey is
			// ignored because only LWA_ALPHA is passed. The call works only on a window that has
			// the layered style.
			SetLayeredWindowAttributes(hWnd, 0, transparent ? (byte)1 : (byte)255, LWA_ALPHA);

			int exStyle = GetWindowLong(hWnd, GWL_EXSTYLE);
			// Read, modify, write keeps the other extended-style bits. For example, 0x80000
			// becomes 0x80020 when the bit is set and returns to 0x80000 when it is cleared.
			exStyle = transparentToMessages ? (exStyle | WS_EX_TRANSPARENT) : (exStyle & ~WS_EX_TRANSPARENT);
			SetWindowLong(hWnd, GWL_EXSTYLE, exStyle);
		}
	}
}
