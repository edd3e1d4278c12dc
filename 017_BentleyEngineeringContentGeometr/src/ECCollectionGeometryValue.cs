using System;

using System.Collections;
using System.Collections.Generic;
using Bentley.Ogc.Geometry;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects;

namespace Bentley.EngineeringContent.Geometry
{
	/// <summary>
	/// This is the class representing an ECMultigeometry object.
	/// </summary>
	[Serializable]
	public class ECCollectionGeometryValue : ECMultiGeometryValue, IOgcGeometry
	{
		/// <summary>
		/// Constructor for an ECCollectionGeometryValue.
		/// </summary>
		public ECCollectionGeometryValue() :
			this(null, null, -1)
		{
		}

		/// <summary>
		/// Constructor for an ECCollectionGeometryValue.
		/// </summary>
		/// <param name="property">Property in the ECClass that defines this ECPropertyValue.</param>
		/// <param name="container">The value cotainer with this property.</param>
		/// <param name="arrayIndex"></param>
		public ECCollectionGeometryValue(IECProperty property, IECValueContainer container, int arrayIndex) :
			base(
				(property != null && property.Type != null && property.Type.GetType() == typeof(ECCollectionGeometry)) ? 
					property :
					new ECProperty(ECCollectionGeometry.DefaultTypeName, 
						ECCollectionGeometry.DefaultInstance), 
				container, arrayIndex)
		{
		}
        
        #region Interface_Cloneable

		/// <summary>
		/// This method returns a deep-copy clone of this object.
		/// </summary>
		/// <returns>A deep copy of this object.</returns>
		public override object Clone()
		{
			// The clone is built directly with the same property, container and array index, so it
			// describes the same slot.
			ECCollectionGeometryValue clone = new ECCollectionGeometryValue(this.Property, this.Container, this.ArrayIndex);

			clone.SpatialReference = this.SpatialReference;
			for (int i = 0; i < this.Count; i++)
			{
				// Members are cloned one by one; each clone must also be an IECPropertyValue,
				// because that cast is what is stored.
				clone.Geometry.Add(((IOgcGeometry) this.Geometry[i]).Clone());
			}

			// Extended data is shared by reference with the original.
			clone.m_extendedData = this.m_extendedData;

			return clone;
		}

		#endregion Cloneable

		#region Interface_IECMultiwGeometryValue

		/// <summary>
		/// Gets the list of the IOgcGeometry objects in this collection.
		/// </summary>
		/// <value>An IList of IOgcGeometry objects.</value>
		public IList Geometry
		{
			get
			{
				// The live list is returned; the IList cast succeeds because the constructor
				// creates a List<T>.
				return (IList) m_propertyList;
			}
		}

		/// <summary>
		/// Adds a new member to the array given an IECGeometry to add.
		/// </summary>
		/// <param name="geomToAdd">The IOgcGeometry added to this collection.</param>
		public new int Add(IOgcGeometry geomToAdd)
		{
			if (null == geomToAdd)
			{
				throw new ArgumentNullException("geomToAdd");
			}

			// This hides the base Add and skips its element-type check; a geometry that is not an
			// IECPropertyValue is stored as null.
			m_propertyList.Add(geomToAdd as IECPropertyValue);

			return m_propertyList.Count;
		}

		#endregion
	}
}
