/*
 * Writes imported InRoads link and pipe elements into the current domain element as field values
 * keyed by CurrentId. These values include inverts, start and stop node ids, boundary geometry, a
 * 3D real geometry blob, material and UDX fields. Both SetData overloads build the boundary
 * polyline through GetAdjustedPoints, which moves the end vertices onto the point of the connected
 * upstream or downstream node. The three-argument SetData can drop the link entirely when its end
 * nodes lack a positive HMId. Its productFlag decides whether material and UDX fields are written.
 */
using System.Data.OleDb;
using Syrofen.Support.Support;
using Syrofen.Framework;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Mapping;
using Syrofen.StormSewer.Support.InRoads.Data;


namespace Syrofen.StormSewer.Support.InRoads.Import
{
    /// <summary>
    /// Base for link-type importers; subclasses supply the domain element type and inherit the link
    /// field mapping.
    /// </summary>
    public abstract class InRoadsLinkImporter : InRoadsDomainElementImporter
    {
        #region Constructors

        public InRoadsLinkImporter(InRoadsImportProject pProj, InRoadsElementProcessor processorData, DomainElementType domType)
            : base(pProj, processorData, domType)
        {
        }

        #endregion Constructors

        #region Protected Methods

        /// <summary>
        /// Copies each 3D vertex as a 2D point into a new array, so the source Points3d are left
        /// untouched. Assumes at least one vertex, since index 0 and the last index are written
        /// directly.
        /// </summary>
        protected GeometryPoint[] GetAdjustedPoints(InRoadsUtilities pLink)
        {
            GeometryPoint[] aPtsAdjusted = new GeometryPoint[pLink.Points3d.Length];
            for (int i = 0; i < aPtsAdjusted.Length; i++)
            {
                aPtsAdjusted[i] = new GeometryPoint(pLink.Points3d[i].X, pLink.Points3d[i].Y);
            }

            // Snaps the first vertex to the upstream node's point, so the drawn link meets its
            // node exactly; with three vertices only index 0 changes here.
            InRoadsNode pUNode = pLink.UpstreamElement as InRoadsNode;
            if (pUNode != null && pUNode.Point != null)
            {
                aPtsAdjusted[0] = (GeometryPoint)pUNode.Point;
            }

            InRoadsNode pDNode = pLink.DownstreamElement as InRoadsNode;
            if (pDNode != null && pDNode.Point != null)
            {
                aPtsAdjusted[aPtsAdjusted.Length - 1] = (GeometryPoint)pDNode.Point;
            }

            return aPtsAdjusted;
        }

        /// <summary>
        /// Unlike the overload above, this one writes the node points straight into the array
        /// returned by pLink.Points rather than into a new copy.
        /// </summary>
        protected GeometryPoint[] GetAdjustedPoints(InRoadsLink pLink)
        {
            GeometryPoint[] aPtsAdjusted = pLink.Points;
            InRoadsNode pUNode = pLink.UpstreamElement as InRoadsNode;

            if (pUNode != null && pUNode.Point != null)
            {
                aPtsAdjusted[0] = (GeometryPoint)pUNode.Point;
            }

            InRoadsNode pDNode = pLink.DownstreamElement as InRoadsNode;
            if (pDNode != null && pDNode.Point != null)
            {
                aPtsAdjusted[aPtsAdjusted.Length - 1] = (GeometryPoint)pDNode.Point;
            }

            return aPtsAdjusted;
        }

