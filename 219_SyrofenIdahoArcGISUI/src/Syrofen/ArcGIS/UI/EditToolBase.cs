// The base of the plug-in's edit tool (namespace Syrofen.ArcGIS.UI), with only the members its callers
// use (EditToolCommand, ReconnectCommand). While the tool is current, a left click selects the feature
// under it in the host's map and a left drag the features in the rectangle; the tool's shortcut menu
// offers the commands that fit the selection, and the reconnect command makes the next click on a node
// the new end of the selected link (the end nearer where the menu was opened), through the core's domain
// manager.
using System;
using ESRI.ArcGIS.ArcMapUI;
using ESRI.ArcGIS.Carto;
using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.SystemUI;
using Syrofen.Domain;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Support.Support;

namespace Syrofen.ArcGIS.UI
{
	public abstract class EditToolBase : ParentCommandBase, ITool
	{
		/// <summary>Set by the shortcut menu's reconnect command; the tool starts the reconnect once the menu closes.</summary>
		public static bool Reconnecting { get; set; }

		/// <summary>The ProgId by which the host knows the tool.</summary>
		protected string m_sProgId;

		/// <summary>Whether a selection rectangle is being dragged.</summary>
		protected bool m_bInSelectionRect;

		private IPoint m_pressPoint;
		private IPoint m_menuPoint;
		private ElementIdentifier m_reconnectLink;
		private bool m_reconnectStart;

		protected EditToolBase()
		{
			RequiresProject = true;
		}

		/// <summary>The node types that split no link.</summary>
		protected abstract int[] DisallowSplitNodeElementIds { get; }

		/// <summary>The link types that no node splits.</summary>
		protected abstract int[] DisallowSplitLinkElementIds { get; }

		/// <summary>Whether the selected node lies on a link (but for the disallowed types) that does not end at it.</summary>
		protected bool CanSplit(int x, int y)
		{
			ElementIdentifier node = SelectedElementOf(esriGeometryType.esriGeometryPoint);
			return node != null && Array.IndexOf(DisallowSplitNodeElementIds, node.ElementTypeID) < 0 && CrossesLink(node, x, y, DisallowSplitLinkElementIds);
		}

		/// <summary>Whether the selected node lies on a link that does not end at it.</summary>
		protected bool CanAttach(int x, int y)
		{
			ElementIdentifier node = SelectedElementOf(esriGeometryType.esriGeometryPoint);
			return node != null && CrossesLink(node, x, y, new int[0]);
		}

		/// <summary>Whether one link is selected; its end nearer the window point is the one a reconnect moves.</summary>
		protected bool CanReconnect(int x, int y)
		{
			m_menuPoint = ToMapPoint(x, y);
			return SelectedElementOf(esriGeometryType.esriGeometryPolyline) != null;
		}

		protected bool CanReverseLink(int x, int y)
		{
			return SelectedElementOf(esriGeometryType.esriGeometryPolyline) != null;
		}

		/// <summary>Whether the one element selected is a directed node the core can turn round.</summary>
		protected bool CanReverseDirectedNode(int x, int y)
		{
			ElementIdentifier node = SelectedElementOf(esriGeometryType.esriGeometryPoint);
			IApplicationManager manager = ApplicationManagerBase.GetInstance();
			return node != null && manager.DomainManager.CanReverseDirectedNode(node, FeatureUtil.CurrentProject(manager));
		}

		/// <summary>Starts moving the selected link's end nearer where the menu was opened; the next click names the node.</summary>
		protected void StartReconnect()
		{
			Reconnecting = false;
			m_reconnectLink = SelectedElementOf(esriGeometryType.esriGeometryPolyline);
			if (m_reconnectLink == null || m_menuPoint == null)
				return;
			IDomainDataSet dataSet = ApplicationManagerBase.GetInstance().CurrentProject.DomainDataSet;
			ElementIdentifier[] ends = FeatureUtil.LinkEnds(dataSet, m_reconnectLink);
			m_reconnectStart = Distance(dataSet, ends[0]) <= Distance(dataSet, ends[1]);
		}

		private ElementIdentifier SelectedElementOf(esriGeometryType geometryType)
		{
			ElementIdentifier element = FeatureUtil.SelectedElement();
			IArcGISProject project = ApplicationManagerBase.GetInstance().CurrentProject;
			if (element == null || Array.IndexOf(project.ArcGISProjectGeodatabase.GetDomainIdsByGeometry(geometryType), element.ElementTypeID) < 0)
				return null;
			return element;
		}

