/*
 * Holds a collection of points as an EC array value typed by ECMultiPoint, with Clone copying each
 * point into a new value.
 */
using System;
using System.Collections;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.Ogc.Geometry;

namespace Bentley.EngineeringContent.Geometry
{
	/// <summary>
	/// A list of points held as an EC array value.
	/// </summary>
	[Serializable]
	public class ECMultiPointValue : ECMultiGeometryValue, IOgcMultiPoint
	{
		public ECMultiPointValue() : this(null, null, -1)
		{
		}

		/// <summary>
		/// If no property is given, or its type is not ECMultiPoint, a fresh property named
		/// ECMultiPoint with the default class is used instead.
		/// </summary>
		public ECMultiPointValue(IECProperty property, IECValueContainer container, int arrayIndex) :
			base((property != null && property.Type is ECMultiPoint) ? property : new ECProperty(ECMultiPoint.DefaultTypeName, ECMultiPoint.DefaultInstance),
				container, arrayIndex)
		{
		}

		public IList Points
		{
			get { return (IList) m_propertyList; }
		}

		public override object Clone()
		{
			ECMultiPointValue clone = new ECMultiPointValue(this.Property, this.Container, this.ArrayIndex);
			clone.SpatialReference = this.SpatialReference;
			// The copy keeps this value's property, container and array index; points are cloned
			// one by one, and m_extendedData is assigned without cloning.
			foreach (IOgcGeometry member in Points)
				clone.Points.Add(member.Clone());
			clone.m_extendedData = this.m_extendedData;
			return clone;
		}
	}
}
