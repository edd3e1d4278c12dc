/*
 * Describes an EC struct type used as an array whose elements are unknown geometry. Its occurrence
 * bounds default to 0 through uint.MaxValue, and it creates no values itself.
 */
using System;
using Bentley.ECObjects;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Instance;

namespace Bentley.EngineeringContent.Geometry
{
	[Serializable]
	public class ECCollectionGeometry : ECClass, IECArrayType
	{
		#region Singleton
		private static ECCollectionGeometry m_defaultInstance = null;
		public static ECCollectionGeometry DefaultInstance
		{
			get
			{
				// The instance is fetched from the geometry schema by name and cached on the first
				// non-null result. The cast throws if that class has another type.
				if (null == m_defaultInstance)
					m_defaultInstance = (ECCollectionGeometry) GeometrySchemaLocater.GeometrySchema.GetClass(DefaultTypeName);
				return m_defaultInstance;
			}
		}

		internal ECCollectionGeometry (IECSchema schema) : this()
		{
			// this() first assigns the locater's geometry schema, and the given schema then
			// replaces it.
			m_schema = schema;
		}
		#endregion Singleton

		#region Constructors

		static public string DefaultTypeName = "ECCollectionGeometry";
		internal ECCollectionGeometry() : this(0, uint.MaxValue)
		{ }

		public ECCollectionGeometry (uint minOccurs, uint maxOccurs) : base(DefaultTypeName)
		{
			this.m_minOccurs = minOccurs;
			this.m_maxOccurs = maxOccurs;
			m_isCustomAttribute = false;
			m_isDomainClass = false;
			m_isStruct = true;
			m_schema = GeometrySchemaLocater.GeometrySchema;
		}

		#endregion Constructors

		#region IECArrayType members

		public virtual uint MinOccurs { get { return m_minOccurs; } }
		
		public virtual uint MaxOccurs { get { return m_maxOccurs; } }
		
		public override IECPropertyValue CreateValue(IECProperty property, IECValueContainer container)
		{
			// Values come only from the element type, so both factory methods here reject the
			// call.
			throw new System.NotSupportedException();
		}

		public override IECPropertyValue CreateArrayMember (IECArrayValue owningArray, int arrayIndex)
		{
			throw new System.NotSupportedException();
		}

		///<summary>
		/// return an element type that providers no additional information about the element
		/// </summary>
		public virtual IECType ElementType 
		{
			get { return ECUnknownGeometry.DefaultInstance; }
		}
		#endregion // IECArrayType members

		private uint m_minOccurs;
		private uint m_maxOccurs;
	}
}
