using System;

namespace Syrofen.Framework.Windows.Forms.Components
{
	/// <summary>
	/// Asks the handler for the arguments of the graph to open; null opens none.
	/// </summary>
	public delegate object[] GraphClickedHandler(object sender, EventArgs e);
}
