/*
 * Computes the horizontal bend angle, in degrees, between a conduit and the conduit that continues
 * downstream from it. GetBendAngle takes the lower-invert end of the link as the junction node. It
 * looks first among links leaving that node and then among links entering it, and accepts the
 * first other conduit whose inverts slope away from the node. It then takes the last polyline
 * segment of each link at that node and measures the turn between the arriving and leaving
 * directions with a dot product. When no such conduit is found, it returns 0. Field handles are
 * fetched lazily and cached per instance.
 */
using System;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Domain;

namespace Syrofen.Calculations.StormSewer.Support
{
     public class BendAngleCalculator
     {
          #region Public constructors

          public BendAngleCalculator(IDomainDataSet domainDataSet)
          {
               m_domainDataSet = domainDataSet;
          }

          #endregion
   
          #region Public methods

          /// <summary>
          /// The result is a deflection from straight-ahead flow: 0 means the downstream conduit
          /// carries straight on, 90 a right-angle turn, 180 a full reversal. Any failure to find a
          /// qualifying neighbour yields 0.0, the same value as a straight run.
          /// </summary>
          public double GetBendAngle(int linkId)
          {
               int startNodeId = (int)StartNodeField.GetValue(linkId);
               int stopNodeId = (int)StopNodeField.GetValue(linkId);
               double startInvert = (double)StartInvertField.GetValue(linkId);
               double stopInvert = (double)StopInvertField.GetValue(linkId);

               // Always look at the downstream link.
               //
               int adjacentNodeID = stopNodeId;
               // The junction is the end with the lower invert. On a tie the stop node is used,
               // because the switch to the start node happens only when the start invert is
               // strictly lower.
               bool isStartDown = true;
               if (startInvert < stopInvert)
               {
                    adjacentNodeID = startNodeId;
                    isStartDown = false;
               }

               // Search for downstream link
               //
               bool isFound = false;
               int downstreamLinkID = 0;
               bool isDownstreamLinkStartDown;
               // The outgoing search is tried first. The incoming search runs when the node has no
               // outgoing links, and also when it has some but none qualifies.
               HmIDCollection outgoingLinkIDs = ((IDomainDataSetSearch)m_domainDataSet).GetOutcomingLinkIDsFromNode(adjacentNodeID);
               if (outgoingLinkIDs.Count > 0 &&
                    FindDownstreamLinkFromOutgoingLinks(linkId, outgoingLinkIDs, out downstreamLinkID, out isDownstreamLinkStartDown))
               {
                         isFound = true;
               }
               else
               {
                    HmIDCollection incomingLinkIDs = ((IDomainDataSetSearch)m_domainDataSet).GetIncomingLinkIDsToNode(adjacentNodeID);
                    isFound = FindDownstreamLinkFromIncomingLinks(
                                  linkId, 
                                  incomingLinkIDs, 
                                  out downstreamLinkID, 
                                  out isDownstreamLinkStartDown);
               }

               // Good downstream link is found: Caluclate bend angle.
               //
               if (isFound && downstreamLinkID != 0)
               {
                    // Both links are read as point arrays; only the vertex at the junction and its
                    // immediate neighbour on each link take part in the angle.
                    GeometryPoint[] link = (GeometryPoint[])LinkGeometryField.GetValue(linkId);
                    GeometryPoint[] downLink = (GeometryPoint[])LinkGeometryField.GetValue(downstreamLinkID);

                    double x1, y1, x2, y2, x3, y3;
                    // x1,y1 is the upstream link's vertex at the junction, and x2,y2 is the vertex
                    // just before it along that link. The branch follows which end of the link was
                    // chosen as the junction.
                    if (isStartDown)
                    {
                         x1 = link[link.Length - 1].X;
                         y1 = link[link.Length - 1].Y;
                         x2 = link[link.Length - 2].X;
                         y2 = link[link.Length - 2].Y;
                    }
                    else
                    {
                         x1 = link[0].X;
                         y1 = link[0].Y;
                         x2 = link[1].X;
                         y2 = link[1].Y;
                    }

                    // For an outgoing link the junction is at its start, so the second vertex is
                    // the next point away from the node. For an incoming link the junction is at
                    // its end, so the second-to-last vertex is used.
                    if (isDownstreamLinkStartDown)
                    {
                         x3 = downLink[1].X;
                         y3 = downLink[1].Y;
                    }
                    else
                    {
                         x3 = downLink[downLink.Length - 2].X;
                         y3 = downLink[downLink.Length - 2].Y;
                    }

                    // The first vector points along the upstream link into the junction, and the
                    // second points from the junction out along the downstream link. Example:
                    // upstream from (0,0) to (10,0) gives (10,0); downstream to (10,5) gives
                    // (0,5); the normalised dot product is 0, acos gives π/2, and the result is 90
                    // degrees.
                    double dx1 = x1 - x2; 
                    double dy1 = y1 - y2;
                    double dx2 = x3 - x1; 
                    double dy2 = y3 - y1;
                    double length1 = Math.Sqrt(dx1*dx1 + dy1*dy1);
                    double length2 = Math.Sqrt(dx2*dx2 + dy2*dy2);
                    double innerProduct = (dx1*dx2 + dy1*dy2)/(length1*length2);
                    double angle = Math.Acos(innerProduct);

                    // Acos returns NaN when rounding pushes the cosine just past ±1, or when a
                    // zero-length segment makes the division 0/0. Both cases are reported as a
                    // straight run.
                    if (Double.IsNaN(angle))
                         angle = 0.0;

                    // Converts radians to degrees; the expression is the same as multiplying by
                    // 180/π.
                    double bendAngle = angle*360.0/2.0/System.Math.PI;

                    return bendAngle;
               }
               return 0.0;
          }

