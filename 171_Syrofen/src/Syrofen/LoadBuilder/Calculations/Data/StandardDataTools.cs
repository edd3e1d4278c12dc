/*
 * Gives one entry point for layer and geometry work by routing each call to one of two back ends:
 * domain data tools, or MapObjectsLT data tools. Layer existence and opening are routed by whether
 * the path contains ".SHP", and dialog opening by whether domain element managers are supplied.
 * Saving, layer creation and every geometry call go only to the MapObjectsLT tools. Both back ends
 * are created in the constructor and held for the object's lifetime, so calls need no set-up
 * order.
 */
using System;
using Syrofen.Domain;
using Syrofen.ProjectWiseFacade;
using Syrofen.Support.Support;

namespace Syrofen.LoadBuilder.Calculations.Data
{
   /// <summary>
   /// Data tools that send shapefile paths to the MapObjects LT tools
   /// and all other paths to the domain tools.
   /// </summary>
   public sealed class StandardDataTools : IDataTools, IDataGeometryLibrary
   {
      #region Fields

      /// <summary>
      /// Serves shapefile paths, dialogs without domain managers, saving, layer creation and all
      /// geometry calls.
      /// </summary>
      private MapObjectsLT.MapObjectsLTDataTools m_MapObjectsLTDataTools;
      /// <summary>
      /// Serves non-shapefile paths and dialogs that are given domain element managers.
      /// </summary>
      private Domain.DomainDataTools m_DomainDataTools;

      #endregion Fields

      #region Construction

      /// <summary>
      /// Initializes a new instance of the
      /// StandardDataTools class
      /// </summary>
      public StandardDataTools()
      {
         m_MapObjectsLTDataTools = new MapObjectsLT.MapObjectsLTDataTools();
         m_DomainDataTools = new Domain.DomainDataTools();
      }

      #endregion Construction

      #region Layers

      public bool LayerExists(string path)
      {
         // The match is a case-insensitive substring test anywhere in the path, not only at the
         // end: "C:\Data\Roads.shp" and "roads.SHP" both go to MapObjectsLT, while "roads.dgn"
         // goes to the domain tools. A null path throws at ToUpper.
         if(path.ToUpper().IndexOf(".SHP") == -1)
         {
            return m_DomainDataTools.LayerExists(path);
         }
         return m_MapObjectsLTDataTools.LayerExists(path);
      }

      public IDataLayer OpenLayer(string path)
      {
         if(path.ToUpper().IndexOf(".SHP") == -1)
         {
            return m_DomainDataTools.OpenLayer(path);
         }
         // Shapefile layers are built and opened here as HShpDataLayer instances, so OpenLayer
         // bypasses the MapObjectsLT tools even though LayerExists uses them for the same path.
         Shapefile.HShpDataLayer layer = new Shapefile.HShpDataLayer();
         layer.Open(path);
         return layer;
      }

      public string OpenWithDialogPrompting(IntPtr ownerWindowHandle, string dialogTitle, string startPath, DomainElementShapeType[] filter, IDomainElementManager[] domainElementManagers, bool isMultipleDomainElementsAllowed)
      {
         // The choice depends on whether managers are supplied, not on the path. The MapObjectsLT
         // branch takes no isMultipleDomainElementsAllowed argument, so that flag has effect only
         // when managers are non-null.
         if(domainElementManagers != null)
         {
            return m_DomainDataTools.OpenWithDialogPrompting(ownerWindowHandle, dialogTitle, startPath, filter, domainElementManagers, isMultipleDomainElementsAllowed);
         }
         return m_MapObjectsLTDataTools.OpenWithDialogPrompting(ownerWindowHandle, dialogTitle, startPath, filter, domainElementManagers);
      }

      public string OpenWithDialogPrompting(IntPtr ownerWindowHandle, string dialogTitle, string startPath, DomainElementShapeType[] filter, IDomainElementManager[] domainElementManagers)
      {
         // Defaults to allowing a single domain element.
         return OpenWithDialogPrompting(ownerWindowHandle, dialogTitle, startPath, filter, domainElementManagers, false);
      }

