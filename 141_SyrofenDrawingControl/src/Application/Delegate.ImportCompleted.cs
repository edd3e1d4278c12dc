/*
 * Parameterless void callback type, named for notice of a finished import.
 */
namespace Syrofen.Drawing.Control.Application
{
	public delegate void ImportCompleted();
}
