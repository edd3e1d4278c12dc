/*
 * Modeling element manager for prototypes that tracks the active prototype id.
 */
namespace Syrofen.Domain
{
   public interface IPrototypeManager : IModelingElementManager
   {
      int ActivePrototypeID { get; set; }
   }
}
