/*
 * Adds a new point, polyline or polygon object to the drawing behind a control. Each method scans
 * the drawing's layer definitions in array order and takes the first layer whose ShapeType matches
 * the shape being created. It then calls AddDrawingObject(0) on that layer, casts the result to
 * the matching drawing-object interface and assigns the geometry. The three methods share no
 * state, and each call stands alone.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Syrofen.Drawing;
using Syrofen.Support.Support;
using Syrofen.Framework;
using System.Drawing.Printing;

namespace Syrofen.Drawing
{
  public class GraphicalElementCreation : IGraphicalElementCreation
  {
    public GraphicalElementCreation() { }

    #region IGraphicalElementCreation Members

    public void CreatePoint(IDrawingControl drawingControl, GeometryPoint geometry)
    {
      ILayerDefinition[] layerDef = drawingControl.Drawing.GetLayerDefinitions();
      ILayerDefinition layer = null;
      // The first match wins: with layers [Polygon, Point, Point], index 1 is used and the second
      // Point layer is never considered.
      for (int i = 0; i < layerDef.Length; i++)
      {
        ILayerDefinition lay = layerDef[i];
        if (lay.ShapeType == ShapeType.Point)
        {
          layer = lay;
          break;
        }
      }

      IPointDrawingObject obj = layer.AddDrawingObject(0) as IPointDrawingObject;
      obj.Location = geometry;
    }

    public void CreatePolyline(IDrawingControl drawingControl, IList geometry)
    {
      ILayerDefinition[] layerDef = drawingControl.Drawing.GetLayerDefinitions();
      ILayerDefinition layer = null;
      for (int i = 0; i < layerDef.Length; i++)
      {
        ILayerDefinition lay = layerDef[i];
        if (lay.ShapeType == ShapeType.Polyline)
        {
          layer = lay;
          break;
        }
      }
      IPolylineDrawingObject obj = layer.AddDrawingObject(0) as IPolylineDrawingObject;
      // The list is copied into an array sized to its Count, so a three-item list becomes a
      // GeometryPoint[3]; CopyTo needs every item to be storable in a GeometryPoint array.
      GeometryPoint[] points = new GeometryPoint[geometry.Count];
      geometry.CopyTo(points, 0);
      obj.Points = points;
    }

    public void CreatePolygon(IDrawingControl drawingControl, IList geometry)
    {
      ILayerDefinition[] layerDef = drawingControl.Drawing.GetLayerDefinitions();
      ILayerDefinition layer = null;
      for (int i = 0; i < layerDef.Length; i++)
      {
        ILayerDefinition lay = layerDef[i];
        if (lay.ShapeType == ShapeType.Polygon)
        {
          layer = lay;
          break;
        }
      }
      IPolygonDrawingObject obj = layer.AddDrawingObject(0) as IPolygonDrawingObject;
      // This is the same copy as in CreatePolyline: the new array, not the caller's list, is what
      // gets assigned to Points.
      GeometryPoint[] points = new GeometryPoint[geometry.Count];
      geometry.CopyTo(points, 0);
      obj.Points = points;
    }
    #endregion
  }
}
