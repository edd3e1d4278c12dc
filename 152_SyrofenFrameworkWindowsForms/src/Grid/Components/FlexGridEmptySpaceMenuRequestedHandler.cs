/*
 * Handler for the grid's empty-space menu request, with its menu.
 */
namespace Syrofen.Framework.Windows.Forms.Grid.Components
{
	public delegate void FlexGridEmptySpaceMenuRequestedHandler(object aobject, FlexGridMenuEventArgs e);
}