		private bool CrossesLink(ElementIdentifier node, int x, int y, int[] excludedLinkTypeIds)
		{
			IArcGISProject project = ApplicationManagerBase.GetInstance().CurrentProject;
			int[] linkTypeIds = Array.FindAll(project.ArcGISProjectGeodatabase.GetDomainIdsByGeometry(esriGeometryType.esriGeometryPolyline), id => Array.IndexOf(excludedLinkTypeIds, id) < 0);
			foreach (IArcGISFeature link in ArcGISUtil.FindIntersectingFeatures(project, linkTypeIds, ToMapPoint(x, y)))
			{
				ElementIdentifier[] ends = FeatureUtil.LinkEnds(project.DomainDataSet, new ElementIdentifier(link.ElementTypeId, link.ElementId));
				if (Array.TrueForAll(ends, end => end == null || end.ID != node.ID))
					return true;
			}
			return false;
		}

		private double Distance(IDomainDataSet dataSet, ElementIdentifier node)
		{
			if (node == null)
				return double.MaxValue;
			IGeometryPointField field = (IGeometryPointField)dataSet.DomainElementManager(node.ElementTypeID).DomainElementField("HMIGeometry", "HmiDataSetGeometry");
			// In the units the elements are laid out in from the map (as the drawing domain reads geometry).
			field.WorkingUnitIndex = Syrofen.Support.Units.UnitConversionManager.UnitIndex.Feet;
			GeometryPoint point = field.GetPoint(node.ID);
			return Math.Sqrt((point.X - m_menuPoint.X) * (point.X - m_menuPoint.X) + (point.Y - m_menuPoint.Y) * (point.Y - m_menuPoint.Y));
		}

		/// <summary>Moves the reconnected end of the link to the node the click falls on (none: the reconnect ends).</summary>
		private void Reconnect(int x, int y)
		{
			ElementIdentifier link = m_reconnectLink;
			m_reconnectLink = null;
			IPoint location;
			ElementIdentifier node = FeatureUtil.PickNode(ToMapPoint(x, y), SearchTolerance(x, y), new int[0], out location);
			if (node == null)
				return;
			IApplicationManager manager = ApplicationManagerBase.GetInstance();
			ILabeledElementDomainProject project = FeatureUtil.CurrentProject(manager);
			ElementIdentifier[] ends = FeatureUtil.LinkEnds(project.DomainDataSet, link);
			if (m_reconnectStart)
				manager.DomainManager.ReconnectStart(link, ends[0], node, ends[1], project);
			else
				manager.DomainManager.ReconnectStop(link, ends[1], node, ends[0], project);
		}

		#region ITool

		public virtual int Cursor { get { return 0; } }

		/// <summary>A reconnect not finished when the host makes another tool current is dropped.</summary>
		public virtual bool Deactivate()
		{
			m_reconnectLink = null;
			m_pressPoint = null;
			m_bInSelectionRect = false;
			return true;
		}

		public virtual bool OnContextMenu(int x, int y) { return false; }

		public virtual void OnDblClick() { }

		/// <summary>Escape drops a reconnect not finished.</summary>
		public virtual void OnKeyDown(int keyCode, int shift)
		{
			if (keyCode == (int)System.Windows.Forms.Keys.Escape)
				m_reconnectLink = null;
		}

		public virtual void OnKeyUp(int keyCode, int shift) { }

		public virtual void OnMouseDown(int button, int shift, int x, int y)
		{
			if (button != 1 || m_pMxApplication == null)
				return;
			try
			{
				if (m_reconnectLink != null)
					Reconnect(x, y);
				else
					m_pressPoint = ToMapPoint(x, y);
			}
			catch (Exception exc)
			{
				MessageBoxLibrary.ShowWarning(exc.Message, string.Empty);
			}
		}

		/// <summary>A left drag from the press point draws the selection rectangle.</summary>
		public virtual void OnMouseMove(int button, int shift, int x, int y)
		{
			if (button == 1 && m_pressPoint != null)
			{
				IPoint point = ToMapPoint(x, y);
				m_bInSelectionRect |= point.X != m_pressPoint.X || point.Y != m_pressPoint.Y;
			}
		}

		/// <summary>Selects in the host's map what the click or the rectangle takes.</summary>
		public virtual void OnMouseUp(int button, int shift, int x, int y)
		{
			if (button != 1 || m_pressPoint == null)
				return;
			IGeometry shape = m_pressPoint;
			if (m_bInSelectionRect)
			{
				IPoint corner = ToMapPoint(x, y);
				IEnvelope rectangle = new EnvelopeClass();
				rectangle.PutCoords(Math.Min(corner.X, m_pressPoint.X), Math.Min(corner.Y, m_pressPoint.Y), Math.Max(corner.X, m_pressPoint.X), Math.Max(corner.Y, m_pressPoint.Y));
				shape = rectangle;
			}
			m_pressPoint = null;
			m_bInSelectionRect = false;
			IMxDocument document = m_pMxApplication.Document as IMxDocument;
			if (document != null)
				document.FocusMap.SelectByShape(shape, null, !(shape is IEnvelope));
		}

		public virtual void Refresh(int hdc) { }

		#endregion ITool
	}
}
