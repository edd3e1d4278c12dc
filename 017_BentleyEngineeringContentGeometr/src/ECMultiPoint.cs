/*
 * Describes the schema class for a collection of points and builds its values. The class object is
 * looked up in the geometry schema on first use and cached. Standalone values and array members
 * are both created as ECMultiPointValue, and the array's element type is ECPoint.
 */
using System;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;

namespace Bentley.EngineeringContent.Geometry
{
	/// <summary>
	/// ECClass for a list of points: an array type whose members are ECPoint values.
	/// </summary>
	[Serializable]
	public class ECMultiPoint : ECClass, IECArrayType
	{
		public static string DefaultTypeName = "ECMultiPoint";
		/// <summary>
		/// Filled lazily by DefaultInstance. A null lookup result is not cached, so the schema is
		/// asked again on each read until it has the class.
		/// </summary>
		private static ECMultiPoint m_defaultInstance = null;

		public static ECMultiPoint DefaultInstance
		{
			get
			{
				if (null == m_defaultInstance)
					m_defaultInstance = (ECMultiPoint) GeometrySchemaLocater.GeometrySchema.GetClass(DefaultTypeName);
				return m_defaultInstance;
			}
		}

		internal ECMultiPoint(IECSchema singletonGeometrySchema) : base(DefaultTypeName)
		{
			m_schema = singletonGeometrySchema;
			m_isCustomAttribute = false;
			m_isDomainClass = false;
			m_isStruct = true;
		}

		public override IECPropertyValue CreateValue(IECProperty property, IECValueContainer container)
		{
			// -1 is the array index used for a value that does not sit in an array.
			return new ECMultiPointValue(property, container, -1);
		}

		public override IECPropertyValue CreateArrayMember(IECArrayValue owningArray, int arrayIndex)
		{
			return new ECMultiPointValue(owningArray.Property, owningArray, arrayIndex);
		}

		public virtual IECType ElementType
		{
			get { return ECPoint.DefaultInstance; }
		}
	}
}
