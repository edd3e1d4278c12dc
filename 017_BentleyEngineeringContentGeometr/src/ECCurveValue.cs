using System;
using System.Collections;

using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects;
using Bentley.Geometry;
using Bentley.Ogc.Geometry;


namespace Bentley.EngineeringContent.Geometry
{
	/// <summary>
	/// This is an EC class representing an ECCurve.
	/// </summary>
	[Serializable]
	public class ECCurveValue : ECStructGeometryValue, IOgcCurve
	{
		/// <summary>
		/// Segments are held untyped; every reader casts each entry to IOgcCurveSegment, so only
		/// curve segments may be added through Segments.
		/// </summary>
		private ArrayList m_segments;

		/// <summary>
		/// This method returns the hash code for this object.
		/// </summary>
		/// <returns>The hash code for this object.</returns>
		public override int GetHashCode()
		{
			// XOR of the segment hashes ignores order, so the same segments in any order give the
			// same hash, and a segment that appears twice cancels itself out.
			int result = 0;
			foreach(IOgcCurveSegment curveSegment in m_segments)
			{
				result ^= curveSegment.GetHashCode();
			}

			return result;
		}

		#region Interface_IOgcGeometry
		/// <summary>
		/// LowerLeft defines the geometry's lower left bounding coordinate.
		/// </summary>
		/// <value>The lower left bounding coordinate of the geometry.</value>
		public override IOgcPoint LowerLeft
		{
			get
			{
				if(Segments.Count == 0)
					throw new InvalidOperationException(StringResourceManager.GetString("NoSegmentsDefined"));

				// A fresh detached point is built for each call, so changing the returned corner
				// never changes this curve.
				IOgcPoint lowerLeft = new ECPointValue(null, null, -1);
                lowerLeft.SpatialReference = SpatialReference;

				// Seeding with double.MaxValue lets the first segment always win the comparison;
				// the empty check above keeps MaxValue from ever being returned.
				lowerLeft.X = double.MaxValue;
				lowerLeft.Y = double.MaxValue;
				lowerLeft.Z = double.MaxValue;

				foreach(IOgcCurveSegment curveSegment in Segments)
				{
					// The corner is the per-axis minimum of the segment corners, so X, Y and Z may
					// come from different segments. Example: corners (1,5,0) and (3,2,-1) give
					// (1,2,-1).
					IOgcPoint segmentLowerLeft = curveSegment.LowerLeft;

					if(segmentLowerLeft.X < lowerLeft.X)
						lowerLeft.X = segmentLowerLeft.X;
					if(segmentLowerLeft.Y < lowerLeft.Y)
						lowerLeft.Y = segmentLowerLeft.Y;
					if(segmentLowerLeft.Z < lowerLeft.Z)
						lowerLeft.Z = segmentLowerLeft.Z;
				}

				return lowerLeft;
			}
		}

		/// <summary>
		/// UpperRight defines the geometry's upper right bounding coordinate.
		/// </summary>
		/// <value>The upper right bounding coordinate of the geometry.</value>
		public override IOgcPoint UpperRight
		{
			get
			{
				if(Segments.Count == 0)
					throw new InvalidOperationException(StringResourceManager.GetString("NoSegmentsDefined"));

				IOgcPoint upperRight = new ECPointValue(null, null, -1);
                upperRight.SpatialReference = SpatialReference;

				// Seeding with double.MinValue lets the first segment always win the comparison;
				// the empty check above keeps MinValue from ever being returned.
				upperRight.X = double.MinValue;
				upperRight.Y = double.MinValue;
				upperRight.Z = double.MinValue;

				foreach(IOgcCurveSegment curveSegment in Segments)
				{
					IOgcPoint segmentUpperRight = curveSegment.UpperRight;

					if(segmentUpperRight.X > upperRight.X)
						upperRight.X = segmentUpperRight.X;
					if(segmentUpperRight.Y > upperRight.Y)
						upperRight.Y = segmentUpperRight.Y;
					if(segmentUpperRight.Z > upperRight.Z)
						upperRight.Z = segmentUpperRight.Z;
				}

				return upperRight;
			}
		}
		#endregion

