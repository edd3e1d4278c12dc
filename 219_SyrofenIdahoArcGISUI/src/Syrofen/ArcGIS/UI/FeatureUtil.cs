// Written for the build: the layout of model elements from the GIS host's tools (namespace
// Syrofen.ArcGIS.UI, which no part declares), with only the members the tools call. Elements are laid
// out in the model through the core's domain manager, on the project the core has open.
using System;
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
