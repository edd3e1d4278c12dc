/*
 * Handler signature for geometry-updated events that carry GeometryUpdatedEventArgs.
 */
namespace Syrofen.Framework.Adapting
{
	public delegate void GeometryUpdatedEventHandler ( object sender, GeometryUpdatedEventArgs e );
}