        #region Interface_IOgcCurve
        /// <summary>
        /// The StartPoint matches the first point in the first curve segment in this curve.
        /// </summary>
        /// <value>The start point of the curve.</value>
        public IOgcPoint StartPoint
		{
			get
			{
				if(Segments.Count == 0)
					throw new InvalidOperationException(StringResourceManager.GetString("NoSegmentsDefined"));

				IOgcCurveSegment firstSegment = (IOgcCurveSegment) m_segments[0];
				return firstSegment.StartPoint;
			}
		}

		/// <summary>
		/// The EndPoint matches the last point in the last curve segement in this curve.
		/// </summary>
		/// <value>The end point of the curve.</value>
		public IOgcPoint EndPoint
		{
			get
			{
				if(Segments.Count == 0)
					throw new InvalidOperationException(StringResourceManager.GetString("NoSegmentsDefined"));

				IOgcCurveSegment lastSegment = (IOgcCurveSegment)m_segments[m_segments.Count-1];
				return lastSegment.EndPoint;
			}
		}

		/// <summary>
		/// A curve is closed if its start point is equal to its end point.
		/// </summary>
		/// <value>A value indicating the curve is closed.</value>
		public bool IsClosed
		{
			get
			{
				// StartPoint and EndPoint throw when there are no segments, so reading IsClosed on
				// an empty curve throws as well.
				int compare = StartPoint.CompareTo(EndPoint);
				return (0 == compare);
			}
		}

		/// <summary>
		/// Segments is a list of the IOgcCurveSegments contained in this curve.
		/// </summary>
		/// <value>A list of the IOgcCurveSegments contained in this curve.</value>
		public IList Segments
		{
			get
			{
				// The live list is returned, not a copy; callers that add or remove through it
				// change this curve directly.
				return m_segments;
			}
		}
		#endregion

		/// <summary>
		/// Gets the property or subarray specified by name.
		/// </summary>
		/// <param name="propertyName">Name of the prop or subarray with the value.</param>
		/// <value>An IECPropertyValue of the value for the property or subarray.</value>
		public override IECPropertyValue this[string propertyName]
		{
			get
			{
				IECPropertyValue member = null;

				// The comparison is case-sensitive and ordinal only on the exact name "Segments";
				// any other name returns null.
				if(0 == String.Compare(propertyName, "Segments"))
				{
					// The array value wraps the same m_segments list, so edits made through it
					// show up in this curve.
					member = new ECArrayOfCurveSegments(ClassDefinition[propertyName], this, -1, m_segments);
				}
				
				return member;
			}
		}

		/// <summary>
		/// Constructor for an ECCurveValue.
		/// </summary>
		public ECCurveValue() : this(null, null, -1)
		{
		}

		/// <summary>
		/// Constructor for an ECCurveValue.
		/// </summary>
		/// <param name="property">Property in the ECClass that defines this ECPropertyValue.</param>
		/// <param name="container">The value cotainer with this property.</param>
		/// <param name="arrayIndex"></param>
		public ECCurveValue(IECProperty property, IECValueContainer container, int arrayIndex) :
			base(
				(property != null && property.Type != null && property.Type is ECCurve) ?
					property : 
					new ECProperty(ECCurve.DefaultTypeName, 
						ECCurve.DefaultInstance), 
				container,
				arrayIndex)
		{
			// The list starts empty, so the bounds and end-point getters throw until a segment is
			// added.
			m_segments = new ArrayList();
		}

		/// <summary>
		/// This method returns a deep-copy clone of this object.
		/// </summary>
		/// <returns>A deep copy of this object.</returns>
		public override object Clone()
		{
			// The clone is created through the type's factory; if that factory does not return an
			// ECCurveValue, the as-cast yields null and the next line throws.
			ECCurveValue clone = this.Type.CreateValue(this.Property, this.Container) as ECCurveValue;
			clone.SpatialReference = this.SpatialReference;

			foreach(IOgcCurveSegment curveSegment in m_segments)
			{
					// Each segment is cloned, so the copy's geometry is independent of this curve.
					clone.m_segments.Add(curveSegment.Clone());
			}

            // Extended data is assigned by reference, so the clone and the original share the same
            // extended data object.
            clone.m_extendedData = this.m_extendedData;

			return clone;
		}
	}
}
