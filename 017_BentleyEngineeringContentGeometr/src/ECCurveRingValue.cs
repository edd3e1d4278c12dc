using System;
using Bentley.Ogc.Geometry;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects;

using Bentley.EngineeringContent.Utility;

namespace Bentley.EngineeringContent.Geometry
{
    /// <summary>
    /// IOgcCurveRing implementation for EC Interop for 
    /// OpenGIS Abstract Specification geometry objects compatible with SQLSERVER Spatial Objects
    /// CurveRingValue specification.
    /// </summary>
    /// <remarks>
    /// <p>
    /// The behavior and function of this class is intended to conform to the CurveRingValue specification as defined by
    /// Open GIS Specification for Geographic Information - Simple Feature Access - Part 1: Common Architecture
    /// (ISO 19125-1:2004)
    /// </p>
    /// <p>
    /// Documentation included in this class is either taken directly from, or paraphrased
    /// from the above-mentioned specification.
    /// </p>
    /// </remarks>
    [Serializable]
    public class ECCurveRingValue : ECStructGeometryValue, IOgcCurveRing
    {
        private ECCurveValue m_baseCurve;

        /// <summary>
        /// The hash depends only on the base curve, so two rings with equal curves hash the same.
        /// </summary>
        public override int GetHashCode()
        {
            return m_baseCurve.GetHashCode();
        }

        /// <summary>
        /// Z-order minimums and maximums
        /// </summary>
        public override IOgcPoint LowerLeft
        {
            get 
            {
                // The extent is that of the base curve. Any errors or empty-curve behaviour come
                // from ECCurveValue.
                return BaseCurve.LowerLeft;
            }
        }

        /// <summary>
        /// Z-order minimums and maximums
        /// </summary>
        public override IOgcPoint UpperRight
        {
            get 
            {
                return BaseCurve.UpperRight;
            }
        }

        /// <summary>
        /// The start point - the first point in a sequence of points - of 
        /// the IOgcCurve object. Returns an IOgcPoint.
        /// </summary>
        public IOgcPoint StartPoint
        {
            get { return BaseCurve.StartPoint; }
        }

        /// <summary>
        /// The end point - the last point in a sequence of points - of 
        /// the IOgcCurve object. Returns an IOgcPoint.
        /// </summary>
        public IOgcPoint EndPoint
        {
            get { return BaseCurve.EndPoint; }
        }

        /// <summary>
        /// Returns true if this CurveRingValue IOgcCurve value
        /// is a closed curve. A closed curve has as its two end points the same
        /// point in a coordinate space.
        /// </summary>
        public bool IsClosed
        {
            get
            {
                return BaseCurve.IsClosed;
            }
        }

        public IOgcCurve BaseCurve
        {
            get { return m_baseCurve; }
            set
            {
                // The setter copies the contents into the existing m_baseCurve instead of
                // replacing the reference, so the container and property links set in the
                // constructor are kept.
                ECGeometryValue.Assign ( m_baseCurve, value );
            }
        }

        public override Bentley.ECObjects.Instance.IECPropertyValue this [string propertyName]
        {
            get 
            {
                IECPropertyValue propertyValue = null;
                // This is an ordinal, case-sensitive match, and any other name returns null. The
                // container and property are re-bound on every access before the value is
                // returned.
                if (String.Compare (propertyName, "BaseCurve" ) == 0)
                {
                    m_baseCurve.SetContainer ( this );
                    if (this.Type is IECClass)
                    {
                        m_baseCurve.SetProperty ( ((IECClass)this.Type)["BaseCurve"]);
                    }
                    propertyValue = m_baseCurve;
                }
                return propertyValue;
            }
        }

        /// <summary>
        /// Initializes a new instance of the ECCurveRingValue class.
        /// </summary>
        public ECCurveRingValue()
            : this (null, null, -1)
        {
        }

        /// <summary>
        /// Initializes a new instance of the ECCurveRingValue class.
        /// </summary>
        public ECCurveRingValue ( Bentley.ECObjects.Schema.IECProperty property, Bentley.ECObjects.Instance.IECValueContainer container, int arrayIndex ) : base (
            (property != null && property.Type != null && property.Type.GetType() == typeof ( ECCurveRing )) ? property : new Bentley.ECObjects.Schema.ECProperty ( ECCurveRing.DefaultTypeName, ECCurveRing.DefaultInstance ),
            container,
            arrayIndex )
        {
			IECProperty baseCurveProperty = null;
			// The BaseCurve property is resolved only from a caller-supplied class property.
			// Otherwise the curve value is built with a null property.
			if ( property != null )
			{
				IECClass ecClass = property.Type as IECClass;
				if (ecClass != null)
				{
					baseCurveProperty = ecClass[ "BaseCurve" ];
				}
			}
			m_baseCurve = new ECCurveValue ( baseCurveProperty, this, -1 );
        }

        /// <summary>
        /// Creates a copy of this value.
        /// </summary>
        public override object Clone()
        {
            // The base curve is deep-cloned and assigned through the BaseCurve setter, which
            // copies it into the clone's own curve value.
            ECCurveRingValue clone = this.Type.CreateValue(this.Property, this.Container) as ECCurveRingValue;
            clone.SpatialReference = this.SpatialReference;
            clone.BaseCurve = ((ICloneable)BaseCurve).Clone() as IOgcCurve;
            clone.m_extendedData = m_extendedData;
            return clone;
        }
    }
}
