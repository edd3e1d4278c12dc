/*
 * Holds a collection of curves as an EC array value typed by ECMultiCurve, and copies it member by
 * member through Clone.
 */
using System;
using System.Collections;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.Ogc.Geometry;

namespace Bentley.EngineeringContent.Geometry
{
	/// <summary>
	/// A list of curves held as an EC array value.
	/// </summary>
	[Serializable]
	public class ECMultiCurveValue : ECMultiGeometryValue, IOgcMultiCurve
	{
		public ECMultiCurveValue() : this(null, null, -1)
		{
		}

		/// <summary>
		/// A null property, or one whose type is not ECMultiCurve, is replaced by a new property
		/// named ECMultiCurve, so the parameterless constructor still yields a typed value.
		/// </summary>
		public ECMultiCurveValue(IECProperty property, IECValueContainer container, int arrayIndex) :
			base((property != null && property.Type is ECMultiCurve) ? property : new ECProperty(ECMultiCurve.DefaultTypeName, ECMultiCurve.DefaultInstance),
				container, arrayIndex)
		{
		}

		public IList Curves
		{
			get { return (IList) m_propertyList; }
		}

		public override object Clone()
		{
			ECMultiCurveValue clone = new ECMultiCurveValue(this.Property, this.Container, this.ArrayIndex);
			clone.SpatialReference = this.SpatialReference;
			// Each curve is copied through its own Clone, while m_extendedData is assigned as it
			// stands without a Clone call; a list entry that is not IOgcGeometry makes the loop
			// throw.
			foreach (IOgcGeometry member in Curves)
				clone.Curves.Add(member.Clone());
			clone.m_extendedData = this.m_extendedData;
			return clone;
		}
	}
}
