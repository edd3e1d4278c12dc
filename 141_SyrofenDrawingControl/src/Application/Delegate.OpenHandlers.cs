/*
 * Two parameterless void callback types, one for open success and one for failure.
 */
namespace Syrofen.Drawing.Control.Application
{
	public delegate void OpenCompletedHandler();

	public delegate void OpenFailedHandler();
}
