/*
 * Holds a collection of surfaces as an EC array value typed by ECMultiSurface, and Clone copies
 * every surface into a new value.
 */
using System;
using System.Collections;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.Ogc.Geometry;

namespace Bentley.EngineeringContent.Geometry
{
	/// <summary>
	/// A list of surfaces held as an EC array value.
	/// </summary>
	[Serializable]
	public class ECMultiSurfaceValue : ECMultiGeometryValue, IOgcMultiSurface
	{
		public ECMultiSurfaceValue() : this(null, null, -1)
		{
		}

		/// <summary>
		/// A missing property, or one not typed as ECMultiSurface, is swapped for a new property
		/// named ECMultiSurface that carries the default class.
		/// </summary>
		public ECMultiSurfaceValue(IECProperty property, IECValueContainer container, int arrayIndex) :
			base((property != null && property.Type is ECMultiSurface) ? property : new ECProperty(ECMultiSurface.DefaultTypeName, ECMultiSurface.DefaultInstance),
				container, arrayIndex)
		{
		}

		public IList Surfaces
		{
			get { return (IList) m_propertyList; }
		}

		public override object Clone()
		{
			ECMultiSurfaceValue clone = new ECMultiSurfaceValue(this.Property, this.Container, this.ArrayIndex);
			clone.SpatialReference = this.SpatialReference;
			// Surfaces are cloned one at a time into the copy, which shares this value's container
			// and array index; m_extendedData is assigned without cloning.
			foreach (IOgcGeometry member in Surfaces)
				clone.Surfaces.Add(member.Clone());
			clone.m_extendedData = this.m_extendedData;
			return clone;
		}
	}
}
