using Syrofen.Support.Support;

namespace Syrofen.Domain
{
   /// <summary>
   /// Interface for refreshing the reference nodes for an element.
   /// </summary>
   public interface IGeometryReferenceNodeField
   {
      /// <summary>
      /// Refreshes the reference node.
      /// </summary>
      /// <param name="elementID">The element unique identifier.</param>
      void RefreshReferenceNode(int elementID);

      /// <summary>
      /// Refreshes the reference nodes.
      /// </summary>
      /// <param name="valuesDic">The values dictionary.</param>
      void RefreshReferenceNodes(IHmIDToObjectDictionary valuesDic);
   }
}
