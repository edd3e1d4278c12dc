// Written for the build: the base of the plug-in's link placement tools (namespace Syrofen.ArcGIS.UI,
// which no part declares), with only the members the tools use. Each left click lays out a node of
// the current node type; from the second click on, a link of the tool's type joins it to the node
// before. The sketch goes on from the last node until a double click or Escape ends it.
using System;
using System.Windows.Forms;
using ESRI.ArcGIS.Geometry;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Support.Support;

namespace Syrofen.ArcGIS.UI
{
	public abstract class LinkToolBase : NodeToolBase
	{
		private readonly int m_iLinkTypeId;
		protected bool m_bInSketch;
		private ElementIdentifier m_lastNode;
		private IPoint m_lastPoint;

		protected LinkToolBase(int linkTypeId, int nodeTypeId)
			: base(nodeTypeId)
		{
			m_iLinkTypeId = linkTypeId;
			CurrentNodeType = nodeTypeId;
		}

		/// <summary>The element type of the next node laid out.</summary>
		protected int CurrentNodeType { get; set; }

		/// <summary>
		/// The node types a link of this tool may not connect to. Each click lays out a new node (no
		/// snapping to an existing node yet), so nothing reads the list so far.
		/// </summary>
		protected virtual int[] DisallowConnectivityNodeIds { get { return new int[0]; } }

		/// <summary>Called after each node the tool lays out.</summary>
		protected virtual void PostNodeLayout()
		{
		}

		public override void OnMouseDown(int button, int shift, int x, int y)
		{
			if (button != 1 || m_pMxApplication == null)
				return;
			try
			{
				IPoint point = m_pMxApplication.Display.DisplayTransformation.ToMapPoint(x, y);
				int nodeTypeId = CurrentNodeType;
				ElementIdentifier node = new ElementIdentifier(nodeTypeId, FeatureUtil.LayoutNode(nodeTypeId, point));
				if (m_bInSketch)
					FeatureUtil.LayoutLink(m_iLinkTypeId, new IPoint[] { m_lastPoint, point }, m_lastNode, node);
				PostNodeLayout();
				m_lastNode = node;
				m_lastPoint = point;
				m_bInSketch = true;
			}
			catch (Exception exc)
			{
				MessageBoxLibrary.ShowWarning(exc.Message, string.Empty);
			}
		}

		public override void OnDblClick()
		{
			EndSketch();
		}

		public override void OnKeyDown(int keyCode, int shift)
		{
			if (keyCode == (int)Keys.Escape)
				EndSketch();
		}

		public override bool Deactivate()
		{
			EndSketch();
			return true;
		}

		private void EndSketch()
		{
			m_bInSketch = false;
			m_lastNode = null;
			m_lastPoint = null;
			CurrentNodeType = m_iElementTypeId;
		}
	}
}
