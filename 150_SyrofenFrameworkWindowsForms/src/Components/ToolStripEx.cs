/*
 * Lets a click on a tool strip in an inactive window both activate the window and reach the
 * clicked item, by rewriting the mouse-activation reply.
 */
using System;
using System.Windows.Forms;
using System.Security.Permissions;

namespace Syrofen.Framework.Windows.Forms.Components
{
    public class ToolStripEx : ToolStrip
    {
        private const int WM_MOUSEACTIVATE = 0x21;
        private const int MA_ACTIVATE = 1;
        private const int MA_ACTIVATEANDEAT = 2;

        public ToolStripEx() : base()
        {
        }

        public ToolStripEx(params ToolStripItem[] items) : base(items)
        {
        }

        protected override void WndProc(ref Message m)
        {
            base.WndProc(ref m);
            // MA_ACTIVATEANDEAT activates the window and discards the click, while MA_ACTIVATE
            // activates it and passes the click on.
            if (m.Msg == WM_MOUSEACTIVATE && m.Result == new IntPtr(MA_ACTIVATEANDEAT))
            {
                m.Result = new IntPtr(MA_ACTIVATE);
            }
        }
    }
}
