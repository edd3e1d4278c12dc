/*
 * Holds a polygon value whose EC type is always an ECRasterPolygon and which also carries a link
 * to an associated raster. The constructor keeps the given property only when its type is an
 * ECRasterPolygon. Otherwise it builds a property from the default raster polygon type. Clone
 * copies the rings in depth but hands the raster link and extended data to the copy as they are.
 */
using System;

using Bentley.ECObjects;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Instance;
using Bentley.Ogc.Geometry;

namespace Bentley.EngineeringContent.Geometry
    {
    /// <summary>
    /// Represents a Polygon associated with a raster image. 
    /// </summary>
    [System.Serializable]
    public class ECRasterPolygonValue : ECPolygonValue
        {
        /// <summary>
        /// Create an ECRasterPolygon
        /// </summary>
        public ECRasterPolygonValue()
            : this (null, null, -1)
            {
            }
        
        /// <summary>
        /// Create an ECRasterPolygon
        /// </summary>
        public ECRasterPolygonValue(IECProperty property, IECValueContainer container, int arrayIndex)
            : base ((property != null && property.Type is ECRasterPolygon) ? property : new ECProperty(ECRasterPolygon.DefaultTypeName, ECRasterPolygon.DefaultInstance), container, arrayIndex)
            {

            }

        #region ICloneable Members

        public override object Clone ()
            {
            // Passing the same property, container and array index puts the copy in the same slot
            // as the original, and the constructor keeps that property because its type already
            // passed the raster polygon check.
            ECRasterPolygonValue theClone = new ECRasterPolygonValue (this.Property, this.Container, this.ArrayIndex);
            theClone.SpatialReference = this.SpatialReference;
            // The exterior ring is cloned through ICloneable, so the cast throws if the ring does
            // not implement it, and a null Exterior fails here before any interior ring is copied.
            theClone.Exterior = ((ICloneable)this.Exterior).Clone() as IOgcCurveRing;
            // Each interior ring is cloned in turn, so the copy's interior list can be edited
            // without touching the original's rings.
            foreach (IOgcCurveRing myInterior in this.Interiors)
                theClone.Interiors.Add (((ICloneable)myInterior).Clone());

            // The raster link and extended data are assigned, not cloned.
            theClone.AssociatedRaster = this.AssociatedRaster;
            theClone.m_extendedData = this.m_extendedData;

            return theClone;
            }

        #endregion

        /// <summary>
        /// Stays null until AssociatedRaster is set, because neither constructor assigns it.
        /// </summary>
        IECSpatialDataAssociation m_associatedRaster;
        /// <summary>
        /// The raster this polygon is associated with.
        /// </summary>
        public IECSpatialDataAssociation AssociatedRaster
            {
            get
                {
                return m_associatedRaster;
                }
            set
                {
                m_associatedRaster = value;
                }
            }               // AssociatedRaster
        }           // ECRasterPolygonValue

    }               // namespace Bentley.EngineeringContent.Geometry
