using System.Windows.Forms;

namespace Syrofen.Framework.Windows.Forms.Library
{
	/// <summary>
	/// Delegate used to indicate a function in a specific class to be
	/// executed for each control in a control collection, e.g.
	/// System.Windows.Forms.Control. A return value of "true" indicates
	/// to continue traversal, "false" to stop.
	/// </summary>
	public delegate bool ControlTraversalDelegate(Control acontrol, object aoContext);
}
