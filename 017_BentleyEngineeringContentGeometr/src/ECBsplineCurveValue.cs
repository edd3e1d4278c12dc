namespace Bentley.EngineeringContent.Geometry
{
    using System;
    using System.Collections.Generic;

    using Bentley.Exceptions;
    using Bentley.Ogc;
    using Bentley.Ogc.Geometry;
    using Bentley.Ogc.SpatialReferenceSystems;
    using Bentley.ECObjects.Schema;
    using Bentley.ECObjects.Instance;

    /// <summary>
    /// Class that represents the instance of the Bspline curve Segment in extended entitydata.
    /// </summary>
    [Serializable]
    public sealed class ECBsplineCurveValue : ECCurveSegmentValue, IOgcBsplineCurve
    {
        /// <summary>
        /// Control points, weights and knots are held in separate parallel lists; Validate ties
        /// their lengths together, but nothing is enforced when items are added.
        /// </summary>
        private readonly ICollection<IOgcPoint> m_controlPoints;
        private readonly ICollection<double> m_weights;
        private readonly ICollection<double> m_knots;

        /// <summary>
        /// Order is stored as given and is only read by Validate, which uses it in the knot count
        /// rule.
        /// </summary>
        private int m_order;
        private bool m_isClosed;

        /// <summary>
        /// Gets lower leftmost point in the geometry
        /// </summary>
        public override IOgcPoint LowerLeft { get { throw ThrowingPolicy.Apply(new NotSupportedException("No implementation. This geometry is based on a function and the lower left point cannot be easily obtained.")); } }

        /// <summary>
        /// Gets upper rightmost point in the geometry
        /// </summary>
        public override IOgcPoint UpperRight { get { throw ThrowingPolicy.Apply(new NotSupportedException("No implementation. This geometry is based on a function and the upper right point cannot be easily obtained.")); } }

        /// <summary>
        /// Gets the first point in the path or curve.
        /// </summary>
        public IOgcPoint StartPoint { get { throw ThrowingPolicy.Apply(new NotSupportedException("No implementation. This geometry is based on a function and the start point cannot be easily obtained.")); } }

        /// <summary>
        /// Gets the last point in the path or curve.
        /// </summary>
        public IOgcPoint EndPoint { get { throw ThrowingPolicy.Apply(new NotSupportedException("No implementation. This geometry is based on a function and the end point cannot be easily obtained.")); } }

        /// <summary>
        /// Gets the control points that are used to define the B-spline curve.
        /// </summary>
        public ICollection<IOgcPoint>   ControlPoints
        {
            get
            {
                return this.m_controlPoints;
            }
        }
        
        /// <summary>
        /// Gets the weights of the control points
        /// </summary>
        public ICollection<double>  Weights
        {
            get
            {
                return this.m_weights;
            }
        }

        /// <summary>
        /// Gets the knot vector of the points comprised in the curve.
        /// </summary>
        public ICollection<double>  Knots
        {
            get
            {
                return this.m_knots;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this geometry is closed
        /// </summary>
        public override bool    IsClosed
        {
            get
            {
                return this.m_isClosed;
            }
        }

        /// <summary>
        /// Sets whether or not this B-spline curve is closed
        /// </summary>
        /// <param name="closed">true if closed.</param>
        public void SetIsClosed(bool closed)
        {
            this.m_isClosed = closed;
        }

        /// <summary>
        /// Gets or sets the degree of the B-spline.
        /// </summary>
        public int      Order
        {
            get
            {
                return this.m_order;
            }

            set
            {
                this.m_order = value;
            }
        }

        /// <summary>
        /// Gets or sets the named property of the property value object.
        /// </summary>
        /// <param name="propertyName">Name of the property</param>
        /// <returns></returns>
        public override IECPropertyValue this[string propertyName]
        {
            // Every name gives null, so this curve exposes no named property values through the
            // indexer.
            get
            {
                IECPropertyValue ret = null;


                return ret;
            }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public ECBsplineCurveValue() : this (null, null, -1)
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="property">The property.</param>
        /// <param name="container">The container.</param>
        /// <param name="arrayIndex">Index of the array.</param>
        public ECBsplineCurveValue(IECProperty property, IECValueContainer container, int arrayIndex) : base(((property != null) && (property.Type != null)) && (property.Type.GetType() == typeof(ECBsplineCurve)) ? property : new ECProperty(ECBsplineCurve.DefaultTypeName, ECBsplineCurve.DefaultInstance), container, arrayIndex)
        {
            // The lists start empty, so a new curve fails Validate until at least two control
            // points are added.
            m_controlPoints = new List<IOgcPoint>();
            m_weights = new List<double>();
            m_knots = new List<double>();
        }

        /// <summary>
        /// GetHashCode
        /// </summary>
        /// <returns></returns>
        public override int GetHashCode()
        {
            // The members are combined with XOR, so the hash does not depend on the order of
            // points, weights or knots. Two curves that hold the same items in a different order
            // therefore get the same hash.
            return this.GetHashCodeForEnumerable(m_controlPoints)
                ^  this.GetHashCodeForEnumerable(m_weights)       ^
                   this.GetHashCodeForEnumerable(m_knots)         ^
                   this.m_order.GetHashCode()    ^
                   this.m_isClosed.GetHashCode();
        }

        /// <summary>
        /// Null items are skipped and a null collection counts as 0. Two equal items cancel each
        /// other out: 2.0 ^ 2.0 adds nothing, so the knots {0, 0, 1, 1} hash the same as an empty
        /// knot list.
        /// </summary>
        private int GetHashCodeForEnumerable(System.Collections.IEnumerable enumerable)
        {
            if(enumerable == null)
                return 0;

            int ret = 0;

            foreach (object o in enumerable)
            {
                if (o != null)
                    ret ^= o.GetHashCode();
            }
            return ret;
        }
        /// <summary>
        /// Creates a deep copy of this instance
        /// </summary>
        /// <returns>The new instance.</returns>
        public override object Clone()
        {
            ECBsplineCurveValue result = new ECBsplineCurveValue(this.Property, this.Container, this.ArrayIndex);

            // Each control point must implement ICloneable or the foreach cast throws. A clone
            // that is not an IOgcPoint is added as null.
            foreach (ICloneable point in this.ControlPoints)
            {
                result.ControlPoints.Add(point.Clone() as IOgcPoint);
            }

            // Weights and knots are doubles, so copying them item by item already gives
            // independent values.
            foreach (double weight in this.Weights)
                result.Weights.Add(weight);

            foreach (double knot in this.Knots)
                result.Knots.Add(knot);

            result.Order = this.Order;
            result.SetIsClosed(this.IsClosed);
            // The spatial reference and the extended data are assigned by reference, so the clone
            // shares them with this curve.
            result.SpatialReference = this.SpatialReference;
            result.m_extendedData = this.m_extendedData;

            return result;
        }

        /// <summary>
        /// Checks the B-spline curve to verify it has valid data.
        /// </summary>
        /// <returns>True if valid</returns>
        public bool Validate()
        {
            //check for enough control points
            if (this.ControlPoints.Count < 2)
                return false;

            //check the knot and weight array sizes
            if ((this.Weights.Count != 0) && (this.Weights.Count != this.ControlPoints.Count))
                return false;

            // for B-spline, knots MUST equal n + d
            // where n is the number of control points and d is the degree of the curve
            if(this.Knots.Count != (this.ControlPoints.Count + this.Order))
                return false;

            return true;
        }
    }
}
