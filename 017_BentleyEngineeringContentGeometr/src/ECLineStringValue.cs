/*
 * Keeps a line string's points in an ArrayList. It exposes them as OGC points, and through the
 * "Points" indexer as an EC array value built over that list. The bounding corners, closure test,
 * hash and clone all walk the list in order, so points added through Points show up in each of
 * them.
 */
using System;
using System.Collections;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.Ogc.Geometry;

namespace Bentley.EngineeringContent.Geometry
{
	/// <summary>
	/// A line string: a curve segment through two or more points, in order.
	/// </summary>
	[Serializable]
	public class ECLineStringValue : ECCurveSegmentValue, IOgcLineString
	{
		/// <summary>
		/// The list is untyped, and each item is cast to IOgcPoint when read. Adding anything else
		/// through Points therefore fails later, in StartPoint, EndPoint, Corner, GetHashCode or
		/// Clone.
		/// </summary>
		private ArrayList m_points;
		/// <summary>
		/// Created on the first request for "Points" and reused after that.
		/// </summary>
		private ECArrayValueUsingExternalList m_pointsValue;

		public ECLineStringValue() : this(null, null, -1)
		{
		}

		/// <summary>
		/// Falls back to a default ECLineString property when none is given or when its type is not
		/// ECLineString.
		/// </summary>
		public ECLineStringValue(IECProperty property, IECValueContainer container, int arrayIndex) :
			base((property != null && property.Type is ECLineString) ? property : new ECProperty(ECLineString.DefaultTypeName, ECLineString.DefaultInstance),
				container, arrayIndex)
		{
			m_points = new ArrayList();
		}

		/// <summary>The points, each an IOgcPoint.</summary>
		public IList Points
		{
			get { return m_points; }
		}

		public IOgcPoint StartPoint
		{
			get { return m_points.Count == 0 ? null : (IOgcPoint)m_points[0]; }
		}

		public IOgcPoint EndPoint
		{
			get { return m_points.Count == 0 ? null : (IOgcPoint)m_points[m_points.Count - 1]; }
		}

		/// <summary>Closed when it has points and its last point is its first.</summary>
		public override bool IsClosed
		{
			// One point is never closed, because at least two are needed; the end points are
			// compared with CompareTo, not by reference.
			get { return m_points.Count > 1 && 0 == StartPoint.CompareTo(EndPoint); }
		}

		public override IOgcPoint LowerLeft
		{
			get { return Corner(true); }
		}

		public override IOgcPoint UpperRight
		{
			get { return Corner(false); }
		}

		/// <summary>The per-axis minimum (or maximum) of the points; throws when there are none.</summary>
		private IOgcPoint Corner(bool lower)
		{
			if (m_points.Count == 0)
				throw new InvalidOperationException("The line string has no points.");
			// The corner is a new point carrying this line's SpatialReference, not one of the
			// stored points, so changing it leaves the line unchanged.
			IOgcPoint corner = new ECPointValue(null, null, -1);
			corner.SpatialReference = SpatialReference;
			IOgcPoint first = (IOgcPoint)m_points[0];
			corner.X = first.X;
			corner.Y = first.Y;
			corner.Z = first.Z;
			// The first point seeds the corner, and visiting it again in the loop changes nothing.
			// For points (1,5,0) and (3,2,4), the lower corner is (1,2,0) and the upper corner is
			// (3,5,4).
			foreach (IOgcPoint point in m_points)
			{
				corner.X = lower ? Math.Min(corner.X, point.X) : Math.Max(corner.X, point.X);
				corner.Y = lower ? Math.Min(corner.Y, point.Y) : Math.Max(corner.Y, point.Y);
				corner.Z = lower ? Math.Min(corner.Z, point.Z) : Math.Max(corner.Z, point.Z);
			}
			return corner;
		}

		public override IECPropertyValue this[string propertyName]
		{
			get
			{
				// String.Compare here is case- and culture-sensitive, so any other name, "points"
				// included, returns null rather than throwing.
				if (String.Compare(propertyName, "Points") != 0)
					return null;
				if (m_pointsValue == null)
					m_pointsValue = new ECArrayValueUsingExternalList(ClassDefinition[propertyName], this, -1, m_points);
				return m_pointsValue;
			}
		}

		public override int GetHashCode()
		{
			int result = 0;
			// Multiplying by 31 before each XOR makes the order count, so the same points in
			// another order usually hash differently. An empty list hashes to 0, and overflow
			// wraps in the default unchecked context.
			foreach (IOgcPoint point in m_points)
				result = (result * 31) ^ point.GetHashCode();
			return result;
		}

		public override object Clone()
		{
			ECLineStringValue clone = new ECLineStringValue(this.Property, this.Container, this.ArrayIndex);
			clone.SpatialReference = this.SpatialReference;
			// Each point is cloned, so the copy's list is separate from this one; m_extendedData
			// is assigned as is, not cloned.
			foreach (IOgcPoint point in m_points)
				clone.m_points.Add(point.Clone());
			clone.m_extendedData = this.m_extendedData;
			return clone;
		}
	}
}
