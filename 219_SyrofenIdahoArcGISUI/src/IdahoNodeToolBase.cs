/*
 * Places network node features for one element type, which the constructor hands to NodeToolBase
 * and which is read back as m_iElementTypeId. A left click with a tool of element type 71 takes
 * its own path: the screen point is turned into a map point, checked against the document's
 * spatial reference, and tested for polyline features under it while a spatial cache filled around
 * the point is held. If the first hit has element type 69 the new node is attached to that
 * feature; otherwise a plain node is laid out. Any other button or element type is handed
 * unchanged to NodeToolBase.
 */
using Syrofen.ArcGIS;
using Syrofen.ArcGIS.UI;
using Syrofen.Framework.Windows.Forms;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Support.Support;
using System;

namespace Syrofen.Idaho.ArcGIS.UI
{
	public class IdahoNodeToolBase : NodeToolBase
	{
		public IdahoNodeToolBase(int elementTypeId)
			: base(elementTypeId)
		{
		}

		public override void OnMouseDown(int button, int shift, int x, int y)
		{
			if (button == 1 && (m_iElementTypeId == 71))
			{
				IApplicationManager applicationManager = null;
				IArcGISProjectGeodatabase arcGISProjectGeodatabase = null;
				// Stays false when there is no application manager or no current project, so such
				// a click ends in the out-of-bounds warning rather than a layout.
				bool isInsideSpatialReference = false;
				// An ID of -1 means no feature was picked, which sends the click to the plain node
				// layout below.
				ElementIdentifier domainElementInfo = new ElementIdentifier(-1, -1);
				ESRI.ArcGIS.Geometry.IPoint point = m_pMxApplication.Display.DisplayTransformation.ToMapPoint(x, y);
				applicationManager = ApplicationManagerBase.GetInstance();
				if (applicationManager != null && applicationManager.CurrentProject != null)
				{
					arcGISProjectGeodatabase = applicationManager.CurrentProject.ArcGISProjectGeodatabase;
					isInsideSpatialReference = ArcGISUtil.IsInsideSpatialReference(point, applicationManager.Application.Document);
				}
				if (isInsideSpatialReference)
				{
					if (arcGISProjectGeodatabase != null)
					{
						int[] feature_type_ids = arcGISProjectGeodatabase.GetDomainIdsByGeometry(ESRI.ArcGIS.Geometry.esriGeometryType.esriGeometryPolyline);
						IArcGISFeature[] intersectingFeatures = null;
						// The cache is cleared in the finally block, so it is released even when
						// the intersection search throws.
						ESRI.ArcGIS.Geodatabase.ISpatialCacheManager spatialCache = ArcGISUtil.FillSpatialCacheAroundPoint(applicationManager.CurrentProject.Workspace, point);
						try
						{
							intersectingFeatures = ArcGISUtil.FindIntersectingFeatures(applicationManager.CurrentProject, feature_type_ids, point);
						}
						finally
						{
							ArcGISUtil.ClearSpatialCache(spatialCache);
						}
						// Only the first intersecting feature is examined; if it is not type 69,
						// the node is laid out unattached even when a later hit is type 69.
						if (intersectingFeatures.Length != 0)
						{
							if (intersectingFeatures[0].ElementTypeId == 69)
							{
								domainElementInfo = new ElementIdentifier(intersectingFeatures[0].ElementTypeId, intersectingFeatures[0].ElementId);
							}
						}
					}
					try
					{
						if (domainElementInfo.ID > -1)
						{
							IdahoFeatureUtil.LayoutIsolationValveAttach(m_iElementTypeId, point, domainElementInfo);
						}
						else
						{
							FeatureUtil.LayoutNode(m_iElementTypeId, point);
						}
					}
					catch (Exception exc)
					{
						// Layout failures are shown as a warning with the full exception text and
						// do not propagate out of the mouse handler.
						MessageBoxLibrary.ShowWarning(exc.ToString(), string.Empty);
					}
				}
				else
				{
					MessageBoxLibrary.ShowWarning(TextManager.Current["outOfBounds"], string.Empty);
				}
			}
			else
			{
				base.OnMouseDown(button, shift, x, y);
			}
		}

		/// <summary>
		/// Builds a new array holding only element type 24 each time it is read.
		/// </summary>
		protected override int[] DisallowSplitLinkElementIds { get { return new int[] { 24 }; } }
	}
}