      public IFileProxy SaveWithDialogPrompting(IntPtr ownerWindowHandler, string dialogTitle, string startPath, DomainElementShapeType filter, SaveDelegate saveDelegate)
      {
         // There is no domain branch, so every save prompt goes through the MapObjectsLT tools,
         // whatever the filter.
         return m_MapObjectsLTDataTools.SaveWithDialogPrompting(ownerWindowHandler, dialogTitle, startPath, filter, saveDelegate);
      }

      public void CreateLayer(string path, DomainElementShapeType type, IDataLayer pTemplate)
      {
         // New layers are always created by the MapObjectsLT tools, whatever path or shape type is
         // given.
         m_MapObjectsLTDataTools.CreateLayer(path, type, pTemplate);
      }

      #endregion Layers

      #region Geometry

      /// <summary>
      /// Each geometry method from here down passes its native handles straight to the MapObjectsLT
      /// tools and returns their result unchanged.
      /// </summary>
      public GeometryPoint[] GetPolygon(IntPtr polygon, IntPtr innerPoint)
      {
         return m_MapObjectsLTDataTools.GetPolygon(polygon, innerPoint);
      }

      public GeometryPoint[] GetPolygon(IntPtr polygon)
      {
         return m_MapObjectsLTDataTools.GetPolygon(polygon);
      }

      public bool IsPointInPolygon(IntPtr pnt, IntPtr polygon)
      {
         return m_MapObjectsLTDataTools.IsPointInPolygon(pnt, polygon);
      }

      public IntPtr GetPointNative(GeometryPoint pnt)
      {
         return m_MapObjectsLTDataTools.GetPointNative(pnt);
      }

      public IntPtr GetPolylineNative(GeometryPoint[] pnts)
      {
         return m_MapObjectsLTDataTools.GetPolylineNative(pnts);
      }

      public IntPtr GetPolygonNative(GeometryPoint[] pnt)
      {
         return m_MapObjectsLTDataTools.GetPolygonNative(pnt);
      }

      public void FreeGeometry(IntPtr geometry)
      {
         // Uses the static MapObjectsLT release routine rather than the held instance.
         MapObjectsLT.MapObjectsLTDataTools.FreeGeometryStatic(geometry);
      }

      public IntPtr GetPolygonIntersection(IntPtr polygon1, IntPtr polygon2)
      {
         return m_MapObjectsLTDataTools.GetPolygonIntersection(polygon1, polygon2);
      }

      public IntPtr SubstractVerticesMatchingPolygon(IntPtr polygon1, IntPtr polygon2)
      {
         return m_MapObjectsLTDataTools.SubstractVerticesMatchingPolygon(polygon1, polygon2);
      }

      public int GetPolygonRingCount(IntPtr polygon)
      {
         return m_MapObjectsLTDataTools.GetPolygonRingCount(polygon);
      }

      public IntPtr[] GetRingsFor(IntPtr polygon)
      {
         return m_MapObjectsLTDataTools.GetRingsFor(polygon);
      }

      public bool DoPolygonsTouch(IntPtr polygon1, IntPtr polygon2)
      {
         return m_MapObjectsLTDataTools.DoPolygonsTouch(polygon1, polygon2);
      }

      public IntPtr GetPolygonUnion(IntPtr polygon1, IntPtr polygon2)
      {
         return m_MapObjectsLTDataTools.GetPolygonUnion(polygon1, polygon2);
      }

      public GeometryPoint GetPoint(IntPtr nativePoint)
      {
         return m_MapObjectsLTDataTools.GetPoint(nativePoint);
      }

      public void GetPolygonCentroidAndArea(IntPtr polygon, ref IntPtr centroid, ref double area)
      {
         m_MapObjectsLTDataTools.GetPolygonCentroidAndArea(polygon, ref centroid, ref area);
      }

      /// <summary>
      /// The name indicates a squared value, so callers wanting a plain distance would take its
      /// square root.
      /// </summary>
      public double GetClosestDistanceSquaredBetweenPolygons(IntPtr polygon1, IntPtr polygon2)
      {
         return m_MapObjectsLTDataTools.GetClosestDistanceSquaredBetweenPolygons(polygon1, polygon2);
      }

      #endregion Geometry
   }
}
