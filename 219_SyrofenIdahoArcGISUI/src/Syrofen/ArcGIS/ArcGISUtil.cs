// The plug-in's geodatabase helpers (namespace Syrofen.ArcGIS), with only the members the tools
// call.
using System.Collections.Generic;
using ESRI.ArcGIS.ArcMapUI;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Framework;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;

namespace Syrofen.ArcGIS
{
	public static class ArcGISUtil
	{
		/// <summary>Half the side of the square, in map units, that is cached around a clicked point.</summary>
		private const double SpatialCacheHalfSize = 10.0;

		/// <summary>Has the host redraw the focus map of the application's document.</summary>
		public static void RefreshActiveView(IMxApplication application)
		{
			IMxDocument document = application == null ? null : application.Document as IMxDocument;
			IActiveView view = document == null ? null : document.FocusMap as IActiveView;
			if (view != null)
				view.Refresh();
		}

		/// <summary>
		/// Whether the point lies inside the XY domain of the focus map's spatial reference (a map
		/// without one takes any point).
		/// </summary>
		public static bool IsInsideSpatialReference(IPoint point, IDocument document)
		{
			IMxDocument mxDocument = document as IMxDocument;
			if (mxDocument == null || mxDocument.FocusMap == null || mxDocument.FocusMap.SpatialReference == null)
				return true;
			double xMin, xMax, yMin, yMax;
			mxDocument.FocusMap.SpatialReference.GetDomain(out xMin, out xMax, out yMin, out yMax);
			return point.X >= xMin && point.X <= xMax && point.Y >= yMin && point.Y <= yMax;
		}

		/// <summary>Fills the workspace's spatial cache around the point; null where the workspace has none.</summary>
		public static ISpatialCacheManager FillSpatialCacheAroundPoint(IWorkspace workspace, IPoint point)
		{
			ISpatialCacheManager cache = workspace as ISpatialCacheManager;
			if (cache != null)
			{
				IEnvelope extent = new EnvelopeClass();
				extent.PutCoords(point.X - SpatialCacheHalfSize, point.Y - SpatialCacheHalfSize, point.X + SpatialCacheHalfSize, point.Y + SpatialCacheHalfSize);
				cache.FillCache(extent);
			}
			return cache;
		}

		public static void ClearSpatialCache(ISpatialCacheManager cache)
		{
			if (cache != null)
				cache.EmptyCache();
		}

		/// <summary>The features of the given element types whose shapes the point touches.</summary>
		public static IArcGISFeature[] FindIntersectingFeatures(IArcGISProject project, int[] elementTypeIds, IPoint point)
		{
			List<IArcGISFeature> found = new List<IArcGISFeature>();
			foreach (int elementTypeId in elementTypeIds)
			{
				IFeatureClass featureClass = project.ArcGISProjectGeodatabase.GetFeatureClass(elementTypeId);
				if (featureClass == null)
					continue;
				ISpatialFilter filter = new SpatialFilterClass();
				filter.Geometry = point;
				filter.SpatialRel = esriSpatialRelEnum.esriSpatialRelIntersects;
				IFeatureCursor cursor = featureClass.Search(filter, false);
				for (IFeature feature = cursor.NextFeature(); feature != null; feature = cursor.NextFeature())
					found.Add(new ArcGISFeature(elementTypeId, feature.OID));
			}
			return found.ToArray();
		}

		/// <summary>
		/// The point feature of the given element types nearest the point within the tolerance (map units),
		/// with its location; null where none lies that near.
		/// </summary>
		public static IArcGISFeature FindNearestPointFeature(IArcGISProject project, int[] elementTypeIds, IPoint point, double tolerance, out IPoint location)
		{
			IArcGISFeature nearest = null;
			double nearestDistance = double.MaxValue;
			location = null;
			IEnvelope extent = new EnvelopeClass();
			extent.PutCoords(point.X - tolerance, point.Y - tolerance, point.X + tolerance, point.Y + tolerance);
			foreach (int elementTypeId in elementTypeIds)
			{
				IFeatureClass featureClass = project.ArcGISProjectGeodatabase.GetFeatureClass(elementTypeId);
				if (featureClass == null)
					continue;
				ISpatialFilter filter = new SpatialFilterClass();
				filter.Geometry = extent;
				filter.SpatialRel = esriSpatialRelEnum.esriSpatialRelIntersects;
				IFeatureCursor cursor = featureClass.Search(filter, false);
				for (IFeature feature = cursor.NextFeature(); feature != null; feature = cursor.NextFeature())
				{
					IPoint shape = feature.Shape as IPoint;
					if (shape == null)
						continue;
					double distance = System.Math.Sqrt((shape.X - point.X) * (shape.X - point.X) + (shape.Y - point.Y) * (shape.Y - point.Y));
					if (distance <= tolerance && distance < nearestDistance)
					{
						nearest = new ArcGISFeature(elementTypeId, feature.OID);
						nearestDistance = distance;
						location = new PointClass { X = shape.X, Y = shape.Y };
					}
				}
			}
			return nearest;
		}

		private sealed class ArcGISFeature : IArcGISFeature
		{
			public ArcGISFeature(int elementTypeId, int elementId)
			{
				ElementTypeId = elementTypeId;
				ElementId = elementId;
			}

			public int ElementTypeId { get; private set; }
			public int ElementId { get; private set; }
		}
	}
}
