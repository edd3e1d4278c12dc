using Syrofen.Support.Support;

namespace Syrofen.Domain
{
   /// <summary>
   /// Alternative record holding polyline geometry for domain elements.
   /// </summary>
   public interface IGeometryPolylineAlternativeRecord : IAlternativeRecord
   {
      /// <summary>
      /// Get the polyline points of a domain element.
      /// </summary>
      /// <param name="domainElementID">The domain element unique identifier.</param>
      /// <returns>An array of geometry points that define a polyline.</returns>
      GeometryPoint[] GetPoints(int domainElementID);

      /// <summary>
      /// Set the polyline points of a domain element.
      /// </summary>
      /// <param name="domainElementID">The domain element unique identifier.</param>
      /// <param name="points">An array of geometry points that define a polyline.</param>
      void SetPoints(int domainElementID, GeometryPoint[] points);
   }
}
