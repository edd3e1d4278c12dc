/*
 * An empty UserControl with a fixed ProgId and GUID; its constructor adds no children, so it shows
 * a blank surface.
 */
using System;

using System.Windows.Forms;
using System.Runtime.InteropServices;

using Syrofen.Drawing.Control.Components;
using Microsoft.Win32;

namespace Syrofen.ComInterop
{
    [ProgId("Syrofen.SyrofenFlushingControl"),
    Guid("74EBF679-9477-42b0-883B-1B897C58FBCF")]
    public class FlushingControlCcw : UserControl, System.IDisposable
    {

        public FlushingControlCcw()
        {
        }
    }
}
