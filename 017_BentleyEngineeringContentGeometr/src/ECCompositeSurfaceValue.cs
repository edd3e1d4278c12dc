using System;
using System.Collections;
using Bentley.Ogc.Geometry;
using Bentley.Ogc.SpatialReferenceSystems;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects;

namespace Bentley.EngineeringContent.Geometry
{
    /// <summary>
    /// CompositeSurfaceValue implementation for EC Interop for 
    /// OpenGIS Abstract Specification geometry objects compatible with SQLSERVER Spatial Objects
    /// CompositeSurfaceValue specification.
    /// </summary>
    /// <remarks>
    /// <p>
    /// The behavior and function of this class is intended to conform to the CompositeSurfaceValue specification as defined by
    /// Open GIS Specification for Geographic Information - Simple Feature Access - Part 1: Common Architecture
    /// (ISO 19125-1:2004)
    /// </p>
    /// <p>
    /// Documentation included in this class is either taken directly from, or paraphrased
    /// from the above-mentioned specification.
    /// </p>
    /// </remarks>
    [Serializable]
    public class ECCompositeSurfaceValue : ECStructGeometryValue, IOgcCompositeSurface
    {
        /// <summary>
        /// Backing store for the Surfaces array value; m_surfaces wraps this same list, so edits
        /// through either one are seen by both.
        /// </summary>
        private ArrayList m_surfaceList;
        private ECArrayValueUsingExternalList m_surfaces;

        /// <summary>
        /// Z-order minimums and maximums
        /// </summary>
        public override IOgcPoint LowerLeft
        {
            get 
            {
                // An empty composite has no extent, so this throws rather than return a point left
                // at Double.MaxValue.
                if (Surfaces.Count == 0)
                {
                    throw new System.InvalidOperationException ( StringResourceManager.GetString("NoOrientableSurfacesDefined") );
                }

                IOgcPoint returnPoint = new ECPointValue();
                returnPoint.SpatialReference = this.SpatialReference;
                // Seeded at Double.MaxValue so that the first surface's corner always replaces
                // every coordinate. For example, corners (1,5,0) and (3,2,-4) give (1,2,-4).
                returnPoint.X = Double.MaxValue;
                returnPoint.Y = Double.MaxValue;
                returnPoint.Z = Double.MaxValue;
                // The minimum is taken per axis, so the result can mix coordinates from different
                // surfaces and need not be any surface's own corner.
                foreach ( IOgcOrientableSurface orientableSurfaceValue in Surfaces)
                {
                    IOgcPoint ogcPoint = orientableSurfaceValue.LowerLeft;
                    if (ogcPoint.X < returnPoint.X) returnPoint.X = ogcPoint.X;
                    if (ogcPoint.Y < returnPoint.Y) returnPoint.Y = ogcPoint.Y;
                    if (ogcPoint.Z < returnPoint.Z) returnPoint.Z = ogcPoint.Z;
                }
                return returnPoint;
            }
        }

        /// <summary>
        /// Z-order minimums and maximums
        /// </summary>
        public override IOgcPoint UpperRight
        {
            get 
            {
                // This throws for the same reason as LowerLeft, because an empty list would
                // otherwise return Double.MinValue on each axis.
                if (Surfaces.Count == 0)
                {
                    throw new System.InvalidOperationException ( StringResourceManager.GetString("NoOrientableSurfacesDefined") );
                }

                IOgcPoint returnPoint = new ECPointValue();
                returnPoint.SpatialReference = this.SpatialReference;
                // Double.MinValue is the most negative finite double, not the smallest positive
                // one, so any real coordinate is greater than it.
                returnPoint.X = Double.MinValue;
                returnPoint.Y = Double.MinValue;
                returnPoint.Z = Double.MinValue;
                foreach ( IOgcOrientableSurface orientableSurfaceValue in Surfaces)
                {
                    IOgcPoint ogcPoint = orientableSurfaceValue.UpperRight;
                    if (ogcPoint.X > returnPoint.X) returnPoint.X = ogcPoint.X;
                    if (ogcPoint.Y > returnPoint.Y) returnPoint.Y = ogcPoint.Y;
                    if (ogcPoint.Z > returnPoint.Z) returnPoint.Z = ogcPoint.Z;
                }
                return returnPoint;
            }
        }


        /// <summary>
        /// The list of IOgcOrientableSurface objects contained by this IOgcCompositeSurface object.
        /// </summary>
        public IList Surfaces 
        {
            // This returns the live backing list, not a copy, so changes made by callers go
            // straight into this value.
            get { return m_surfaceList; }
        }

        public override Bentley.ECObjects.Instance.IECPropertyValue this [string propertyName]
        {
            get 
            {
                IECPropertyValue propertyValue = null;
                // This is an ordinal, case-sensitive match. Any other name, or a different case,
                // returns null.
                if (String.Compare (propertyName, "Surfaces" ) == 0)
                {
                    if (this.Type is IECClass)
                    {
                        // The array value is rebound to the property that the current class
                        // defines, so it reports the right schema property when looked up by name.
                        m_surfaces.SetProperty ( ((IECClass)this.Type)["Surfaces"]);
                    }
                    propertyValue = m_surfaces;
                }
                return propertyValue;
            }
        }

        /// <summary>
        /// Initializes a new instance of the ECCompositeSurfaceValue class.
        /// </summary>
        public ECCompositeSurfaceValue()
            : this (null, null, -1)
        {
        }

		/// <summary>
        /// Initializes a new instance of the ECCompositeSurfaceValue class.
        /// </summary>
		public ECCompositeSurfaceValue ( Bentley.ECObjects.Schema.IECProperty property, Bentley.ECObjects.Instance.IECValueContainer container, int arrayIndex ) : base (
            (property	!= null && property.Type != null && property.Type is ECCompositeSurface) ? property : new Bentley.ECObjects.Schema.ECProperty ( ECCompositeSurface.DefaultTypeName, ECCompositeSurface.DefaultInstance ),
            container,
            arrayIndex )
        {
            // The list must exist before m_surfaces is built, because the array value is handed
            // this list as its external storage.
            m_surfaceList = new ArrayList();
            IECProperty surfaces = null;
            // The check is on the property itself, not on property.Type. When it fails, surfaces
            // stays null and the array value is built with no property.
            if ( property != null && property is IECClass)
            {
                surfaces = ((IECClass)property.Type)["Surfaces"];
            }
            m_surfaces = new ECArrayValueUsingExternalList ( surfaces, this, -1, m_surfaceList );
            
        }

        /// <summary>
        /// Creates a copy of this value.
        /// </summary>
        public override object Clone()
        {
            // A new value is created through the type's factory so that the clone keeps the same
            // property and container.
            ECCompositeSurfaceValue clone = this.Type.CreateValue(this.Property, this.Container) as ECCompositeSurfaceValue;
            clone.SpatialReference = this.SpatialReference;
            foreach (IOgcSurface surface in m_surfaceList)
            {
                // Each surface is cloned, so the clone never shares surface objects with this
                // value.
                clone.m_surfaceList.Add ( ((ICloneable)surface).Clone() );
            }
            // Extended data is assigned by reference, so the clone and the source share the same
            // object.
            clone.m_extendedData = m_extendedData;
            return clone;
        }



    
    }
}
