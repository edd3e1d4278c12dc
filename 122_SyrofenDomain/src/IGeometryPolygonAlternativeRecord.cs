using Syrofen.Support.Support;

namespace Syrofen.Domain
{
   /// <summary>
   /// Alternative record holding polygon geometry for domain elements.
   /// </summary>
   public interface IGeometryPolygonAlternativeRecord : IAlternativeRecord
   {
      /// <summary>
      /// Get the outer ring followed by the inner rings of a domain element.
      /// </summary>
      /// <param name="domainElementID">The domain element unique identifier.</param>
      /// <returns>The outer ring followed by the inner rings.</returns>
      GeometryPoint[][] GetRings(int domainElementID);

      /// <summary>
      /// Set the outer ring followed by the inner rings of a domain element.
      /// </summary>
      /// <param name="domainElementID">The domain element unique identifier.</param>
      /// <param name="rings">The outer ring followed by the inner rings.</param>
      void SetRings(int domainElementID, GeometryPoint[][] rings);
   }
}
