/*
 * Handler for a column header's menu request, with its menu and cell.
 */
namespace Syrofen.Framework.Windows.Forms.Grid.Components
{
	public delegate void FlexGridColumnMenuRequestedHandler(object aobject, FlexGridColumnMenuEventArgs e);
}
