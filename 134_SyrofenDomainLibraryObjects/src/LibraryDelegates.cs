/*
 * Parameterless delegates that return a library or an engineering reference.
 */
namespace Syrofen.Domain.LibraryObjects
{
    public delegate IEngineeringLibrary EngineeringLibraryDelegate();

    public delegate IEngineeringReference EngineeringReferenceDelegate();
}
