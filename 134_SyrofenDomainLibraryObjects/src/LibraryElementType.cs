/*
 * Kinds of library element, numbered from 1, so the enum default 0 matches neither.
 */
namespace Syrofen.Domain.LibraryObjects
{
	public enum LibraryElementType
    {
        EngineeringReference = 1,
        Folder = 2
    }
}
