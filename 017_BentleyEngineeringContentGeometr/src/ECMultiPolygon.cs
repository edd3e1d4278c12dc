/*
 * Describes the schema class for a collection of polygons and builds its values. The class object
 * comes from the geometry schema on first use and is cached in a static field. Both standalone
 * values and array members are made as ECMultiPolygonValue, with ECPolygon as the element type.
 */
using System;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;

namespace Bentley.EngineeringContent.Geometry
{
	/// <summary>
	/// ECClass for a list of polygons: an array type whose members are ECPolygon values.
	/// </summary>
	[Serializable]
	public class ECMultiPolygon : ECClass, IECArrayType
	{
		public static string DefaultTypeName = "ECMultiPolygon";
		/// <summary>
		/// Populated on the first DefaultInstance read. A null result leaves it null, so the lookup
		/// is repeated; a class of another type makes the cast throw.
		/// </summary>
		private static ECMultiPolygon m_defaultInstance = null;

		public static ECMultiPolygon DefaultInstance
		{
			get
			{
				if (null == m_defaultInstance)
					m_defaultInstance = (ECMultiPolygon) GeometrySchemaLocater.GeometrySchema.GetClass(DefaultTypeName);
				return m_defaultInstance;
			}
		}

		internal ECMultiPolygon(IECSchema singletonGeometrySchema) : base(DefaultTypeName)
		{
			m_schema = singletonGeometrySchema;
			m_isCustomAttribute = false;
			m_isDomainClass = false;
			m_isStruct = true;
		}

		public override IECPropertyValue CreateValue(IECProperty property, IECValueContainer container)
		{
			// The -1 index marks a value that is not held inside an array.
			return new ECMultiPolygonValue(property, container, -1);
		}

		public override IECPropertyValue CreateArrayMember(IECArrayValue owningArray, int arrayIndex)
		{
			return new ECMultiPolygonValue(owningArray.Property, owningArray, arrayIndex);
		}

		public virtual IECType ElementType
		{
			get { return ECPolygon.DefaultInstance; }
		}
	}
}
