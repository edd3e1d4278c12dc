/*
 * Handler signature for a layer's line-width change, receiving the layer plus its previous and new
 * widths.
 */
#region Using Directives


#endregion

namespace Syrofen.CanvasLibrary.Framework
{
	public delegate void LayerLineWidthChangedEventHandler(ICanvasLayer canvasLayer, double oldLineWidth, double newLineWidth);
}
