using Syrofen.Support.Support;

namespace Syrofen.Domain
{
   public interface IGeometryPolygonField : IUnitizedField
   {
      /// <summary>
      /// Get the outer ring followed by the inner rings for a polygon feature.
      /// </summary>
      /// <param name="id">The domain element unique identifier.</param>
      /// <returns>The outer ring followed by the inner rings.</returns>
      GeometryPoint[][] GetRings(int id);

      /// <summary>
      /// Set the outer ring followed by the inner rings on a polygon element in a polygon field.
      /// </summary>
      /// <param name="id">The domain element unique identifier.</param>
      /// <param name="rings">The outer ring followed by the inner rings.</param>
      void SetRings(int id, GeometryPoint[][] rings);

      /// <summary>
      /// Recomputes the scaled areas for the elements in the dictionary. Call it after rings change
      /// so that derived areas match the geometry.
      /// </summary>
      void RefreshScaledAreas(IHmIDToObjectDictionary valuesDic);
   }
}
