namespace Syrofen.Domain
{
   /// <summary>
   /// User interface element interface.
   /// </summary>
   public interface IModelingElementTypeUI
   {
      /// <summary>
      /// Gets or sets the element order index.
      /// </summary>
      /// <value>The element order index.</value>
      int OrderIndex { get; set; }
   }
}
