/*
 * Declares one operation that takes an old and a new engineering library.
 */
namespace Syrofen.Domain.LibraryObjects.LibraryUpdaters
{
   public interface ILibraryTranslater
   {
      void TranslateFile(IEngineeringLibrary oldLibrary, IEngineeringLibrary newLibrary);
   }
}
