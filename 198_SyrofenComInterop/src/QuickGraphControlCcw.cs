using System;

using System.Windows.Forms;

using Syrofen.Drawing.Control.Components;
using Microsoft.Win32;

namespace Syrofen.ComInterop
{
    /// <summary>
    /// Has no ProgId or Guid attribute and no content, so nothing here registers or docks a panel.
    /// </summary>
    public class QuickGraphControlCcw : UserControl, System.IDisposable
    {
        public QuickGraphControlCcw()
        {
        }
    }
}
