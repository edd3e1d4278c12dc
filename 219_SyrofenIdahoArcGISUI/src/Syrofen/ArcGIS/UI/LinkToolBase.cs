// The base of the plug-in's link placement tools (namespace Syrofen.ArcGIS.UI), with only the members
// the tools and the link sketch's commands use. Each left click picks the node the click falls on
// (within the host's selection tolerance, but for the node types the tool's links may not connect to) or
// else lays out a node of the current node type; from the second click on, a link of the current link
// type joins it to the node before. While bending, a click adds a bend to the link being sketched
// instead. The sketch goes on from the last node until a double click, Escape or the Done command ends
// it. One sketch is open at a time: the node and link type commands (ChangeNodeCommand,
// ChangeLinkCommand, ChangeBendCommand) and DoneLinkCommand reach it through the class.
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using ESRI.ArcGIS.Geometry;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Support.Support;

namespace Syrofen.ArcGIS.UI
{
	public abstract class LinkToolBase : NodeToolBase
	{
		private static LinkToolBase s_sketchTool;
		private readonly int m_iLinkTypeId;
		protected bool m_bInSketch;
		private ElementIdentifier m_lastNode;
		private IPoint m_lastPoint;
		private readonly List<IPoint> m_bends = new List<IPoint>();

		protected LinkToolBase(int linkTypeId, int nodeTypeId)
			: base(nodeTypeId)
		{
			m_iLinkTypeId = linkTypeId;
			CurrentLinkType = linkTypeId;
			CurrentNodeType = nodeTypeId;
		}

		/// <summary>The element type of the next node laid out.</summary>
		public static int CurrentNodeType { get; set; }

		/// <summary>The element type of the next link laid out.</summary>
		public static int CurrentLinkType { get; set; }

		/// <summary>While set, a click adds a bend to the link being sketched instead of a node.</summary>
		public static bool Bending { get; set; }

		/// <summary>Ends the open link sketch.</summary>
		public static void EndLink()
		{
			if (s_sketchTool != null)
				s_sketchTool.EndSketch();
		}

		/// <summary>The node types a link of this tool may not connect to: a click on one lays out a new node.</summary>
		protected virtual int[] DisallowConnectivityNodeIds { get { return new int[0]; } }

		/// <summary>Called after each node of the sketch, laid out or picked.</summary>
		protected virtual void PostNodeLayout()
		{
		}

		/// <summary>The host makes the tool current: its own node and link types are the current ones.</summary>
		public override void OnClick()
		{
			CurrentLinkType = m_iLinkTypeId;
			CurrentNodeType = m_iElementTypeId;
			Bending = false;
		}

		public override void OnMouseDown(int button, int shift, int x, int y)
		{
			if (button != 1 || m_pMxApplication == null)
				return;
			try
			{
				IPoint point = ToMapPoint(x, y);
				if (m_bInSketch && Bending)
				{
					m_bends.Add(point);
					return;
				}
				IPoint nodePoint;
				ElementIdentifier node = FeatureUtil.PickNode(point, SearchTolerance(x, y), DisallowConnectivityNodeIds, out nodePoint);
				if (node == null)
				{
					int nodeTypeId = CurrentNodeType;
					node = new ElementIdentifier(nodeTypeId, FeatureUtil.LayoutNode(nodeTypeId, point));
				}
				else
				{
					// The click fell on the sketch's last node (as a double click's second press does): no link to itself.
					if (m_bInSketch && node.ElementTypeID == m_lastNode.ElementTypeID && node.ID == m_lastNode.ID)
						return;
					point = nodePoint;
				}
				if (m_bInSketch)
				{
					List<IPoint> points = new List<IPoint>();
					points.Add(m_lastPoint);
					points.AddRange(m_bends);
					points.Add(point);
					FeatureUtil.LayoutLink(CurrentLinkType, points.ToArray(), m_lastNode, node);
				}
				m_bends.Clear();
				PostNodeLayout();
				m_lastNode = node;
				m_lastPoint = point;
				m_bInSketch = true;
				s_sketchTool = this;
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
			m_bends.Clear();
			Bending = false;
			CurrentNodeType = m_iElementTypeId;
			CurrentLinkType = m_iLinkTypeId;
			if (s_sketchTool == this)
				s_sketchTool = null;
		}
	}
}
