using Syrofen.Support.Support;

namespace Syrofen.Domain
{
   /// <summary>
   /// Interface for modeling element managers.
   /// </summary>
   public interface IModelingElementManager : IListManager
   {
      /// <summary>
      /// Gets the domain data set that is associated with this manager.
      /// </summary>
      /// <returns>The domain data set.</returns>
      IDomainDataSet DomainDataSet { get; }
      /// <summary>
      /// Copies a modeling element.
      /// </summary>
      /// <param name="id">The modeling element unique identifier.</param>
      /// <returns>The copy of the modeling element.</returns>
      int Copy(int id);
      /// <summary>
      /// Gets a modeling element (domain element) by the modeling element unique identifier.
      /// </summary>
      /// <param name="id">The modeling element unique identifier.</param>
      /// <returns>The modeling element of the unique identifier passed in.</returns>
      IModelingElement Element(int id);
      /// <summary>
      /// Checks to see if a modeling element exists in this modeling element manager.
      /// </summary>
      /// <param name="id">The modeling element unique identifier.</param>
      /// <returns>True/false represents the existence of the modeling element.</returns>
      bool Exists(int id);
      /// <summary>
      /// Restores a modeling element.
      /// </summary>
      /// <param name="id">The modeling element unique identifier.</param>
      void Restore(int id);
      /// <summary>
      /// Gets the modeling elements within the modeling element manager.
      /// </summary>
      /// <returns>A modeling element collection.</returns>
      ModelingElementCollection Elements();
      /// <summary>
      /// Gets the modeling element unique identifiers from the modeling element manager.
      /// </summary>
      /// <returns>A collection of modeling element unique identifiers.</returns>
      HmIDCollection ElementIDs();
      /// <summary>
      /// Get a modeling element field by field name.
      /// </summary>
      /// <param name="fieldName">Field name.</param>
      /// <returns>A field object.</returns>
      IField ModelingElementField(string fieldName);
   }
}
