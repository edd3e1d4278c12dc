/*
 * Signature for handlers of tool tip requests that receive tracking tool tip arguments.
 */
using System.Windows.Forms;

namespace Syrofen.Framework.Windows.Forms.Support
{
	public delegate void ToolTipRequestedHandler(object sender, TrackingToolTipEventArgs e);
}
