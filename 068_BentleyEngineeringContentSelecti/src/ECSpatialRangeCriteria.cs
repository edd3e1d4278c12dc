using Bentley.ECObjects.Schema;
using Bentley.EngineeringContent.Geometry;
using Bentley.Ogc.Geometry;
using System;
using System.IO;

namespace Bentley.EngineeringContent.SelectionCriteria
{
    /// <summary>
    /// The ECSpatialRangeCriteria class is used to compare an ECProperty with a geospatial lower-left and upper-right point pair descriptor.
    /// </summary>
    [Serializable]
    public class ECSpatialRangeCriteria : ECSpatialPropertyValueCriteria, IECSpatialRangeCriteria, Bentley.ECObjects.IECDump
    {
        /// <summary>
        /// Builds a closed five-point ring from two corners; lowerLeft is used as both first and
        /// last point to close it.
        /// </summary>
        private void SetCoordinatesBasedOnRange (IOgcPoint lowerLeft, IOgcPoint upperRight)
        {
            // Note that we are currently only supporting bounding rectangle comparisons
            IOgcPoint upperLeft = new ECPointValue (null, null, -1);
            IOgcPoint lowerRight = new ECPointValue (null, null, -1);

            // With lowerLeft (0,0) and upperRight (10,5), the extra corners become (10,0) and
            // (0,5), giving the path (0,0),(10,0),(10,5),(0,5),(0,0).
            upperLeft.X = upperRight.X;
            upperLeft.Y = lowerLeft.Y;
            lowerRight.X = lowerLeft.X;
            lowerRight.Y = upperRight.Y;

            ECLineStringValue lineString = new ECLineStringValue (null, null, -1);
            lineString.Points.Add (lowerLeft);
            lineString.Points.Add (upperLeft);
            lineString.Points.Add (upperRight);
            lineString.Points.Add (lowerRight);
            lineString.Points.Add (lowerLeft);
            // Every level takes lowerLeft's spatial reference; upperRight's reference is ignored.
            lineString.SpatialReference = lowerLeft.SpatialReference;

            ECCurveValue curveValue = new ECCurveValue (null, null, -1);
            curveValue.Segments.Add (lineString);
            curveValue.SpatialReference = lowerLeft.SpatialReference;

            ECCurveRingValue curveValueRing = new ECCurveRingValue (null, null, -1);
            curveValueRing.BaseCurve = curveValue;
            curveValueRing.SpatialReference = lowerLeft.SpatialReference;

            Geometry = curveValueRing;
        }

        /// <summary>
        /// A point that is the lower left corner of the rectangular query range.
        /// </summary>
        public virtual IOgcPoint LowerLeft
        {
            get { return Geometry.LowerLeft; }

            set
            {
                // Changing one corner rebuilds the whole ring from that corner and the current
                // opposite corner read back from Geometry.
                SetCoordinatesBasedOnRange (value, UpperRight);
            }
        }

        /// <summary>
        /// A point that is the upprt right corner of the rectangular query range.
        /// </summary>
        public virtual IOgcPoint UpperRight
        {
            get { return Geometry.UpperRight; }

            set
            {
                SetCoordinatesBasedOnRange (LowerLeft, value);
            }
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="propertyName">The name of the property to compare</param>
        /// <param name="propertyType">The type of the property to compare</param>
        /// <param name="spatialOperator">The comparison operator (ALL, CONTAINED_BY etc.)</param>
        /// <param name="lowerLeft">The lower left point of the bounding range</param>
        /// <param name="upperRight">The upper right point of the bounding range</param>
        public ECSpatialRangeCriteria (String propertyName, IECType propertyType, ECSpatialComparisonOperations spatialOperator, IOgcPoint lowerLeft, IOgcPoint upperRight)
            : base (propertyName, propertyType, spatialOperator)
        {
            // Replaces the empty ring the base constructor created.
            SetCoordinatesBasedOnRange (lowerLeft, upperRight);
        }

        /// <summary>This method outputs the content of this object (for debugging)</summary>
        /// <param name="output">The TextWriter object to send the output to</param>
        /// <param name="linePrefix">Each line output will be prefixed by this string. If null, an empty string will be
        /// used.</param>.
        public override void Dump (TextWriter output, String linePrefix)
        {
            base.Dump (output, linePrefix);

            output.WriteLine (linePrefix + "IECSpatialRangeCriteria.LowerLeft:");
            ECPointValue pointValue = LowerLeft as ECPointValue;
            if (null != pointValue)
            {
                pointValue.Dump (output, linePrefix + "  ");
            }
            else
            {
                output.WriteLine (linePrefix + "  UNKNOWN");
            }

            output.WriteLine (linePrefix + "IECSpatialRangeCriteria.UpperRight:");
            pointValue = UpperRight as ECPointValue;
            if (null != pointValue)
            {
                pointValue.Dump (output, linePrefix + "  ");
            }
            else
            {
                output.WriteLine (linePrefix + "  UNKNOWN");
            }
        }

        #region ICloneable Members

        /// <summary>
        /// Clones this object
        /// </summary>
        /// <returns>A new object that is a copy of this object</returns>
        object System.ICloneable.Clone()
        {
            return Clone();
        }

        /// <summary>
        /// Clones this object
        /// </summary>
        /// <returns>A new object that is a copy of this object</returns>
        IECCriteria IECCriteria.Clone()
        {
            return Clone();
        }

        /// <summary>
        /// Clones this object
        /// </summary>
        /// <returns>A new object that is a copy of this object</returns>
        public IECSpatialRangeCriteria Clone()
        {
            // The copy rebuilds its ring from the current corners instead of cloning the geometry.
            ECSpatialRangeCriteria newCriteria = new ECSpatialRangeCriteria (PropertyName, PropertyType, SpatialOperator, LowerLeft, UpperRight);

            if (PropertyContext != null)
                newCriteria.PropertyContext = PropertyContext.Clone();

            return newCriteria;
        }
        #endregion
    }
}
