/*
 * Handler signature for global edit events. It receives only the event arguments, with no sender.
 */
namespace Syrofen.Framework.Adapting
{
	public delegate void GlobalEditEventHandler(GlobalEditEventArgs e);
}
