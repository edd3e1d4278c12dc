/*
 * Event data for a tracking tooltip: an X and Y position fixed at construction, plus tooltip text
 * that can be reassigned afterwards.
 */
using System;

namespace Syrofen.Framework.Windows.Forms.Support
{
    public class TrackingToolTipEventArgs : EventArgs
    {
        public TrackingToolTipEventArgs( int x, int y, string tooltipText )
        {
            X = x;
            Y = y;
            ToolTipText = tooltipText;
        }

        public int X { get; }

        public int Y { get; }

        public string ToolTipText { get; set; }
    }
}