        /// <summary>
        /// When linkType is true, or the element is not an arc pipe, geometry comes from the link's
        /// own vertices. Otherwise it comes from the pipe's arc geometry.
        /// </summary>
        protected override void SetData(InRoadsElement pElement, bool productFlag, bool linkType)
        {
            InRoadsLink pLink = pElement as InRoadsLink;
            InRoadsPipe pPipe = pElement as InRoadsPipe;
            bool hydraullicsArcGeometry;

            // Don't use hydraulics arc geometry if
            // Create link type
            // or if pipe is not an Arc pipe.
            hydraullicsArcGeometry = linkType ? false : (pPipe != null && pPipe.IsArc);

            if (pLink != null)
            {
                // A link is skipped with no fields written unless both end elements exist and
                // carry a positive HMId, which is the id recorded as the topology start and stop
                // nodes.
                if (pLink.UpstreamElement == null || pLink.DownstreamElement == null || pLink.UpstreamElement.HMId <= 0 || pLink.DownstreamElement.HMId <= 0)
                {
                    return;
                }
                
                // An invert of -99999.0 is stored as zero, both on the link and in the written
                // fields.
                if (pLink.InvertIn == -99999.0)
                {
                    pLink.InvertIn = 0;
                }

                if (pLink.InvertOut == -99999.0)
                {
                    pLink.InvertOut = 0;
                }

                //  Common properties
                SetValue("Label", CurrentId, pElement.Name);
                SetValue("Notes", CurrentId, "InRoads Imported Link");

                SetValue("Physical_UpstreamInvert", CurrentId, pLink.InvertIn);
                SetValue("Physical_DownstreamInvert", CurrentId, pLink.InvertOut);

                SetValue("HMITopologyStartNodeID", CurrentId, pLink.UpstreamElement.HMId);
                SetValue("HMITopologyStopNodeID", CurrentId, pLink.DownstreamElement.HMId);
                

                // For Create Link Only
                if (!productFlag)
                {
                    // Set only when productFlag is false, so the explicit inverts written above
                    // stay as given.
                    SetValue("Physical_SetInvertToUpstream", CurrentId, false);
                    SetValue("Physical_SetInvertToDownstream", CurrentId, false);
                }

                GeometryPoint3D[] pts;
                GeometryPoint[] boundryPts;

                // Create Geometry using real geometry            
                if (hydraullicsArcGeometry)
                {
                    // The arc branch is reached only when pPipe is non-null, so this call cannot
                    // run for plain links. The arc points serve as both the boundary and real
                    // geometry.
                    boundryPts = pPipe.GetArcGeometry();
                    pts = new GeometryPoint3D[boundryPts.Length];

                    for (int i = 0; i < boundryPts.Length; i++)
                    {
                        pts[i] = new GeometryPoint3D(boundryPts[i].X, boundryPts[i].y, 0);
                    }
                }
                else
                {
                    pts = new Syrofen.Support.Support.GeometryPoint3D[pLink.Points.Length];
                    for (int i = 0; i < pLink.Points.Length; i++)
                    {
                        pts[i] = new Syrofen.Support.Support.GeometryPoint3D(pLink.Points[i].X, pLink.Points[i].y, 0);
                    }
                    // Boundary geometry uses node-snapped points, while the real geometry above
                    // keeps the raw link vertices.
                    boundryPts = GetAdjustedPoints(pLink);
                }
                // Only the end vertices receive elevations. For five points, pts[0].z is InvertIn,
                // pts[4].z is InvertOut, and pts[1] to pts[3] stay at zero.
                pts[0].z = pLink.InvertIn;
                pts[pts.Length - 1].z = pLink.InvertOut;

                // Encodes the 3D points as a line-string byte array for the HMIRealGeometry field.
                byte[] realGeomPts = RealGeometryHelper.WritePoints(pts, wkbGeometryType.wkbLineString);

                SetValue("HMIRealGeometry", CurrentId, realGeomPts);
                SetValue("HMIGeometry", CurrentId, boundryPts);
                
                // Create Link only
                if (productFlag)
                {
                    // With productFlag set, neither material nor UDX fields are written.
                    return;
                }
                SetValue("Physical_Material", CurrentId, pLink.Material);
            }
            else
            {
                // A non-link element with productFlag set writes nothing. Otherwise it falls
                // through to UDX import with a null link.
                if (productFlag)
                {
                    return;
                }
            }

            ImportUDXFields(pLink);
        }

        /// <summary>
        /// Runs the base mapping first, then overwrites Notes and adds the link-specific fields.
        /// </summary>
        protected override void SetData(InRoadsElement pElement)
        {
            base.SetData(pElement);
            InRoadsLink pLink = pElement as InRoadsLink;
            if (pLink != null)
            {
                //  Common properties
                SetValue("Notes", CurrentId, "InRoads Imported Link");


                if (pLink.InvertIn == -99999.0)
                {
                    pLink.InvertIn = 0;
                }

                if (pLink.InvertOut == -99999.0)
                {
                    pLink.InvertOut = 0;
                }

                SetValue("Physical_SetInvertToUpstream", CurrentId, false);
                SetValue("Physical_SetInvertToDownstream", CurrentId, false);

                SetValue("Physical_UpstreamInvert", CurrentId, pLink.InvertIn);
                SetValue("Physical_DownstreamInvert", CurrentId, pLink.InvertOut);

                // Unlike the three-argument overload, this one keeps the link when endpoints are
                // missing and does not check HMId values; it only skips the topology ids.
                if (pLink.UpstreamElement != null && pLink.DownstreamElement != null)
                {
                    SetValue("HMITopologyStartNodeID", CurrentId, pLink.UpstreamElement.HMId);
                    SetValue("HMITopologyStopNodeID", CurrentId, pLink.DownstreamElement.HMId);
                }

                // Create Geometry using boundary geometry                               
                GeometryPoint[] boundryPts = GetAdjustedPoints(pLink);
                // Material is always written here, with no flag to suppress it.
                SetValue("HMIGeometry", CurrentId, boundryPts);
                SetValue("Physical_Material", CurrentId, pLink.Material);                
            }
            // Called even when pElement is not an InRoadsLink, in which case pLink is null.
            ImportUDXFields(pLink);
        }

        #endregion Protected Methods
    } //end class
} //end namespace
