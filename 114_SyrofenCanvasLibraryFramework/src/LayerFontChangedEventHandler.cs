/*
 * Handler signature for a layer's font change, receiving the layer plus its previous and new
 * fonts.
 */
#region Using Directives

using System.Drawing;

#endregion

namespace Syrofen.CanvasLibrary.Framework
{
	public delegate void LayerFontChangedEventHandler(ICanvasLayer canvasLayer, Font oldFont, Font newFont);
}
