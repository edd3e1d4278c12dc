using Syrofen.Support.Support;

namespace Syrofen.Domain
{
   /// <summary>
   /// Interface for accessing reference fields.
   /// </summary>
   public interface IReferenceField : IField
   {
      /// <summary>
      /// Manager of the elements that this field points to; use it to resolve the IDs the field
      /// stores.
      /// </summary>
      IModelingElementManager ReferencedElementManager { get; }
   }
}