          #endregion

          #region Private methods

          /// <summary>
          /// Walks the candidates in collection order and returns the first conduit-typed link
          /// other than the upstream one whose start invert is strictly above its stop invert,
          /// meaning it falls away from the shared node. The direction flag is true because the
          /// junction is at this link's start.
          /// </summary>
          private bool FindDownstreamLinkFromOutgoingLinks(
                       int upstreamLinkId, 
                       HmIDCollection linkIds,
                       out int downstreamLinkId,
                       out bool sameStartStopDirection)
          {
               // Search the outgoing links first.
               //
               for (int i = 0; i < linkIds.Count; ++i)
               {
                    int linkId = linkIds[i];
                    if (m_domainDataSet.DomainElementTypeID(linkId) != (int)DomainElementType.ConduitElementManager)
                         continue;
                    if (linkId == upstreamLinkId)
                         continue;

                    double startInvert = (double)StartInvertField.GetValue(linkId);
                    double stopInvert = (double)StopInvertField.GetValue(linkId);
                    if (startInvert > stopInvert)
                    {
                         downstreamLinkId = linkId;
                         sameStartStopDirection = true;
                         return true;
                    }
               }

               downstreamLinkId = 0;
               sameStartStopDirection = true;
               return false;
          }

          /// <summary>
          /// Mirror of the outgoing search for links whose stop node is the junction. A link
          /// qualifies when its stop invert is strictly higher, so it falls away from the node
          /// toward its start. The flag is false because the junction is at this link's end.
          /// </summary>
          private bool FindDownstreamLinkFromIncomingLinks(
                       int upstreamLinkId, 
                       HmIDCollection linkIds,
                       out int downstreamLinkId,
                       out bool sameStartStopDirection)
          {
               // Search the incoming links.
               //
               for (int i = 0; i < linkIds.Count; ++i)
               {
                    int linkId = linkIds[i];
                    if (m_domainDataSet.DomainElementTypeID(linkId) != (int)DomainElementType.ConduitElementManager)
                         continue;
                    if (linkId == upstreamLinkId)
                         continue;

                    double stopInvert = (double)StopInvertField.GetValue(linkId);
                    double startInvert = (double)StartInvertField.GetValue(linkId);
                    if (stopInvert > startInvert)
                    {
                         downstreamLinkId = linkId;
                         sameStartStopDirection = false;
                         return true;
                    }
               }

               downstreamLinkId = 0;
               sameStartStopDirection = false;
               return false;
          }
        #endregion

          #region Properties

          /// <summary>
          /// The working unit is set once, when the field is first fetched, so every later read of
          /// either invert uses the same unit.
          /// </summary>
          private IField StartInvertField
          {
               get
               {
                    if (m_startInvertField == null)
                    {
                         m_startInvertField = m_domainDataSet.FieldManager.DomainElementField(
                              "Physical_UpstreamInvert",
                              4,
                              3);
                         ((IUnitizedField)m_startInvertField).WorkingUnitIndex = UnitConversionManager.UnitIndex.FootPerFoot;
                    }
                    return m_startInvertField;
               }
          }

          private IField StopInvertField
          {
               get
               {
                    if (m_stopInvertField == null)
                    {
                         m_stopInvertField = m_domainDataSet.FieldManager.DomainElementField(
                              "Physical_DownstreamInvert",
                              4,
                              3);
                         ((IUnitizedField)m_stopInvertField).WorkingUnitIndex = UnitConversionManager.UnitIndex.FootPerFoot;
                    }
                    return m_stopInvertField;
               }
          }

          /// <summary>
          /// The node IDs read through this field and the stop node field decide which end of the
          /// link becomes the junction.
          /// </summary>
          private IField StartNodeField
          {
               get
               {
                    if (m_startNodeField == null)
                    {
                         m_startNodeField = m_domainDataSet.FieldManager.DomainElementField(
                              "HMITopologyStartNodeID",
                              2,
                              21);
                    }
                    return m_startNodeField;
               }
          }

          private IField StopNodeField
          {
               get
               {
                    if (m_stopNodeField == null)
                    {
                         m_stopNodeField = m_domainDataSet.FieldManager.DomainElementField(
                              "HMITopologyStopNodeID",
                              2,
                              21);
                    }
                    return m_stopNodeField;
               }
          }

          private IField LinkGeometryField
          {
               get
               {
                    if (m_linkGeometryField == null)
                    {
                         m_linkGeometryField = m_domainDataSet.FieldManager.DomainElementField(
                              "HMIGeometry",
                              1,
                              21);
                    }
                    return m_linkGeometryField;
               }
          }
     
          #endregion

          #region Class attributes

          /// <summary>
          /// The data set is also cast to IDomainDataSetSearch for topology queries, so it must
          /// implement that interface as well.
          /// </summary>
          private IDomainDataSet m_domainDataSet;
          private IField m_startInvertField;
          private IField m_stopInvertField;
          private IField m_startNodeField;
          private IField m_stopNodeField;
          private IField m_linkGeometryField;

          #endregion
     }
}
