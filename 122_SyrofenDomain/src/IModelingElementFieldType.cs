using Syrofen.Support.Support;

namespace Syrofen.Domain
{
   /// <summary>
   /// Interface to modeling element field type.
   /// </summary>
   public interface IModelingElementFieldType : IFieldType
   {
      /// <summary>
      /// Gets the parent modeling element type.
      /// </summary>
      ModelingElementType ModelingElementType { get; }

      /// <summary>
      /// Gets the element type unique identifier associated with this modeling element field
      /// type.
      /// </summary>
      int ElementTypeID { get; }
   }
}
