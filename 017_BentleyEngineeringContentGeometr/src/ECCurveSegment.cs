using System;
using Bentley.Ogc.Geometry;
using Bentley.Exceptions;
using Bentley.Collections;
using Bentley.ECObjects;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.Ogc.SpatialReferenceSystems;

namespace Bentley.EngineeringContent.Geometry
{
	/// <summary>
	/// Base class for EC curve segments.
	/// </summary>
	/// <remarks>
	/// Inherit from this class to implement new curve segments.
	/// </remarks>
	[System.Serializable]
	public abstract class ECCurveSegment : ECClass
	{
		/// <summary>
		/// DefaultTypeName is the value used for the Name parameter in the inherited ECClass constructor.
		/// </summary>
		public static string DefaultTypeName = "ECCurveSegment";

		/// <summary>
		/// Parameterless construction takes DefaultTypeName as the class name, so derived segments
		/// that need their own name must call the string overload.
		/// </summary>
		internal ECCurveSegment() : this(DefaultTypeName) 
		{
		}

		/// <summary>
		/// Curve segments are registered as struct classes only: never custom attributes and never
		/// domain classes. Derived segment types inherit these three flags from here.
		/// </summary>
		internal ECCurveSegment(string typeName)
			: base(typeName)
		{
			m_isCustomAttribute = false;
			m_isDomainClass = false;
			m_isStruct = true;
		}
	}

	/// <summary>
	/// Represents a B-spline curve
	/// </summary>
	[Serializable]
	public sealed class ECBsplineCurve : ECCurveSegment
	{
		/// <summary>
		/// DefaultTypeName is the value used for the Name parameter in the inherited ECClass constructor.
		/// </summary>
		public static string DefaultTypeName = "ECBsplineCurve";
		/// <summary>
		/// Cached after the first successful lookup in the geometry schema. A failed lookup leaves
		/// it null, so the next access tries again.
		/// </summary>
		private static ECBsplineCurve m_defaultInstance = null;

		/// <summary>
		/// Gets a default instance of an ECBsplineCurve. 
		/// </summary>
		public static ECBsplineCurve DefaultInstance
		{
			// Unsynchronised lazy fill. Concurrent first reads may each look up the schema, and
			// the last one stored wins.
			get
			{
				if (m_defaultInstance == null)
				{
					// The schema is expected to hold an ECBsplineCurve under DefaultTypeName. A
					// class found under that name with a different type also counts as a failure.
					ECBsplineCurve bsplineCurveDef =  GeometrySchemaLocater.GeometrySchema.GetClass(DefaultTypeName) as ECBsplineCurve;
					if (bsplineCurveDef == null) 
					{
						throw ThrowingPolicy.Apply(new InvalidOperationException("The ECBsplineCurve type cannot be looked up from the geometry schema."));
					}
					m_defaultInstance = bsplineCurveDef;
				}
				return m_defaultInstance;
			}
		}

		/// <summary>
		/// Leaves m_schema unset. The schema-taking overload is the one used when the singleton
		/// geometry schema is known.
		/// </summary>
		internal ECBsplineCurve() : this((IECSchema)null) 
		{
		}

		internal ECBsplineCurve(IECSchema singletonGeometrySchema) : base(DefaultTypeName)
		{
			// A null schema keeps whatever m_schema the base constructor left.
			if (null != singletonGeometrySchema)
			{
				m_schema = singletonGeometrySchema;
			}
		}

        /// <summary>
        /// This will create a ECValue of the type defined by the inherited ECClass.
        /// </summary>
        /// <param name="property">Optional: Useful for giving ECValue knowledge of its defining ECProperty</param>
        /// <param name="container">Optional: Generally, non-struct values have a structvalue as a parent.</param>
        /// <returns>An object that is the naive implementation of a value of this type</returns>
        public override IECPropertyValue CreateValue(IECProperty property, IECValueContainer container)
        {
            // An index of -1 marks a value that is not an array member.
            return new ECBsplineCurveValue(property, container, -1);
        }

        /// <summary>
        /// This will create a ECValue of the type defined by the inherited ECClass.
        /// It will be appended to the array - generally a projection of whats in memory is guaranteed
        /// to be maintained in the array value until it is removed from the array or changed by a
        /// user.
        /// </summary>
        /// <param name="owningArray">the arrayvalue this array member is being added to</param>
        /// <param name="arrayIndex">the index of the member in the array</param>
        /// <returns>An object that is the naive implementation of a value of this type</returns>
        public override Bentley.ECObjects.Instance.IECPropertyValue CreateArrayMember(Bentley.ECObjects.Instance.IECArrayValue owningArray, int arrayIndex)
        {
            // The new value takes its property from the owning array, so each member reports the
            // array's property rather than a property of its own.
            return new ECBsplineCurveValue(owningArray.Property, owningArray, arrayIndex);
        }
	}
}
