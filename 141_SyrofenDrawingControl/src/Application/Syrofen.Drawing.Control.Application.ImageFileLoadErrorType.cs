/*
 * Image load outcomes; NoError is 0, so a default-initialized value reads as no error.
 */
namespace Syrofen.Drawing.Control.Application
{
	public enum ImageFileLoadErrorType
	{
		NoError,
		FilePathInvalid,
		InvalidFileFormat,
		OutOfMemory,
		MrSIDUnsupported,
	}
}
