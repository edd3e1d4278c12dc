using System;
using Bentley.ECObjects;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;

namespace Bentley.EngineeringContent.Geometry
{
	/// <summary>
	/// Defines a set of connected 3D surfaces, held as an array of orientable surfaces.
	/// </summary>
	[Serializable]
	public class ECCompositeSurface : ECClass, IECClass
	{
		#region singleton
		public static ECCompositeSurface DefaultInstance
		{
			get
			{
				if (null == m_defaultInstance)
				{
					m_defaultInstance = (ECCompositeSurface)GeometrySchemaLocater.GeometrySchema.GetClass(DefaultTypeName);
				}
				return m_defaultInstance;
			}
		}

		/// <summary>
		/// A null schema makes the constructor build its own surface type rather than look it up.
		/// </summary>
		internal ECCompositeSurface() : this(null)
		{ }
		#endregion // singleton

		#region ctor
		/// <param name="singletonGeometrySchema">The majority of the constructions occur during schema locking,
		/// constructing this member means there will be a nesting of the same class, causing a circular
		/// reference to the schema.  Since these are all singleton classes, it is safe to refer to the 
		/// singleton-in-progress.
		/// </param>
		internal ECCompositeSurface(IECSchema singletonGeometrySchema) : base(DefaultTypeName)
		{
			IECType surfaceType = null;
			// During schema set-up the surface class is taken from the schema under construction,
			// which avoids a circular reference back to the schema. Without a schema, a new
			// ECOrientableSurface is made.
			if (null != singletonGeometrySchema)
			{
				m_schema = singletonGeometrySchema;
				surfaceType = singletonGeometrySchema.GetClass(ECOrientableSurface.DefaultTypeName);
			}
			else
			{
				surfaceType = new ECOrientableSurface();
			}

			ECProperty surfaces = null;
			// A composite surface needs at least one orientable surface; there is no upper limit.
			IECType surfacesArray = new ECArrayType(surfaceType, 1, uint.MaxValue);
			surfaces = new ECProperty("Surfaces", surfacesArray);
			this.Add(surfaces);

			m_isCustomAttribute = false;
			m_isDomainClass = false;
			m_isStruct = true;
		}
		#endregion // ctor

		#region overriden methods from ECClass
		public override IECPropertyValue CreateValue(IECProperty property, IECValueContainer container)
		{
			return new ECCompositeSurfaceValue(property, container, -1);
		}

		public override IECPropertyValue CreateArrayMember(IECArrayValue owningArray, int arrayIndex)
		{
			return new ECCompositeSurfaceValue(owningArray.Property, owningArray, arrayIndex);
		}
		#endregion // overriden methods from ECClass

		#region statics
		public static string DefaultTypeName = "ECCompositeSurface";
		private static ECCompositeSurface m_defaultInstance = null;
		#endregion
	}
}
