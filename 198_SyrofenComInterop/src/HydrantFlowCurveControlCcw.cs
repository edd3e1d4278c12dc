/*
 * Declares a COM-visible control with its own ProgId and GUID whose constructor is empty, so it
 * hosts nothing and writes no registry entries itself.
 */
using System;

using System.Windows.Forms;
using System.Runtime.InteropServices;

using Syrofen.Drawing.Control.Components;
using Microsoft.Win32;

namespace Syrofen.ComInterop
{
    [ProgId("Syrofen.SyrofenHydrantFlowCurveUserControl"),
    Guid("82F401A1-DD67-4c15-A62D-A165F1DDB559")]
    public class HydrantFlowCurveControlCcw : UserControl, System.IDisposable
    {
        public HydrantFlowCurveControlCcw()
        {
        }

    }
}
