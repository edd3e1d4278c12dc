namespace Syrofen.Domain
{
   /// <summary>
   /// Interface for internal field type elements.
   /// </summary>
   public interface IFieldTypeInternal
   {
      /// <summary>
      /// Gets the enumerated type member by element type unique identifier.
      /// </summary>
      /// <param name="enumeratedTypeMemberID">The enumerated type member unique identifier.</param>
      /// <returns>The enumerated type member corresponding to the enumerated type member unique identifier passed in.</returns>
      IEnumeratedTypeMember GetEnumeratedTypeMember(int enumeratedTypeMemberID);
   }
}
