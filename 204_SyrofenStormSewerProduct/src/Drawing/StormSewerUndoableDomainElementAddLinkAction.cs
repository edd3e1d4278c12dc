/*
 * Extends the link-add action so that, after the base adds the link, the stop node's elevations
 * can be set from the terrain break lines the link crosses. GetElevationFromBreaklineIntersect
 * treats the link as the straight segment from its first to its last geometry point. It flattens
 * each break line to 2D with Convert3DLineTo2DLine and interpolates Z at the first crossing found.
 * DoActionBasic writes that elevation only when the application model supports node
 * ground-elevation updates, an elevation was found, and Is2DMeshNode accepts the stop node.
 */
using System.Collections.Generic;
using Syrofen.Framework.Support;
using Syrofen.Drawing.Domain;
using Syrofen.Domain;
using Syrofen.Framework.Application;
using Syrofen.Support.Support;
using Syrofen.Support.Library;
using Syrofen.StormSewerProduct.Application;
using Syrofen.Support.Units;

namespace Syrofen.StormSewerProduct.Drawing
{
    public class StormSewerUndoableDomainElementAddLinkAction : UndoableDomainElementAddLinkAction
    {
        /// <summary>
        /// Break lines as 3D polylines; null is allowed and makes the elevation lookup return NaN.
        /// </summary>
        private IList<GeometryPoint3D[]> m_breakLinePoints;
        /// <summary>
        /// Height added to the break-line elevation for the second field written in DoActionBasic.
        /// </summary>
        const double MESH_HT_FT = 30;
        const double MESHLINK_HT_FT = 50;
       
        #region Constructor
        public StormSewerUndoableDomainElementAddLinkAction(int elementTypeID, IDomainElementManager manager, DomainElementEventChannel channel, IDomainProject project, string label, GeometryPoint[] geometry, int startId, int stopId, IDomainElementManager startNodeManager, IDomainElementManager stopNodeManager, int stopNodeAttachedLinkCount, IList<GeometryPoint3D[]> breakLines)
            : base(elementTypeID, manager, channel, project, label, geometry, startId, stopId, startNodeManager, stopNodeManager, stopNodeAttachedLinkCount)
        {
            m_breakLinePoints = breakLines;
        }
        #endregion

        #region Properties
        private IField Node_UpdateGroundElevationUsingTerrainModelField
        {
            get
            {
                return StopNodeManager.DomainElementField("Physical_UpdateGroundElevationFromTerrainModel", "Physical");
            }
        }

        /// <summary>
        /// Looked up on StopNodeManager on every read; the field name it resolves is
        /// Physical_GroundElevation.
        /// </summary>
        IEditField Node_InvertElevationField
        {
            get
            {
                return (IEditField)StopNodeManager.DomainElementField("Physical_GroundElevation", "Physical");
            }
        }

        /// <summary>
        /// Looked up on StopNodeManager on every read; the field name it resolves is
        /// Physical_InvertElevation.
        /// </summary>
        IEditField Node_GroundElevationField
        {
            get
            {
                return (IEditField)StopNodeManager.DomainElementField("Physical_InvertElevation", "Physical");
            }
        }
        #endregion

        #region Methods
        protected double GetElevationFromBreaklineIntersect()
        {
            // Intermediate vertices are ignored: only the line from the first to the last point is
            // tested against each break line.
            GeometryPoint start = Geometry[0];
            GeometryPoint end = Geometry[Geometry.Length - 1];

            double thisLineElevation = double.NaN;
            if (m_breakLinePoints == null)
            {
                return thisLineElevation;
            }

            // Break lines are tried in list order and the first one that crosses wins; later
            // crossings are never considered.
            foreach (GeometryPoint3D[] breakLine in m_breakLinePoints)
            {
                GeometryPoint[] convertedLines = Convert3DLineTo2DLine(breakLine);

                int intersectIndex;
                double intersectX;
                double intersectY;

                if (!MathLibrary.CheckIfLineIntersectWithPolyline(start, end, convertedLines, out intersectIndex, out intersectX, out intersectY))
                {
                    // if there's no intersection
                    continue;
                }

                // The crossing lies on the break-line segment from vertex intersectIndex to the
                // next vertex, and their Z values are blended.
                GeometryPoint3D p1 = breakLine[intersectIndex];
                GeometryPoint3D p2 = breakLine[intersectIndex + 1];
                double t = 1;

                // t is the fraction along that segment, measured in X unless the segment is
                // vertical in plan, then in Y. Example: p1 (0,0,10) and p2 (10,0,20) with the
                // crossing at x 4 give t 0.4 and an elevation of 0.6×10 + 0.4×20 = 14.
                if (p1.X != p2.X)
                {
                    t = (intersectX - p1.X) / (p2.X - p1.X);
                }
                else
                {
                    t = (intersectY - p1.Y) / (p2.Y - p1.Y);
                }

                thisLineElevation = (1 - t) * p1.Z + t * p2.Z;

                return thisLineElevation;
            }

            // No break line crossed the link, so NaN tells the caller there is no elevation.
            return thisLineElevation;
        }

        /// <summary>
        /// Drops Z and keeps X and Y in the same order, giving an array of equal length for the 2D
        /// intersection test.
        /// </summary>
        protected GeometryPoint[] Convert3DLineTo2DLine(GeometryPoint3D[] line3D)
        {
            GeometryPoint[] line = new GeometryPoint[line3D.Length];
            for (int i = 0; i < line3D.Length; i++)
            {
                GeometryPoint p = new GeometryPoint(line3D[i].X, line3D[i].Y);
                line[i] = p;
            }
            return line;
        }

        /// <summary>
        /// Returns false whatever nodeID is given; that result decides whether DoActionBasic writes
        /// the stop node's elevations.
        /// </summary>
        protected bool Is2DMeshNode(int nodeID)
        {
            return false;
        }
        #endregion 

        #region UndoableDomainElementAddLinkAction Members

        protected override void DoActionBasic()
        {
            // The base add runs first, and every early return below skips only the elevation step,
            // not the link creation.
            base.DoActionBasic();

            IDomainElementType nodeType = Project.DomainDataSet.DomainDataSetType().DomainElementType(Project.DomainDataSet.DomainElementTypeID(StopNodeID));
            if (!((StormSewerProductApplicationModel)Project.ProjectManager.ApplicationModel).SupportUpdateNodeGroundElevation)
            {
                return;
            }

            // NaN means no break line crossed the link, and the node is then left unchanged.
            double elev = GetElevationFromBreaklineIntersect();
            if (double.IsNaN(elev))
            {
                return;
            }

            if (Is2DMeshNode(StopNodeID))
            {
                // The first field gets the interpolated elevation and the second gets it plus
                // MESH_HT_FT, so an elevation of 14 writes 14 and 44.
                Node_InvertElevationField.SetValue(StopNodeID, elev);
                Node_GroundElevationField.SetValue(StopNodeID, elev + MESH_HT_FT);
            }
        }
        #endregion
    }
}
