using Syrofen.Support.Support;

namespace Syrofen.Domain
{
   /// <summary>
   /// Represents a basic modeling element.
   /// </summary>
   public interface IModelingElement : IEditLabeled
   {
      /// <summary>
      /// Gets the unique ID of this element.
      /// </summary>
      /// <returns>The unique element ID.</returns>
      int Id { get; }

      /// <summary>
      /// Gets and sets the user notes.
      /// </summary>
      string Notes { get; set; }

      /// <summary>
      /// Gets the type of modeling element.
      /// </summary>
      /// <returns>The type of modeling element.</returns>
      ModelingElementType ModelingElementType { get; }

      /// <summary>
      /// Gets the manager of this modeling element.
      /// </summary>
      /// <returns>The element's manager.</returns>
      IModelingElementManager Manager { get; }

      /// <summary>
      /// Gets the collection of supported fields of this element.
      /// </summary>
      /// <returns>The collection of supported fields.</returns>
      FieldCollection SupportedFields();
   }
}
