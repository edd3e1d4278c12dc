/*
 * Declares the handler type of SelectionManager.RangeChanged.
 */
namespace Syrofen.Framework.Windows.Forms.Grid
{
	public delegate void RangeChangedEventHandler(object sender, RangeChangedEventArgs e);
}
