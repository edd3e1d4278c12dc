/*
 * Holds a spatial filter built on a full 3D geometry and derives the inherited reference ring from
 * that geometry's extents instead of taking it from the caller. The ring is built lazily on the
 * first read of ReferenceGeometry and cached in the base class's protected m_geometry field.
 * Assigning FullGeometry clears that cache, so the next read rebuilds the ring from the new
 * extents. The constructor passes null as the base geometry and then assigns FullGeometry, so the
 * ring is never built until it is read. ReferenceGeometry cannot be set directly.
 */
namespace Bentley.EngineeringContent.Storage.ObjectToRelationalStorage
{
    using System;
    using System.Resources;
    using System.IO;
    using Bentley.Geospatial.Support;
    using Bentley.EngineeringContent.Schema;
    using Bentley.Ogc.SpatialReferenceSystems;
    using Bentley.Ogc.Geometry;
    using Bentley.EngineeringContent.Geometry;
    using Bentley.EngineeringContent.SelectionCriteria;
    using Bentley.ECObjects;

    /// <summary>
    /// A concrete instance of IEC3dSpatialFilter
    /// </summary>
    public class EC3dSpatialFilter : ECSpatialFilter, IEC3dSpatialFilter
    {
        /// <summary>
        /// Source geometry for the derived ring; it is only replaced through the FullGeometry
        /// setter, which also clears the cached ring.
        /// </summary>
        private IOgcGeometry m_fullGeometry;

        /// <summary>
        /// Root Level Dump implementation.
        /// </summary>
        override public void Dump(TextWriter writer, string preStr)
        {
            // The base Dump reads ReferenceGeometry through the virtual property, so dumping an
            // instance whose cache is empty builds and caches the ring as a side effect.
            base.Dump(writer, preStr);
            writer.WriteLine(preStr + "IEC3dSpatialFilter.FullGeometry:");

            // Dump the Full Geometry [OGC] object
            IECDump ecFullGeometry = this.FullGeometry as IECDump;
            
            // Full geometry that does not implement IECDump, or is null, adds nothing after the
            // header line.
            if (null != ecFullGeometry)
                ecFullGeometry.Dump(writer, preStr + "  ");
        }

        /// <summary>
        /// Override ReferenceGeometry's accesor behavior to spit out a 2D "Bounding Box" for
        /// this instance's FullGeometry.
        /// </summary>
        override public IOgcCurveRing ReferenceGeometry
        {
            get
            {
                // A null cache means the ring is stale or was never built; a non-null cache is
                // returned unchanged until FullGeometry is assigned again.
                if (null == m_geometry)
                {
                    // FullGeometry must be non-null here, because its LowerLeft and UpperRight
                    // supply every corner of the ring.
                    IOgcPoint lowerLeft = this.FullGeometry.LowerLeft;
                    IOgcPoint upperRight = this.FullGeometry.UpperRight;

                    // Create new [OGC] LinearRing, and populate it with extents
                    IOgcLineString pLine = new ECLineStringValue(null, null, -1);

                    // Corners go counter-clockwise starting at lowerLeft, and each corner takes
                    // its Z from the point whose Y it uses; for lowerLeft (0,0,1) and upperRight
                    // (10,5,3) the ring is (0,0,1), (10,0,1), (10,5,3), (0,5,3), (0,0,1).
                    IOgcPoint point = new ECPointValue(null, null, -1);
                    point.X = lowerLeft.X;
                    point.Y = lowerLeft.Y;
                    point.Z = lowerLeft.Z;
                    pLine.Points.Add(point);

                    point = new ECPointValue(null, null, -1);
                    point.X = upperRight.X;
                    point.Y = lowerLeft.Y;
                    point.Z = lowerLeft.Z;
                    pLine.Points.Add(point);

                    point = new ECPointValue(null, null, -1);
                    point.X = upperRight.X;
                    point.Y = upperRight.Y;
                    point.Z = upperRight.Z;
                    pLine.Points.Add(point);

                    point = new ECPointValue(null, null, -1);
                    point.X = lowerLeft.X;
                    point.Y = upperRight.Y;
                    point.Z = upperRight.Z;
                    pLine.Points.Add(point);

                    // Repeating the first corner closes the ring, giving five points for four
                    // distinct corners.
                    point = new ECPointValue(null, null, -1);
                    point.X = lowerLeft.X;
                    point.Y = lowerLeft.Y;
                    point.Z = lowerLeft.Z;
                    pLine.Points.Add(point);

                    // The closed line string becomes the only segment of the ring's base curve.
                    IOgcCurveRing pCurveRing = new ECCurveRingValue(null, null, -1);
                    pCurveRing.BaseCurve.Segments.Add(pLine);
                    m_geometry = pCurveRing;
                }

                return m_geometry;
            }
            set
            {
                // The ring is always derived from FullGeometry, so writes are rejected; the
                // message is looked up by key in the assembly's string resources.
                throw new NotSupportedException(ObjectToRelationalStorage.StringResourceManager.GetString("Cant set ref geometry"));
            }
        }

        /// <summary>
        /// Full 3D geometry.  Setting it will reset the ReferenceGeometry.
        /// </summary>
        public virtual IOgcGeometry FullGeometry
        {
            get
            {
                return m_fullGeometry;
            }
            set
            {
                m_fullGeometry = value;
                // Clearing the cached ring forces the next ReferenceGeometry read to rebuild it
                // from the new extents.
                m_geometry = null;
            }
        }


        /// <summary>
        /// Construct an EC3dSpatialFilter
        /// </summary>
        /// <param name="spatialColumn">SQL column name</param>
        /// <param name="spatialComparisonOperator">The Operator</param>
        /// <param name="fullGeometry">Full 3D Geometry</param>
        public EC3dSpatialFilter(string spatialColumn,
                ECSpatialComparisonOperations spatialComparisonOperator,
                IOgcGeometry fullGeometry)
            : base(spatialColumn, spatialComparisonOperator, null)
        {
            // Assigning through the property rather than the field also clears m_geometry, so the
            // ring is built on first read.
            this.FullGeometry = fullGeometry;
        }

        /// <summary>
        /// Clone yourself.
        /// </summary>
        public override object Clone()
        {
            // Create the new object
            EC3dSpatialFilter returnValue = new EC3dSpatialFilter( this.SpatialColumn,
                                                                   this.SpatialComparisonOperator,
                                                                   this.FullGeometry );

            // The clone shares the same FullGeometry object and starts with an empty ring cache,
            // so it builds its own ring when first read.
            return returnValue;
        }
    }
}
