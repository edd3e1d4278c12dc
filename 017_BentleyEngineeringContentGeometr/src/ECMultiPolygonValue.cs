/*
 * Holds a collection of polygons as an EC array value typed by ECMultiPolygon, and Clone rebuilds
 * it polygon by polygon.
 */
using System;
using System.Collections;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.Ogc.Geometry;

namespace Bentley.EngineeringContent.Geometry
{
	/// <summary>
	/// A list of polygons held as an EC array value.
	/// </summary>
	[Serializable]
	public class ECMultiPolygonValue : ECMultiGeometryValue, IOgcMultiPolygon
	{
		public ECMultiPolygonValue() : this(null, null, -1)
		{
		}

		/// <summary>
		/// Falls back to a new ECMultiPolygon-typed property when the given one is null or has
		/// another type, so every instance carries a matching property.
		/// </summary>
		public ECMultiPolygonValue(IECProperty property, IECValueContainer container, int arrayIndex) :
			base((property != null && property.Type is ECMultiPolygon) ? property : new ECProperty(ECMultiPolygon.DefaultTypeName, ECMultiPolygon.DefaultInstance),
				container, arrayIndex)
		{
		}

		public IList Polygons
		{
			get { return (IList) m_propertyList; }
		}

		public override object Clone()
		{
			ECMultiPolygonValue clone = new ECMultiPolygonValue(this.Property, this.Container, this.ArrayIndex);
			clone.SpatialReference = this.SpatialReference;
			// Polygons are copied each through its own Clone into the new list; SpatialReference
			// and m_extendedData are assigned directly.
			foreach (IOgcGeometry member in Polygons)
				clone.Polygons.Add(member.Clone());
			clone.m_extendedData = this.m_extendedData;
			return clone;
		}
	}
}
