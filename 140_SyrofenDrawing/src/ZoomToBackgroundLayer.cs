/*
 * Declares the zoom-to-background-layer event handler, taking a sender and
 * ZoomToBackgroundLayerEventArgs.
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
	public delegate void ZoomToBackgroundLayerEventHandler(object sender, ZoomToBackgroundLayerEventArgs e);
}
