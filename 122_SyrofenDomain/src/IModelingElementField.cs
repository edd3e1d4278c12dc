namespace Syrofen.Domain
{
   /// <summary>
   /// Interface for accessing modeling element fields.
   /// </summary>
   public interface IModelingElementField
   {
      /// <summary>
      /// Gets the modeling element type that is supported.
      /// </summary>
      /// <returns>The modeling element type.</returns>
      ModelingElementType SupportedModelingElementType { get; }

      /// <summary>
      /// Gets the element type unique identifier associated with this modeling element field.
      /// </summary>
      int ElementTypeID { get; }
   }
}
