/*
 * Names two background layer changes: an element was added, or one was removed.
 */
namespace Syrofen.Drawing.Control.Application
{
	public enum BackgroundLayerChangeType
	{
		ElementAdded,
		ElementRemoved,
	}
}
