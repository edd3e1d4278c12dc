/*
 * Handler signature for events that request a graph model.
 */
using Syrofen.Support.Support;

namespace Syrofen.Framework.Adapting
{
	public delegate void GraphModelRequestedDelegate(object sender, GraphModelRequestedEventArgs e);
}
