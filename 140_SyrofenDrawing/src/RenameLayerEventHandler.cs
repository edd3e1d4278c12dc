/*
 * Declares the rename-layer event handler, taking a sender and RenameLayerEventArgs, in the
 * standard event pattern.
 */
using System.Windows.Forms;
using System.Drawing.Printing;

using Syrofen.Domain;
using Syrofen.Framework;
using Syrofen.Framework.Support;
using Syrofen.Drawing.Support;
using Syrofen.Support.Support;

namespace Syrofen.Drawing
{
	public delegate void RenameLayerEventHandler(object sender, RenameLayerEventArgs e);
}
