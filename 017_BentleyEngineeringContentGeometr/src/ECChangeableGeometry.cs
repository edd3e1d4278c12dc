/*
 * Defines a primitive EC type whose values wrap an OGC geometry object. Both factory methods build
 * ECChangeableGeometryValue instances, and the native CLR type is the OGC geometry interface.
 */
using System;
using Bentley.ECObjects;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Instance;

namespace Bentley.EngineeringContent.Geometry
{
	public class ECChangeableGeometry : ECPrimitiveType
	{
		bool m_isMulti;
		/// <summary>
		/// Category and IsMulti are plain settable descriptors that start as UnknownGeometry and
		/// false.
		/// </summary>
		GeometryCategory m_category = GeometryCategory.UnknownGeometry;
	
		public static string DefaultTypeName = "ECChangeableGeometry";

		public ECChangeableGeometry () : base(DefaultTypeName)
		{
		}

		public override IECPropertyValue CreateArrayMember (IECArrayValue owningArray, int arrayIndex)
		{
			// An array member takes the owning array's property and keeps the array as its
			// container.
			return new ECChangeableGeometryValue (owningArray.Property, owningArray, arrayIndex); 
		}

		public override IECPropertyValue CreateValue (IECProperty property, IECValueContainer container)
		{
			return new ECChangeableGeometryValue (property, container, -1); 
		}
		
		public override Type NativeCLRType 
		{ 
			get { return typeof (Ogc.Geometry.IOgcGeometry); } 
		}

		public GeometryCategory Category
		{
			get { return m_category; }
			set { m_category = value; }
		}
		
		public bool IsMulti
		{
			get { return this.m_isMulti; }
			set { this.m_isMulti = value; }
		}
	}
}
