/*
 * Wraps a raw window handle as an IWin32Window so that a window not created by Windows Forms can
 * be passed where an owner window is expected.
 */
using System;
using System.Windows.Forms;

namespace Syrofen.Framework.Windows.Forms.Support
{
  public class UnmanagedWin32Window : IWin32Window
  {
    #region Construction

    public UnmanagedWin32Window(IntPtr handle)
    {
      this.m_hwnd = handle;
    }
    #endregion

    #region IWin32Window Members

    public IntPtr Handle
    {
      get { return this.m_hwnd; }
    }
    #endregion

    #region Private Members

    IntPtr m_hwnd;
    #endregion
  }
}
