/*
 * Headwall node that turns its symbol to line up with one attached link: the downstream link when
 * one is set, otherwise the first upstream link. The protected UpdateAngle reads that link's
 * points and measures the angle from this node's end of the link into the link. Clone and
 * CopyDataFromDrawingObject carry over the link-end data, cloned upstream and downstream ID lists
 * and the current downstream ID, so the copy can be reoriented the same way.
 */
#region Imports

using System;

using Syrofen.Support.Library;
using Syrofen.Support.Support;

#endregion Imports

namespace Syrofen.Drawing
{
    public class HeadwallDrawingObject : DirectedNodeDrawingObject
    {
        public HeadwallDrawingObject(Int32 id, LayerDefinition layerDefinition)
            : base(id, layerDefinition) { }

        internal HeadwallDrawingObject(LayerDefinition layerDefinition)
            : base(layerDefinition) { }

        public override void UpdateAngle()
        {
            // The downstream link takes priority, and upstream links are looked at only when none
            // is set; an upstream ID that resolves to no link leaves the angle unchanged.
            if (IsDownstreamSet)
            {
                UpdateAngle(m_currentDownstreamLinkId);
            }
            else if (UpstreamLinkIDs.Count > 0)
            {
                ILinkDrawingObject linkDrawingObject = GetAttachedLink(UpstreamLinkIDs[0]);
                if (linkDrawingObject != null)
                {
                    UpdateAngle(linkDrawingObject);
                }
            }
        }

        public override Object Clone()
        {
            HeadwallDrawingObject headwallDrawingObject = new HeadwallDrawingObject(ID, this.m_layerDefinition);

            headwallDrawingObject.m_linkEndElementData = m_linkEndElementData;
            // The ID lists are cloned so that later link changes on one object do not alter the
            // other object's lists.
            headwallDrawingObject.m_upstreamLinkIds = (Int32Collection)(this.UpstreamLinkIDs.Clone());
            headwallDrawingObject.m_downstreamLinkIds = (Int32Collection)(this.DownstreamLinkIDs.Clone());
            headwallDrawingObject.m_currentDownstreamLinkId = m_currentDownstreamLinkId;

            return headwallDrawingObject;
        }

        public override void CopyDataFromDrawingObject(IDrawingObject drawingObject)
        {
            base.CopyDataFromDrawingObject(drawingObject);

            HeadwallDrawingObject dnDrawingObject = drawingObject as HeadwallDrawingObject;
            if (dnDrawingObject != null)
            {
                m_linkEndElementData = dnDrawingObject.m_linkEndElementData;
                // As in Clone, the source's ID lists are cloned rather than shared, after the base
                // copy has run.
                m_upstreamLinkIds = (Int32Collection)(dnDrawingObject.UpstreamLinkIDs.Clone());
                m_downstreamLinkIds = (Int32Collection)(dnDrawingObject.DownstreamLinkIDs.Clone());
                m_currentDownstreamLinkId = dnDrawingObject.m_currentDownstreamLinkId;
            }
        }

        protected override void UpdateAngle(ILinkDrawingObject linkDrawingObject)
        {
            if (linkDrawingObject == null) { return; }

            GeometryPoint[] linkPoints = linkDrawingObject.Points;

            // When the headwall is the link's start node, the angle runs from the first point to
            // the second, which needs at least two points.
            if (linkDrawingObject.StartNode != null && linkDrawingObject.StartNode.ID == ID)
            {
                Double angle = MathLibrary.CalculateAngleOfLine(linkPoints[0], linkPoints[1]);
                Angle = angle;
            }
            else if (linkDrawingObject.StopNode != null && linkDrawingObject.StopNode.ID == ID)
            {
                // At the stop node the line runs from the last point back to the one before it, so
                // in both cases the angle points from the headwall into the link.
                Double angle = MathLibrary.CalculateAngleOfLine(linkPoints[linkPoints.Length - 1], linkPoints[linkPoints.Length - 2]);
                Angle = angle;
            }
        }
    }
}
