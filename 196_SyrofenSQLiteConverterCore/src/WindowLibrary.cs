/*
 * Small helpers for window handles passed between components.
 */
using System.Windows.Forms;

namespace Syrofen.SQLiteConverter.Core
{
  public static class WindowLibrary
  {
    public static string GetWindowHandleString(object ownerWindow)
    {
      if (ownerWindow is IWin32Window)
      {
        return ((IWin32Window) ownerWindow).Handle.ToString();
      }
      else
      {
        // Anything that is not a window maps to the handle string "0".
        return "0";
      }
    }

    /// <summary>
    /// Only NativeWindow wrappers release their handle; any other window is left untouched.
    /// </summary>
    public static void Release(IWin32Window window)
    {
      if (! (window is NativeWindow))
      {
        return;
      }

      ((NativeWindow) window).ReleaseHandle();
    }
  }
}
