namespace Syrofen.Support.Support
   {
   /// <summary cref="IDocumentSpecification" lastEdit="12/13/2006">
   /// Provides a composable and serializable way of communicating document specifications
   /// to anything that needs to exchange project information.
   /// </summary>
   public interface IDocumentSpecification
      {
      /// <summary>
      /// Prefix that marks a serialized string as belonging to this specification type.
      /// </summary>
      string SerializedPrefix {get;}

      /// <summary>
      /// Gets a serialized representation.
      /// </summary>
      string Serialize();

      /// <summary>
      /// Deserializes a serialized representation.
      /// </summary>
      void Deserialize(string serializedRepresentation);
      }
   }
