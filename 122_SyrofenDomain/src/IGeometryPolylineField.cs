using Syrofen.Support.Support;

namespace Syrofen.Domain
{
   public interface IGeometryPolylineField : IUnitizedField
   {
      /// <summary>
      /// Get a domain element by their Unique ID
      /// </summary>
      /// <param name="id">The Unique ID of the domain element from which to geta polyline</param>
      /// <returns>An array of geometry points that define a traverse polyline.</returns>
      GeometryPoint[] GetPoints(int id);
      /// <summary>
      /// Set the Polyline on a domain element in a Polyline field.
      /// </summary>
      /// <param name="id">The domain element unique identifier.</param>
      /// <param name="points">An array of geometry points that define a traverse polyline.</param>
      void SetPoints(int id, GeometryPoint[] points);

      /// <summary>
      /// Recomputes the scaled lengths for the elements in the dictionary. Call it after points
      /// change so that derived lengths match the geometry.
      /// </summary>
      void RefreshScaledLengths(IHmIDToObjectDictionary valuesDic);
   }
}
