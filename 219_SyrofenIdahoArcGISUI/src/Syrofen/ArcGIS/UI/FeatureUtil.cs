// The layout of model elements from the GIS host's tools (namespace Syrofen.ArcGIS.UI), with only the
// members the tools call. Elements are laid out in the model through the core's domain manager, on
// the project the core has open.
using System;
using System.Collections.Generic;
using ESRI.ArcGIS.Geometry;
using Syrofen.Framework.Application;
using Syrofen.Support.Support;

namespace Syrofen.ArcGIS.UI
{
	public static class FeatureUtil
	{
		/// <summary>Lays out a free node of the element type at the map point; answers its id.</summary>
		public static int LayoutNode(int elementTypeId, IPoint point)
		{
			IApplicationManager manager = ApplicationManagerBase.GetInstance();
			return manager.DomainManager.CreateNode(elementTypeId, ToGeometryPoint(point), CurrentProject(manager));
		}

		/// <summary>Lays out a link of the element type from the start node to the stop node; answers its id.</summary>
		public static int LayoutLink(int elementTypeId, IPoint[] points, ElementIdentifier start, ElementIdentifier stop)
		{
			IApplicationManager manager = ApplicationManagerBase.GetInstance();
			GeometryPoint[] geometry = new GeometryPoint[points.Length];
			for (int i = 0; i < points.Length; i++)
				geometry[i] = ToGeometryPoint(points[i]);
			return manager.DomainManager.CreateLink(elementTypeId, geometry, start, stop, CurrentProject(manager));
		}

		/// <summary>Lays out a polygon element of the type with the points as its one ring; answers its id.</summary>
		public static int LayoutPolygon(int elementTypeId, IPoint[] points)
		{
			IApplicationManager manager = ApplicationManagerBase.GetInstance();
			GeometryPoint[] ring = new GeometryPoint[points.Length];
			for (int i = 0; i < points.Length; i++)
				ring[i] = ToGeometryPoint(points[i]);
			return manager.DomainManager.CreatePolygonElement(elementTypeId, new GeometryPoint[][] { ring }, CurrentProject(manager));
		}

		/// <summary>
		/// Picks the node nearest the map point within the tolerance (map units): a point feature of the
		/// project's geodatabase, but for the element types left out. Null where none lies that near or no
		/// project is open in the host; else location is the node's own point.
		/// </summary>
		public static ElementIdentifier PickNode(IPoint point, double tolerance, int[] excludedElementTypeIds, out IPoint location)
		{
			location = null;
			IApplicationManager manager = ApplicationManagerBase.GetInstance();
			IArcGISProject project = manager == null ? null : manager.CurrentProject;
			if (project == null || project.ArcGISProjectGeodatabase == null)
				return null;
			List<int> nodeTypeIds = new List<int>(project.ArcGISProjectGeodatabase.GetDomainIdsByGeometry(esriGeometryType.esriGeometryPoint));
			nodeTypeIds.RemoveAll(id => Array.IndexOf(excludedElementTypeIds, id) >= 0);
			IArcGISFeature feature = ArcGISUtil.FindNearestPointFeature(project, nodeTypeIds.ToArray(), point, tolerance, out location);
			return feature == null ? null : new ElementIdentifier(feature.ElementTypeId, feature.ElementId);
		}

		/// <summary>The element of the one feature selected in the host's map; null unless exactly one is selected.</summary>
		public static ElementIdentifier SelectedElement()
		{
			IArcGISSelection selection = Selection();
			if (selection == null || selection.SelectedElementCount() != 1)
				return null;
			IArcGISFeature feature = selection.GetSingleSelectedFeature();
			return new ElementIdentifier(feature.ElementTypeId, feature.ElementId);
		}

		/// <summary>The ids of the elements selected in the host's map (none while no project is open).</summary>
		public static HmIDCollection SelectedElementIds()
		{
			HmIDCollection ids = new HmIDCollection();
			IArcGISSelection selection = Selection();
			if (selection != null)
				selection.GetSelectedHmIDCollection(ids);
			return ids;
		}

		/// <summary>The link's start and stop nodes (each null where the link has none).</summary>
		public static ElementIdentifier[] LinkEnds(Syrofen.Domain.IDomainDataSet dataSet, ElementIdentifier link)
		{
			ElementIdentifier[] ends = new ElementIdentifier[2];
			string[] fields = { "HMITopologyStartNodeID", "HMITopologyStopNodeID" };
			for (int i = 0; i < ends.Length; i++)
			{
				object node = dataSet.DomainElementManager(link.ElementTypeID).DomainElementField(fields[i], "HMIDataSetTopology").GetValue(link.ID);
				if (node is int && (int)node != 0)
					ends[i] = new ElementIdentifier(dataSet.DomainElementTypeID((int)node), (int)node);
			}
			return ends;
		}

		private static IArcGISSelection Selection()
		{
			IApplicationManager manager = ApplicationManagerBase.GetInstance();
			IArcGISProject project = manager == null ? null : manager.CurrentProject;
			return project == null ? null : project.Selection;
		}

		internal static GeometryPoint ToGeometryPoint(IPoint point)
		{
			return new GeometryPoint(point.X, point.Y);
		}

		internal static ILabeledElementDomainProject CurrentProject(IApplicationManager manager)
		{
			IProjectApplicationModel model = manager == null ? null : manager.ApplicationModel;
			ILabeledElementDomainProject project = model == null || model.ProjectManager == null ? null : model.ProjectManager.CurrentProject as ILabeledElementDomainProject;
			if (project == null || manager.DomainManager == null)
				throw new InvalidOperationException("No water model is open in the GIS host.");
			return project;
		}
	}
}
