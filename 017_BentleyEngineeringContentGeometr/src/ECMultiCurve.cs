/*
 * Describes the schema class for a collection of curves and builds its values. The class object is
 * fetched from the geometry schema once and cached. Both standalone values and array members are
 * made as ECMultiCurveValue, and each element of the array is typed as ECCurve.
 */
using System;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;

namespace Bentley.EngineeringContent.Geometry
{
	/// <summary>
	/// ECClass for a list of curves: an array type whose members are ECCurve values.
	/// </summary>
	[Serializable]
	public class ECMultiCurve : ECClass, IECArrayType
	{
		public static string DefaultTypeName = "ECMultiCurve";
		/// <summary>
		/// Set on the first read of DefaultInstance. While the schema returns null it stays null
		/// and the lookup runs again on the next read; a class of another type makes the cast
		/// throw.
		/// </summary>
		private static ECMultiCurve m_defaultInstance = null;

		public static ECMultiCurve DefaultInstance
		{
			get
			{
				if (null == m_defaultInstance)
					m_defaultInstance = (ECMultiCurve) GeometrySchemaLocater.GeometrySchema.GetClass(DefaultTypeName);
				return m_defaultInstance;
			}
		}

		internal ECMultiCurve(IECSchema singletonGeometrySchema) : base(DefaultTypeName)
		{
			m_schema = singletonGeometrySchema;
			m_isCustomAttribute = false;
			m_isDomainClass = false;
			m_isStruct = true;
		}

		public override IECPropertyValue CreateValue(IECProperty property, IECValueContainer container)
		{
			// An index of -1 marks a value that is not a member of an array.
			return new ECMultiCurveValue(property, container, -1);
		}

		public override IECPropertyValue CreateArrayMember(IECArrayValue owningArray, int arrayIndex)
		{
			return new ECMultiCurveValue(owningArray.Property, owningArray, arrayIndex);
		}

		public virtual IECType ElementType
		{
			get { return ECCurve.DefaultInstance; }
		}
	}
}
