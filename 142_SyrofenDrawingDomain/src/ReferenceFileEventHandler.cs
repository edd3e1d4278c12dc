using System;

namespace Syrofen.Drawing.Domain
{
	/// <summary>
	/// Delegate for a reference file action event handler.
	/// </summary>
	public delegate void ReferenceFileEventHandler(object sender, ReferenceFileEventArgs e);
}
