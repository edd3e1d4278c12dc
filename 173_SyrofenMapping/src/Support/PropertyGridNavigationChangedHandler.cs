/*
 * Handler signature taking only the event arguments, with no sender.
 */
namespace Syrofen.Mapping.Support
{
	public delegate void PropertyGridNavigationChangedHandler(PropertyGridNavigationChangedEventArgs e);
}
