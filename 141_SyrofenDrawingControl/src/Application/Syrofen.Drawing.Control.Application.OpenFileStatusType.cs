/*
 * Open-file outcomes; the first member is 0, so an unset value means success.
 */
namespace Syrofen.Drawing.Control.Application
{
	public enum OpenFileStatusType
	{
		Succes,
		UnsupportedExtension,
		Unknown
	}
}
