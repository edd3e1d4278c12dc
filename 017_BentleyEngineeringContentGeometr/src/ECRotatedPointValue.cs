/*
 * Stores a point value: X, Y and Z come from ECPointValue, and rotation and elevation are kept in
 * fields here. Every constructor chains down to the seven-argument one. It keeps the given
 * property only if the property's type is an ECRotatedPoint, and otherwise builds one from
 * ECRotatedPoint.DefaultInstance. The indexer answers "Rotation" with a wrapper bound to the
 * Rotation property through reflection and passes every other name to the base indexer. Elevation
 * is therefore reachable only through its C# property. Clone copies coordinates, rotation,
 * elevation and scales onto a fresh value created in the same slot.
 */
using System;

using Bentley.ECObjects;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Instance;

namespace Bentley.EngineeringContent.Geometry
    {
    /// <summary>
    /// A point value with a rotation and an elevation.
    /// </summary>
    [System.Serializable]
    public class ECRotatedPointValue : ECPointValue
        {
        #region Overrides

        /// <summary>
        /// Gets a hash code for the current <see cref="ECRotatedPointValue"/>.
        /// </summary>
        public override int GetHashCode()
            {
            // The hash combines the base hash with the rotation by XOR. Elevation takes no part,
            // so two values that differ only in elevation hash alike.
            return base.GetHashCode () ^
                    m_rotation.GetHashCode ();
            }

        #endregion

        /// <summary>
        /// Set by the seven-argument constructor, the Rotation setter and the indexer's wrapper;
        /// the remaining constructors pass 0 or the caller's rotation down to it.
        /// </summary>
        double m_rotation;
        public double Rotation
            {
            get
                {
                return this.m_rotation;
                }
            set
                {
                this.m_rotation = value;
                }
            }           // Rotation

        /// <summary>
        /// Only the five-argument constructor, the setter and Clone write this. Every other
        /// constructor leaves it at 0.
        /// </summary>
        double m_elevation;
        public double Elevation
            {
            get
                {
                return this.m_elevation;
                }
            set
                {
                this.m_elevation = value;
                }
            }           // Elevation

        public override Bentley.ECObjects.Instance.IECPropertyValue this[string propertyName]
            {
            get
                {
                Bentley.ECObjects.Instance.IECPropertyValue returnProperty = null;

                // String.Compare with two arguments is case-sensitive, so only an exact "Rotation"
                // reaches this branch; "rotation" falls through to the base indexer.
                if (0 == String.Compare(propertyName, "Rotation"))
                    {
                    // Each read builds a new ECProperty and wrapper bound to this object and to
                    // the reflected Rotation property, so no wrapper is cached between calls.
                    returnProperty = new ECDoubleValueUsingPropertyInfo (new ECProperty ("Rotation", ECObjects.ECObjects.DoubleType), this, this, GetType().GetProperty ("Rotation"));
                    }
                else
                    {
                    // Names the base point type handles (such as the coordinates) are resolved
                    // there. Anything else returns whatever the base indexer returns.
                    returnProperty = base[propertyName];
                    }
                return returnProperty;
                }
            }

        // Creation

        /// <summary>
        /// Create an ECRotatedPoint
        /// </summary>
        public ECRotatedPointValue()
            : this (null, null, -1)
            {
            }

        /// <summary>
        /// Create an ECRotatedPoint
        /// </summary>
        public ECRotatedPointValue (double x, double y, double z, double rotation)
            : this (null, null, -1, x, y, z, rotation)
            {
            }

        /// <summary>
        /// Create an ECRotatedPoint
        /// </summary>
        public ECRotatedPointValue(double x, double y, double z, double rotation, double elevation)
            : this(null, null, -1, x, y, z, rotation)
            {
            // Elevation is not a parameter of the chained constructor, so it is assigned only
            // after that constructor has finished.
            this.m_elevation = elevation;
            }

        /// <summary>
        /// Create an ECRotatedPoint
        /// </summary>
        public ECRotatedPointValue(IECProperty property, IECValueContainer container, int arrayIndex)
            : this(property, container, arrayIndex, 0, 0, 0, 0)
            {
            }

        /// <summary>
        /// Create an ECRotatedPoint
        /// </summary>
        public ECRotatedPointValue (IECProperty property, IECValueContainer container, int arrayIndex, double x, double y, double z, double rotation)
            : base ((property != null && property.Type != null && property.Type is ECRotatedPoint) ? property : new ECProperty(ECRotatedPoint.DefaultTypeName, ECRotatedPoint.DefaultInstance), container, arrayIndex, x, y, z)
            {
            // The base constructor has already stored x, y and z; only the rotation is left to
            // keep here.
            this.m_rotation = rotation;
            }

        #region ICloneable Members

        /// <summary>
        /// Returns a copy of this value.
        /// </summary>
        public override object Clone()
            {
            // Starts from a value zeroed by the three-argument constructor and then copies each
            // field in turn. Extended data is assigned directly rather than cloned.
            ECRotatedPointValue theClone = new ECRotatedPointValue(this.Property, this.Container, this.ArrayIndex);
            theClone.SpatialReference = this.SpatialReference;
            theClone.X = this.X;
            theClone.Y = this.Y;
            theClone.Z = this.Z;
            theClone.Rotation = this.Rotation;
            theClone.Elevation = this.Elevation;
            theClone.XScale = this.XScale;
            theClone.YScale = this.YScale;
            theClone.m_extendedData = this.m_extendedData;
            return theClone;
            }
        #endregion
        }               // class ECRotatedPointValue
    }                   // namespace Bentley.EngineeringContent.Geometry
