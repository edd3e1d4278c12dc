using Syrofen.Support.Support;

namespace Syrofen.Domain
{
   /// <summary>
   /// Alternative record holding point geometry for domain elements.
   /// </summary>
   public interface IGeometryPointAlternativeRecord : IAlternativeRecord
   {
      /// <summary>
      /// Get the point of a domain element.
      /// </summary>
      /// <param name="domainElementID">The domain element unique identifier.</param>
      /// <returns>The point of the domain element.</returns>
      GeometryPoint GetPoint(int domainElementID);

      /// <summary>
      /// Set the point of a domain element.
      /// </summary>
      /// <param name="domainElementID">The domain element unique identifier.</param>
      /// <param name="point">The point to set.</param>
      void SetPoint(int domainElementID, GeometryPoint point);
   }
}
