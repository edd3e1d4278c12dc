/*
 * Handler for a row header or cell menu request.
 */
namespace Syrofen.Framework.Windows.Forms.Grid.Components
{
	public delegate void FlexGridRowMenuRequestedHandler(object aobject, FlexGridMenuEventArgs e);
}
