/*
 * Signature for handlers notified that a background layer was removed.
 */
namespace Syrofen.Drawing.Control.Adapting
{
	public delegate void BackgroundLayerRemovedDelegate( BackgroundLayerChangedEventArgs e );
}
