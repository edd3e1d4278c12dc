/*
 * Describes the schema class for a collection of surfaces and builds its values. The class object
 * is fetched from the geometry schema once and cached. Standalone values and array members are
 * both created as ECMultiSurfaceValue. The element type is ECOrientableSurface rather than
 * ECSurface.
 */
using System;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;

namespace Bentley.EngineeringContent.Geometry
{
	/// <summary>
	/// ECClass for a list of surfaces: an array type whose members are ECOrientableSurface values.
	/// </summary>
	[Serializable]
	public class ECMultiSurface : ECClass, IECArrayType
	{
		public static string DefaultTypeName = "ECMultiSurface";
		/// <summary>
		/// Set on the first read of DefaultInstance. It stays null, and the lookup is retried, as
		/// long as the schema has no class of that name.
		/// </summary>
		private static ECMultiSurface m_defaultInstance = null;

		public static ECMultiSurface DefaultInstance
		{
			get
			{
				if (null == m_defaultInstance)
					m_defaultInstance = (ECMultiSurface) GeometrySchemaLocater.GeometrySchema.GetClass(DefaultTypeName);
				return m_defaultInstance;
			}
		}

		internal ECMultiSurface(IECSchema singletonGeometrySchema) : base(DefaultTypeName)
		{
			m_schema = singletonGeometrySchema;
			m_isCustomAttribute = false;
			m_isDomainClass = false;
			m_isStruct = true;
		}

		public override IECPropertyValue CreateValue(IECProperty property, IECValueContainer container)
		{
			// An array index of -1 means the value is not a member of an array.
			return new ECMultiSurfaceValue(property, container, -1);
		}

		public override IECPropertyValue CreateArrayMember(IECArrayValue owningArray, int arrayIndex)
		{
			return new ECMultiSurfaceValue(owningArray.Property, owningArray, arrayIndex);
		}

		public virtual IECType ElementType
		{
			get { return ECOrientableSurface.DefaultInstance; }
		}
	}
}
