/*
 * Signature for handlers notified that a background layer was added.
 */
namespace Syrofen.Drawing.Control.Adapting
{
	public delegate void BackgroundLayerAddedDelegate( BackgroundLayerChangedEventArgs e );
}
