/*
 * Handler signature for a layer's anti-aliasing change, receiving the layer plus its previous and
 * new flags.
 */
#region Using Directives


#endregion

namespace Syrofen.CanvasLibrary.Framework
{
	public delegate void LayerAntiAliasingEnabledChangedEventHandler(ICanvasLayer canvasLayer, bool oldAntiAliasingEnabled, bool newAntiAliasingEnabled);
}
