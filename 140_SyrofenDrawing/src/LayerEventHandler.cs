/*
 * Declares the layer event handler signature, taking a sender and LayerEventArgs.
 */
using Syrofen.Domain;
using Syrofen.Framework;
using Syrofen.Framework.Support;
using Syrofen.Drawing.Support;
using Syrofen.Support.Support;

namespace Syrofen.Drawing
{
	public delegate void LayerEventHandler(object sender, LayerEventArgs e);
}
