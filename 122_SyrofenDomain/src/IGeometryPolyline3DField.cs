using Syrofen.Support.Support;

namespace Syrofen.Domain
{
   public interface IGeometryPolyline3DField : IUnitizedField
   {
      /// <summary>
      /// Get a domain element by their Unique ID
      /// </summary>
      /// <param name="id">The Unique ID of the domain element from which to geta polyline3D</param>
      /// <returns>An array of geometry points that define a travese 3D polyline.</returns>
      GeometryPoint3D[] GetPoints(int id);
      /// <summary>
      /// Set the 3D Polyline on a domain element in a Polyline3D field.
      /// </summary>
      /// <param name="id">The domain element unique identifier.</param>
      /// <param name="points3D">An array of geometry points that define a traverse 3D polyline.</param>
      void SetPoints(int id, GeometryPoint3D[] points3D);

      /// <summary>
      /// Recomputes the scaled lengths for the elements in the dictionary. Call it after points
      /// change so that derived lengths match the geometry.
      /// </summary>
      void RefreshScaledLengths(IHmIDToObjectDictionary valuesDic);
   }
}
