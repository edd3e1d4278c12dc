namespace Bentley.EngineeringContent.Geometry
{
    using System;
    using Bentley.Exceptions;
    using Bentley.Ogc;   
    using Bentley.Ogc.Geometry;
    using Bentley.Ogc.SpatialReferenceSystems;
    using Bentley.ECObjects.Schema;
    using Bentley.ECObjects.Instance;

    /// <summary>
    /// Class that contains the instance of the Arc Curve Segment in extended entity data.
    /// </summary>
    [Serializable]
    public class ECArcValue : ECCurveSegmentValue, IOgcArc
    {
        /// <summary>
        /// The three points are created in the constructor with this arc as their container, so
        /// they are not null unless the Center setter is given null.
        /// </summary>
        private ECPointValue        m_center;
        private ECPointValue        m_startPoint;
        private ECPointValue        m_endPoint;
        private double              m_rotation;
        private double              m_primaryAxisLength;
        private double              m_secondaryAxisLength;
        private double              m_startAngle;
        private double              m_sweepAngle;

        /// <summary>
        /// GetHashCode
        /// </summary>
        /// <returns></returns>
        public override int GetHashCode()
        {
            // XOR of all fields. If Center has been set to null, this line throws.
            return this.m_rotation.GetHashCode() ^
                this.m_primaryAxisLength.GetHashCode() ^
                this.m_secondaryAxisLength.GetHashCode() ^
                this.m_startAngle.GetHashCode() ^
                this.m_sweepAngle.GetHashCode() ^
                this.m_center.GetHashCode() ^
                this.m_startPoint.GetHashCode() ^
                this.m_endPoint.GetHashCode();
        }

        /// <summary>
        /// Gets lower leftmost point in the geometry
        /// </summary>
        public override IOgcPoint LowerLeft
        {
            get
            {
                // The box is centred on Center and uses half of the longer of PrimaryAxisLength and
                // SecondaryAxisLength along both X and Y, so it encloses the arc at any Rotation.
                // For example, Center (10, 10) with axis lengths 4 and 2 gives (8, 8).
                IOgcPoint ret = new ECPointValue(null, this, -1);

                ret.SpatialReference = this.SpatialReference;
                ret.X = this.Center.X - (.5 * Math.Max(this.PrimaryAxisLength, this.SecondaryAxisLength));
                ret.Y = this.Center.Y - (.5 * Math.Max(this.PrimaryAxisLength, this.SecondaryAxisLength));

                return ret;
            }
        }

        /// <summary>
        /// Gets upper rightmost point in the geometry
        /// </summary>
        public override IOgcPoint UpperRight
        {
            get
            {
                IOgcPoint ret = new ECPointValue(null, this, -1);

                ret.SpatialReference = this.SpatialReference;
                // This is the mirror of LowerLeft. For example, Center (10, 10) with
                // axis lengths 4 and 2 gives (12, 12).
                ret.X = this.Center.X + (.5 * Math.Max(this.PrimaryAxisLength, this.SecondaryAxisLength));
                ret.Y = this.Center.Y + (.5 * Math.Max(this.PrimaryAxisLength, this.SecondaryAxisLength));

                return ret;
            }
        }

        /// <summary>
        /// Gets the first point in the path or curve.
        /// </summary>
        IOgcPoint  IOgcCurveSegment.StartPoint
        {
            get
            {
                return this.StartPoint;
            }
        }

        /// <summary>
        /// Gets the last point in the path or curve.
        /// </summary>
        IOgcPoint IOgcCurveSegment.EndPoint
        {
            get
            {
                return this.EndPoint;
            }
        }

        /// <summary>
        /// Gets or sets the start point of the arc.
        /// </summary>
        public IOgcPoint StartPoint
        {
            get
            {
                return this.m_startPoint;
            }

            set
            {
                // The coordinates are copied into the existing point, so the point object handed
                // out by the indexer stays the same one. The value must implement both coordinate
                // interfaces or the cast throws.
                this.m_startPoint.X = value.X;
                this.m_startPoint.Y = value.Y;
                this.m_startPoint.Z = value.Z;
            }
        }

        /// <summary>
        /// Gets or sets the end point of the arc.
        /// </summary>
        public IOgcPoint EndPoint
        {
            get
            {
                return this.m_endPoint;
            }

            set
            {
                this.m_endPoint.X = value.X;
                this.m_endPoint.Y = value.Y;
                this.m_endPoint.Z = value.Z;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this geometry is closed
        /// </summary>
        /// <remarks>
        /// For an arc to be closed, the start and end points have to be the same,
        /// which means it is a circular arc, a full ellipse if the primary and 
        /// secondary axis are the same length.
        /// </remarks>
        public override bool IsClosed
        {
            get
            {
                // The arc counts as closed only when the start and end points compare as equal.
                // Axis lengths and angles are not considered.
                int res = StartPoint.CompareTo(EndPoint);
                return (res == 0); ;
            }
        }

        /// <summary>
        /// Gets or sets the center point of the arc.
        /// </summary>
        public IOgcPoint Center
        {
            get
            {
                return this.m_center;
            }

            set
            {
                // When the value is a geometry value, it is re-parented to this arc and bound to
                // the Center property, so it behaves like the point that the indexer returns.
                ECGeometryValue centerAsECGeo = value as ECGeometryValue;
                if (null != centerAsECGeo)
                {
                    centerAsECGeo.SetContainer(this);
                    if (this.Type is IECClass)
                        centerAsECGeo.SetProperty(((IECClass)this.Type)["Center"]);
                }

                // we derive from ECPointValue and are always passed one.
                // but just set the value, we decided we didn't care.
                this.m_center = (ECPointValue)value;
            }
        }

        /// <summary>
        /// Gets or sets the rotation of X and Y axis towards right in degrees.
        /// </summary>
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
        }

        /// <summary>
        /// Gets or sets the length X axis of the arc.
        /// </summary>
        public double PrimaryAxisLength
        {
            get
            {
                return this.m_primaryAxisLength;
            }

            set
            {
                this.m_primaryAxisLength = value;
            }
        }

        /// <summary>
        /// Gets or sets the length Y axis of the arc.
        /// </summary>
        public double SecondaryAxisLength
        {
            get
            {
                return this.m_secondaryAxisLength;
            }

            set
            {
                this.m_secondaryAxisLength = value;
            }
        }

        /// <summary>
        /// Gets or sets the angle where the arc starts.
        /// </summary>
        public double StartAngle
        {
            get
            {
                return this.m_startAngle;
            }

            set
            {
                this.m_startAngle = value;
            }
        }

        /// <summary>
        /// Gets or sets the length of the arc expressed in angle from the start.
        /// </summary>
        public double SweepAngle
        {
            get
            {
                return this.m_sweepAngle;
            }

            set
            {
                this.m_sweepAngle = value;
            }
        }

        #region IECInstance Members

        /// <summary>
        /// Gets or sets the named property of the property value object.
        /// </summary>
        /// <param name="propertyName">Name of the property</param>
        /// <returns></returns>
        public override IECPropertyValue this[string propertyName]
        {
            get
            {
                IECPropertyValue ret = null;

                // string.Compare is case-sensitive here, so "center" returns null. Unknown names
                // also return null.
                if (0 == string.Compare(propertyName, "Center"))
                {
                    // The container and property are rebound on every read because Center can be
                    // replaced by another point through the setter.
                    this.m_center.SetContainer(this);

                    if (this.Type is IECClass)
                        this.m_center.SetProperty(((IECClass)this.Type)["Center"]);

                    ret = this.m_center;
                }
                else if (0 == string.Compare(propertyName, "StartPoint"))
                {
                    this.m_startPoint.SetContainer(this);

                    if (this.Type is IECClass)
                        this.m_startPoint.SetProperty(((IECClass)this.Type)["StartPoint"]);

                    ret = this.m_startPoint;
                }
                else if (0 == string.Compare(propertyName, "EndPoint"))
                {
                    this.m_endPoint.SetContainer(this);

                    if (this.Type is IECClass)
                        this.m_endPoint.SetProperty(((IECClass)this.Type)["EndPoint"]);

                    ret = this.m_endPoint;
                }
                else if (0 == string.Compare(propertyName, "Rotation"))
                {
                    // Each read creates a new wrapper that reaches the Rotation CLR property by
                    // reflection, so writes through it land on this arc. Renaming the CLR property
                    // makes GetProperty return null.
                    ret = new ECDoubleValueUsingPropertyInfo(new ECProperty("Rotation", ECObjects.ECObjects.DoubleType), this, this, this.GetType().GetProperty("Rotation"));
                }
                else if (0 == string.Compare(propertyName, "PrimaryAxisLength"))
                {
                    ret = new ECDoubleValueUsingPropertyInfo(new ECProperty("PrimaryAxisLength", ECObjects.ECObjects.DoubleType), this, this, this.GetType().GetProperty("PrimaryAxisLength"));
                }
                else if (0 == string.Compare(propertyName, "SecondaryAxisLength"))
                {
                    ret = new ECDoubleValueUsingPropertyInfo(new ECProperty("SecondaryAxisLength", ECObjects.ECObjects.DoubleType), this, this, this.GetType().GetProperty("SecondaryAxisLength"));
                }
                else if (0 == string.Compare(propertyName, "StartAngle"))
                {
                    ret = new ECDoubleValueUsingPropertyInfo(new ECProperty("StartAngle", ECObjects.ECObjects.DoubleType), this, this, this.GetType().GetProperty("StartAngle"));
                }
                else if (0 == string.Compare(propertyName, "SweepAngle"))
                {
                    ret = new ECDoubleValueUsingPropertyInfo(new ECProperty("SweepAngle", ECObjects.ECObjects.DoubleType), this, this, this.GetType().GetProperty("SweepAngle"));
                }

                return ret;
            }
        }
        #endregion

        /// <summary>
        /// Constructor
        /// </summary>
        public ECArcValue() : this(null, null, -1)
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="property">The property.</param>
        /// <param name="container">The container.</param>
        /// <param name="arrayIndex">Index of the array.</param>
        public ECArcValue(IECProperty property, IECValueContainer container, int arrayIndex) : base((((null != property) && (null != property.Type)) && (property.Type.GetType() == typeof(ECArc)))? property : new ECProperty(ECArc.DefaultTypeName, ECArc.DefaultInstance), container, arrayIndex)
        {
            this.m_center = new ECPointValue(null, this, -1);
            this.m_startPoint = new ECPointValue(null, this, -1);
            this.m_endPoint = new ECPointValue(null, this, -1);
        }

        #region ICloneable Members

        /// <summary>
        /// Creates a deep copy of this instance
        /// </summary>
        /// <returns>The new instance.</returns>
        public override object Clone()
        {
            // The clone is made with the same property, container and array index as this arc, but
            // it is not added to that container.
            ECArcValue result = new ECArcValue(this.Property, this.Container, this.ArrayIndex);

            result.SpatialReference = this.SpatialReference;
            // Center is assigned through its setter, which re-parents the cloned point to the
            // clone. StartPoint and EndPoint are copied by coordinates into the clone's own
            // points, so the cloned point objects are dropped afterwards.
            result.Center = this.Center.Clone() as IOgcPoint;
            result.StartPoint = this.StartPoint.Clone() as IOgcPoint;
            result.EndPoint = this.EndPoint.Clone() as IOgcPoint;

            result.PrimaryAxisLength = this.PrimaryAxisLength;
            result.SecondaryAxisLength = this.SecondaryAxisLength;
            result.StartAngle = this.StartAngle;
            result.SweepAngle = this.SweepAngle;
            result.Rotation = this.Rotation;
            // The extended data is shared by reference with the original arc.
            result.m_extendedData = this.m_extendedData;

            return result;
        }
        #endregion
    }
}
