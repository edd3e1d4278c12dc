/*
 * Declares the layer-insertion event handler, taking a sender and InsertLayerEventArgs.
 */
using Syrofen.Domain;
using Syrofen.Framework;
using Syrofen.Framework.Support;
using Syrofen.Drawing.Support;
using Syrofen.Support.Support;

namespace Syrofen.Drawing
{
	public delegate void InsertLayerEventHandler(object sender, InsertLayerEventArgs e);
}
