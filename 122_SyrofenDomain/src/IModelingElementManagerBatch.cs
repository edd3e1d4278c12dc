using Syrofen.Support.Support;

namespace Syrofen.Domain
{
   /// <summary>
   /// Interface adds the batch Restore function for modeling element managers.
   /// </summary>
   public interface IModelingElementManagerBatch
   {
      /// <summary>
      /// Restores a modeling element.
      /// </summary>
      /// <param name="ids">Unique identifiers of elements to restore.</param>
      void Restore(HmIDCollection ids);
   }
}
