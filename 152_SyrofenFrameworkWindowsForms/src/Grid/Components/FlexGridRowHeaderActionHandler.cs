/*
 * Handler for a row header action, given the row it concerns.
 */
namespace Syrofen.Framework.Windows.Forms.Grid.Components
{
	public delegate void FlexGridRowHeaderActionHandler(object aobject, FlexGridRowEventArgs e);
}
