/*
 * Converts an ArrayList of point arrays into a jagged GeometryPoint array and passes it to the
 * domain manager, either to create a polygon element or to update one's geometry. Every list item
 * must be a GeometryPoint[], or the cast throws InvalidCastException.
 */
using Syrofen.Framework.Application;
using Syrofen.Support.Support;
using System.Collections;

namespace Syrofen.Mapping.Support
{
   public class MarshallCreatePolygon
   {
      public static int CreatePolygonElement(int elementTypeID, ArrayList geometry, IDomainManager aDomainManagerPtr, ILabeledElementDomainProject project)
      {
         int geometrySize = geometry.Count;
         GeometryPoint[][] points = new GeometryPoint[geometrySize][];
         // Keeps the list order: item i becomes part i of the geometry. An empty list passes a
         // zero-length outer array.
         for (int i = 0; i < geometry.Count; i++)
            points[i] = (GeometryPoint[])geometry[i];
         return aDomainManagerPtr.CreatePolygonElement(elementTypeID, points, project);
      }

      public static void UpdatePolygonFeatureGeometry(int elementTypeID, int id, ArrayList geometry, IDomainManager aDomainManagerPtr, ILabeledElementDomainProject project)
      {
         int geometrySize = geometry.Count;
         GeometryPoint[][] points = new GeometryPoint[geometrySize][];
         for (int i = 0; i < geometry.Count; i++)
            points[i] = (GeometryPoint[])geometry[i];
         aDomainManagerPtr.UpdatePolygonFeatureGeometry(elementTypeID, id, points, project);
      }
   }
}
