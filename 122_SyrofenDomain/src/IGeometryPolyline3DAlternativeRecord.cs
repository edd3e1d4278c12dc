using Syrofen.Support.Support;

namespace Syrofen.Domain
{
   /// <summary>
   /// Alternative record holding 3D polyline geometry for domain elements.
   /// </summary>
   public interface IGeometryPolyline3DAlternativeRecord : IAlternativeRecord
   {
      /// <summary>
      /// Get the 3D polyline points of a domain element.
      /// </summary>
      /// <param name="domainElementID">The domain element unique identifier.</param>
      /// <returns>An array of geometry points that define a 3D polyline.</returns>
      GeometryPoint3D[] GetPoints(int domainElementID);

      /// <summary>
      /// Set the 3D polyline points of a domain element.
      /// </summary>
      /// <param name="domainElementID">The domain element unique identifier.</param>
      /// <param name="points3D">An array of geometry points that define a 3D polyline.</param>
      void SetPoints(int domainElementID, GeometryPoint3D[] points3D);
   }
}
