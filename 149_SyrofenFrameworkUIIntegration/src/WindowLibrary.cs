/*
 * Win32 helpers for the application's windows: they convert the cursor position to client
 * coordinates, show a window's system menu and send the chosen command, set or clear style bits,
 * make a window layered and transparent, turn off DWM non-client rendering, and map a non-client
 * area position to a hit-test code. A second group hides and restores the application's top-level
 * windows. GetAllTopLevelWindowHandles fills the static WindowHandles list through the EnumWindow
 * callback, and IsWindowHandlePartOfThisApplication then climbs owner and parent links to see
 * whether a window leads to the given form. The list that HideAllVisibleWindows returns is the
 * input RestoreWindows expects.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;
using Syrofen.Support.Win32Api;
using Point=System.Windows.Point;

namespace Syrofen.Framework.UI.Integration
{
	//////////////////////////////////////////////////////////////////////

	internal sealed class WindowLibrary
	{
		/// <summary>
		/// The private constructor prevents instances; every member is static.
		/// </summary>
		private WindowLibrary() {}

		//////////////////////////////////////////////////////////////////////

		internal static System.Drawing.Point GetClientCursorPosition(System.Windows.Forms.Control control)
		{
			System.Drawing.Point screenPoint = System.Windows.Forms.Cursor.Position;
			// Cursor.Position is in screen pixels; PointToClient turns it into coordinates
			// relative to the control's client area.
			return control.PointToClient(screenPoint);
		}

		internal static System.Windows.Point GetClientCursorPosition(System.Windows.Media.Visual visual)
		{
			System.Drawing.Point screenPoint = System.Windows.Forms.Cursor.Position;
			// The screen point is converted to a WPF Point before PointFromScreen maps it into the
			// visual's coordinate space; WPF requires the visual to be connected to a presentation
			// source for this call.
			return visual.PointFromScreen(GeometryLibrary.GetWindowsPoint(screenPoint));
		}

		internal static void OpenSystemMenu(IntPtr windowHandle)
		{
			System.Drawing.Point point = System.Windows.Forms.Cursor.Position;
			// Opens the menu at the current cursor position.
			OpenSystemMenu(windowHandle, point);
		}

		internal static void OpenSystemMenu(System.IntPtr windowHandle, System.Drawing.Point screenPosition)
		{
			IntPtr hMenu = Win32Library.GetSystemMenu(windowHandle, false);
			// The menu is set up before display so its enabled, grayed and default items match the
			// window's current placement.
			ConfigureSystemMenu(windowHandle, hMenu);
			uint dropDownFlag = (uint)Win32Library.GetSystemMetrics(Win32Library.SystemMetric.SM_MENUDROPALIGNMENT);
			// With the TPM_RETURNCMD flag the selected command id is returned rather than posted,
			// which is why it is forwarded as WM_SYSCOMMAND on the next line; the drop-alignment
			// metric is ORed into the flags.
			int cmd = Win32Library.TrackPopupMenu(hMenu, 256u | dropDownFlag, screenPosition.X, screenPosition.Y, 0, windowHandle, IntPtr.Zero); // TPM_RETURNCMD
			User32Dll.SendMessage(windowHandle, 274u, (IntPtr)cmd, IntPtr.Zero); // WM_SYSCOMMAND
		}

		internal static void AddWindowStyle(System.IntPtr windowHandle, int styleFlagToAdd)
		{
			var oldStyle = User32Dll.GetWindowLong(windowHandle, -16); // GWL_STYLE
			// OR sets only the requested bits and keeps the rest: old 0x0006 with 0x0001 added
			// gives 0x0007, and adding a bit already set leaves the value unchanged.
			var newStyle = oldStyle | styleFlagToAdd;
			User32Dll.SetWindowLong(windowHandle, -16, newStyle);
		}

		internal static void RemoveWindowStyle(System.IntPtr windowHandle, int styleFlagToRemove)
		{
			var oldStyle = User32Dll.GetWindowLong(windowHandle, -16); // GWL_STYLE
			// AND with the complement clears only the requested bits: old 0x0007 with 0x0002
			// removed gives 0x0005.
			var newStyle = oldStyle & (~styleFlagToRemove);
			User32Dll.SetWindowLong(windowHandle, -16, newStyle);
		}

		internal static void AddExtendedWindowStyle(System.IntPtr windowHandle, int extendedStyleFlagToAdd)
		{
			var oldStyle = User32Dll.GetWindowLong(windowHandle, -20); // GWL_EXSTYLE
			// Same read-modify-write as AddWindowStyle, applied to the extended style index.
			var newStyle = oldStyle | extendedStyleFlagToAdd;
			User32Dll.SetWindowLong(windowHandle, -20, newStyle);
		}

		internal static void RemoveExtendedWindowStyle(IntPtr windowHandle, int extendedStyleFlagToRemove)
		{
			var oldStyle = User32Dll.GetWindowLong(windowHandle, -20); // GWL_EXSTYLE
			var newStyle = oldStyle & (~extendedStyleFlagToRemove);
			User32Dll.SetWindowLong(windowHandle, -20, newStyle);
		}

		internal static void MakeWindowTransparent(System.IntPtr windowHandle, bool transparentToMessages)
		{
			// The layered style is set before SetWindowTransparency runs; transparentToMessages is
			// passed through unchanged.
			AddExtendedWindowStyle(windowHandle, 0x80000); // WS_EX_LAYERED
			Win32Library.SetWindowTransparency(windowHandle, true, transparentToMessages);
		}

		internal static void RemoveWindowGlass(IntPtr windowHandle)
		{
			int policyValue = 1; // DWMNCRP_DISABLED
			int cbAttribute = 4; // sizeof(DWORD)
			// The policy value is passed by reference so the native call reads it as a DWORD.
			Win32Library.DwmSetWindowAttribute(windowHandle, Win32Library.DWMWINDOWATTRIBUTE.DWMWA_NCRENDERING_POLICY, ref policyValue, cbAttribute);
		}

		internal static int GetNonClientHitTestConstant(MouseNonClientAreaPosition mouseNonClientAreaPosition)
		{
			// Each case maps to a WM_NCHITTEST result code; any other enum value returns
			// Int32.MinValue, which matches none of the codes listed here, so callers can tell the
			// position was not mapped.
			switch (mouseNonClientAreaPosition)
			{
				case MouseNonClientAreaPosition.TopLeft:
					return 13; //HTTOPLEFT;
				case MouseNonClientAreaPosition.Top:
					return 12; // HTTOP;
				case MouseNonClientAreaPosition.TopRight:
					return 14; // HTTOPRIGHT;
				case MouseNonClientAreaPosition.Left:
					return 10; // HTLEFT;
				case MouseNonClientAreaPosition.Right:
					return 11; // HTRIGHT;
				case MouseNonClientAreaPosition.BottomLeft:
					return 16; // HTBOTTOMLEFT;
				case MouseNonClientAreaPosition.Bottom:
					return 15; // HTBOTTOM;
				case MouseNonClientAreaPosition.BottomRight:
					return 17; // HTBOTTOMRIGHT;
				case MouseNonClientAreaPosition.TitleBar:
					return 2; // HTCAPTION;
				case MouseNonClientAreaPosition.SystemMenu:
					return 3; // HTSYSMENU;
				default:
					return Int32.MinValue;
			}
		}

		//////////////////////////////////////////////////////////////////////

		/// <summary>
		/// Hides all visible (or iconified) top level windows owned by this application.
		/// Returned collection can be passed to 'RestoreWindows' to return windows to original display state.
		/// </summary>
		/// <param name="parentFormHandle">The handle of the current form.</param>
		internal static IList<IntPtr> HideAllVisibleWindows(IntPtr parentFormHandle)
		{
			// The handle list is a snapshot; windows created after enumeration are not hidden.
			IList<IntPtr> windowHandles = GetAllTopLevelWindowHandles();

			IList<IntPtr> visibleWindowHandles = new List<IntPtr>();
			foreach (IntPtr windowHandle in windowHandles)
			{
				// Ignore invisible windows that are not iconified
				if (User32Dll.IsWindowVisible(windowHandle) || User32Dll.IsIconic(windowHandle))
				{
					// The form's own handle is treated like any other window: it is hidden only if
					// its owner or parent chain leads to parentFormHandle.
					if (IsWindowHandlePartOfThisApplication(parentFormHandle, windowHandle))
					{
						User32Dll.ShowWindow(windowHandle, 0); // SW_HIDE
						visibleWindowHandles.Add(windowHandle);
					}
				}
			}
			// Handles are kept in EnumWindows order, which RestoreWindows replays in reverse.
			return visibleWindowHandles;
		}

		/// <summary>
		/// Returns windows to original visible/iconified state.
		/// It is assumed that the original window state was captured
		/// in 'HideAllVisibleWindows' so we can safely try show the windows.
		/// </summary>
		/// <param name="windowHandles">The window handles.</param>
		internal static void RestoreWindows(IList<IntPtr> windowHandles)
		{
			// Walk list backwards to preserve Z-Order
			for (int i = windowHandles.Count - 1; i >= 0; i--)
			{
				// SW_SHOW displays and activates each window; going backwards means the first
				// handle in the list is shown last.
				User32Dll.ShowWindow(windowHandles[i], 5); // SW_SHOW
			}
		}

		/// <summary>
		/// Finds the current foreground window and determines whether it is part of this
		/// application (either the form, a dialog (owned by the form), or a popup (owned by the form)).
		/// </summary>
		/// <param name="parentFormHandle">The handle of the current form.</param>
		internal static bool GetIsForegroundWindowFromThisApplication(IntPtr parentFormHandle)
		{
			IntPtr foregroundWindowHandle = User32Dll.GetForegroundWindow();
			// When the form itself is in the foreground, true is returned without enumerating
			// windows.
			if (foregroundWindowHandle == parentFormHandle)
			{
				return true;
			}

			// A foreground window that is not among the enumerated top-level windows makes the
			// method return false.
			IList<IntPtr> windowHandles = GetAllTopLevelWindowHandles();
			foreach (IntPtr windowHandle in windowHandles)
			{
				if (windowHandle == foregroundWindowHandle)
				{
					return IsWindowHandlePartOfThisApplication(parentFormHandle, windowHandle);
				}
			}
			return false;
		}

		/// <summary>
		/// Each step moves to the owner, or to the parent when there is no owner, and returns true
		/// as soon as a step lands on parentFormHandle; a zero handle ends the walk with false.
		/// windowHandle itself is never compared, only its ancestors. Example: dialog D owned by
		/// popup P owned by form F goes D to P to F and returns true on the second step.
		/// </summary>
		internal static bool IsWindowHandlePartOfThisApplication(IntPtr parentFormHandle, IntPtr windowHandle)
		{
			IntPtr handle = windowHandle;
			IntPtr lastHandle = IntPtr.Zero;
			while (handle != IntPtr.Zero)
			{
				// Check owner
				lastHandle = GetWindowOwner(handle);
				if (lastHandle == IntPtr.Zero)
				{
					// Check parent
					lastHandle = GetWindowParent(handle);
				}
				if (lastHandle == parentFormHandle)
				{
					return true;
				}
				else
				{
					handle = lastHandle;
				}
			}
			return false;
		}

		private static IntPtr GetWindowOwner(IntPtr windowHandle)
		{
			return User32Dll.GetWindow(windowHandle, 4u); // GW_OWNER
		}

		private static IntPtr GetWindowParent(IntPtr windowHandle)
		{
			return Win32Library.GetParent(windowHandle);
		}

		private static void ConfigureSystemMenu(IntPtr windowHandle, IntPtr hMenu)
		{
			Win32Library.MENUITEMINFO menuInfo = new Win32Library.MENUITEMINFO();
			menuInfo.cbSize = (uint)Marshal.SizeOf(typeof(Win32Library.MENUITEMINFO));
			// Only fState is applied because the mask covers state alone, so the same structure
			// can be reused below just by changing fState.
			menuInfo.fMask = 1u; // MIIM_STATE
			menuInfo.fType = 0u; // MFT_STRING
			menuInfo.fState = 0u; // enabled

			// All five commands are re-enabled first, so grayed states from an earlier opening do
			// not carry over.
			Win32Library.SetMenuItemInfo(hMenu, 61440u, false, ref menuInfo); // SC_SIZE
			Win32Library.SetMenuItemInfo(hMenu, 61728u, false, ref menuInfo); // SC_RESTORE
			Win32Library.SetMenuItemInfo(hMenu, 61456u, false, ref menuInfo); // SC_MOVE
			Win32Library.SetMenuItemInfo(hMenu, 61488u, false, ref menuInfo); // SC_MAXIMIZE
			Win32Library.SetMenuItemInfo(hMenu, 61472u, false, ref menuInfo); // SC_MINIMIZE

			Win32Library.WINDOWPLACEMENT placement = Win32Library.GetWindowPlacement(windowHandle);

			menuInfo.fState = 1u; // grayed
			// Command ids are passed with fByPosition false. Example: a maximized window grays
			// Size, Move and Maximize and makes Close the default. Any showCmd not listed leaves
			// every item enabled and the default item unchanged.
			switch (placement.showCmd)
			{
				case 1: // SW_SHOWNORMAL
					Win32Library.SetMenuItemInfo(hMenu, 61728u, false, ref menuInfo); // SC_RESTORE
					Win32Library.SetMenuDefaultItem(hMenu, 61536u, false); // SC_CLOSE
					break;
				case 2: // SW_SHOWMINIMIZED
					Win32Library.SetMenuItemInfo(hMenu, 61472u, false, ref menuInfo); // SC_MINIMIZE
					Win32Library.SetMenuDefaultItem(hMenu, 61728u, false); // SC_RESTORE
					break;
				case 3: // SW_SHOWMAXIMIZED
					Win32Library.SetMenuItemInfo(hMenu, 61440u, false, ref menuInfo); // SC_SIZE
					Win32Library.SetMenuItemInfo(hMenu, 61456u, false, ref menuInfo); // SC_MOVE
					Win32Library.SetMenuItemInfo(hMenu, 61488u, false, ref menuInfo); // SC_MAXIMIZE
					Win32Library.SetMenuDefaultItem(hMenu, 61536u, false); // SC_CLOSE
					break;
				default:
					break;
			}
		}

		private static IList<IntPtr> GetAllTopLevelWindowHandles()
		{
			// Each call replaces WindowHandles with a new list, so a list returned earlier is not
			// changed by later enumerations.
			WindowHandles = new List<IntPtr>();
			// EnumWindows calls EnumWindow once for each top-level window before returning, so the
			// list is complete when it is returned.
			Win32Library.EnumWindows(new Win32Library.EnumWindowsProc(EnumWindow), IntPtr.Zero);
			return WindowHandles;
		}

		private static bool EnumWindow(IntPtr hWnd, IntPtr lParam)
		{
			// Returning true tells EnumWindows to continue to the next window; lParam is not used.
			WindowHandles.Add(hWnd);
			return true;
		}

		/// <summary>
		/// Static storage shared by GetAllTopLevelWindowHandles and the EnumWindow callback, which
		/// cannot return values any other way.
		/// </summary>
		private static IList<IntPtr> WindowHandles { get; set; }
	}
}
