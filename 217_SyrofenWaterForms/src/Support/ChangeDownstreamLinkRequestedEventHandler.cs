/*
 * Declares the handler for requests to change a downstream link.
 */
namespace Syrofen.Water.Forms.Support
{
	public delegate void ChangeDownstreamLinkRequestedEventHandler(object sender, ChangeDownstreamLinkRequestedEventArgs e);
}
