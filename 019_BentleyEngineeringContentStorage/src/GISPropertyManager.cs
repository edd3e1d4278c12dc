using System;
using Bentley.ECObjects;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.Geospatial.Support;

namespace Bentley.EngineeringContent.Storage
{
	/// <summary>
	/// Manages GISProperty custom attributes in a given ECSchema.
	/// </summary>
	/// <remarks>
	/// <para>
	/// This class serves up and removes instances of the GISProperty custom attribute for a given ECProperty while creating the
	/// ECClass and ECProperties needed to hold a GISProperty custom attribute.
	/// </para>
	/// <para>
	/// When an instance is created, this class will add the necessary ECClass and properties to handle a GISProperty CA to the ECSchema.
	/// </para>
	/// </remarks>
	public sealed class GISPropertyManager
	{
		/// <summary>
		/// Constants for GISPropertyClass type name
		/// </summary>
		internal const string GISPROPERTY_TYPE_NAME = "GISProperty";

		#region GISProperty CA ECProperty name constants

		/// <summary>
		/// These names must match the names read back in GISPropertyAttribute, which repeats them
		/// as literals.
		/// </summary>
		internal const string DEFAULT_VALUE_PROP_NAME = "defaultValue";
		internal const string EDITABLE_PROP_NAME = "editable";
		internal const string LENGTH_PROP_NAME = "length";
		internal const string NULLABLE_PROP_NAME = "nullable";
		internal const string PRECISION_PROP_NAME = "precision";
		internal const string SCALE_PROP_NAME = "scale";
		internal const string TOLERANCE_PROP_NAME = "tolerance";
		internal const string GEOGRAPHIC_PROP_NAME = "geographic";
		internal const string SAMPLED_TYPE_PROP_NAME = "sampledType";
		internal const string SPATIAL_DIMENSIONS_PROP_NAME = "spatialDimensions";
		internal const string ATTRIBUTE_VERSION_PROP_NAME = "attributeVersion";

		#endregion

		private IECClass m_gisPropertyClass;
		private IECSchema m_ecSchema;

		private IECClass GISPropertyClass
		{
			get { return m_gisPropertyClass; }
			set { m_gisPropertyClass = value; }
		}

		/// <summary>
		/// Accessor method for the ECSchema
		/// </summary>
		public IECSchema ECSchema
		{
			get { return m_ecSchema; }
		}

		/// <summary>
		/// Constructor. Instantiates the ECSchema with the GISProperty custom attribute ECClass and ECProperties.
		/// </summary>
		/// <param name="schema">The schema to manage the GISProperty CA for.</param>
		public GISPropertyManager(IECSchema schema)
		{
			ArgumentChecker.ThrowIfNull(schema, "schema");
			m_ecSchema = schema;
			// Constructing a manager changes the schema: it adds the GISProperty class or any of
			// its missing properties.
			AddCustomAttributesToSchema();
		}

		/// <summary>
		/// Determine if an ECProperty is a GISProperty
		/// </summary>
		public static bool IsGISProperty(IECProperty property)
		{
			ArgumentChecker.ThrowIfNull(property, "property");
			// Looks up the attribute by name, so it works without a manager or a schema class
			// reference.
			return null != property.GetPrimaryCustomAttributes(GISPROPERTY_TYPE_NAME);
		}

		/// <summary>
		/// Gets GISProperty metadata for the specified ECProperty.
		/// </summary>
		/// <param name="property">Property presumed to have a GISPropertyAttribute on it.</param>
		/// <returns>GISPropertyAttribute on the property, or null if no GISPropertyAttribute is found on the property.</returns>
		public GISPropertyAttribute GetGISPropertyMetadata(IECProperty property)
		{
			ArgumentChecker.ThrowIfNull(property, "property");
			IECInstance gisPropertyAttribute = property.GetPrimaryCustomAttributes(GISPropertyClass);
			if (null == gisPropertyAttribute)
				return null;
			return new GISPropertyAttribute(gisPropertyAttribute);
		}

		/// <summary>
		/// Sets GISProperty metadata for the specified ECProperty.
		/// </summary>
		/// <param name="property">Property to stamp with a new generation of metadata.</param>
		/// <param name="metadata">New metadata to set. Null removes the GISProperty custom attribute from the property.</param>
		public void SetGISPropertyMetadata(IECProperty property, GISPropertyAttribute metadata)
		{
			ArgumentChecker.ThrowIfNull(property, "property");

			// Test for null after we check with outside caller to meet unit test expecation (exception thrown on bad property even when metadata is null)
			if (null == metadata)
			{
				RemoveGISPropertyAttribute(property);
				return;
			}

			IECInstance gisPropertyAttribute = ConstructCustomAttribute(metadata);

			property.SetCustomAttribute(gisPropertyAttribute);
		}

		/// <summary>
		/// Remove GISProperty ECCustomAttribute.
		/// </summary>
		public void RemoveGISPropertyAttribute(IECProperty property)
		{
			property.RemoveCustomAttribute(GISPropertyClass);
		}

		/// <summary>
		/// Called by constructor. Handles binding the GISPropertyManager class to the ECSchema in which the GISPropertyManager is instantiated.
		/// </summary>
		private void AddCustomAttributesToSchema()
		{
			GISPropertyClass = ECSchema.GetClass(GISPROPERTY_TYPE_NAME);
			if (null == GISPropertyClass)
			{
				AddGISPropertyCustomAttributeClass();
				return;
			}
			// An existing class only gains missing properties; properties that exist keep their
			// type and label.
			UpdateGISPropertyCustomAttributeClass();
		}

		private void UpdateGISPropertyCustomAttributeClass()
		{
			IECType stringType = ECObjects.ECObjects.StringType;
			IECType intType = ECObjects.ECObjects.IntegerType;
			IECType doubleType = ECObjects.ECObjects.DoubleType;

			AddOrUpdateProperty(GISPropertyClass, DEFAULT_VALUE_PROP_NAME, "Default Value", stringType);
			// Boolean and most integer settings are declared as strings, matching SetAs for bool
			// writing "true" or "false".
			AddOrUpdateProperty(GISPropertyClass, EDITABLE_PROP_NAME, "True if property value may be changed.", stringType);
			AddOrUpdateProperty(GISPropertyClass, LENGTH_PROP_NAME, "Maximum length of property values.", stringType);
			AddOrUpdateProperty(GISPropertyClass, NULLABLE_PROP_NAME, "True if property value may be null.", stringType);
			AddOrUpdateProperty(GISPropertyClass, PRECISION_PROP_NAME, "Precision of numerical property.", stringType);
			AddOrUpdateProperty(GISPropertyClass, SCALE_PROP_NAME, "Scale of numerical property.", stringType);
			AddOrUpdateProperty(GISPropertyClass, TOLERANCE_PROP_NAME, "Spatial tolerance of property.", doubleType);
			AddOrUpdateProperty(GISPropertyClass, GEOGRAPHIC_PROP_NAME, "True if spatial coordinates are spherical.", stringType);
			AddOrUpdateProperty(GISPropertyClass, SAMPLED_TYPE_PROP_NAME, "Name of sampled spatial type.", stringType);
			AddOrUpdateProperty(GISPropertyClass, SPATIAL_DIMENSIONS_PROP_NAME, "Maximum number of spatial dimensions.", intType);
			AddOrUpdateProperty(GISPropertyClass, ATTRIBUTE_VERSION_PROP_NAME, "Version of custom attribute.", doubleType);
		}

		private void AddGISPropertyCustomAttributeClass()
		{
			GISPropertyClass = new ECClass(GISPROPERTY_TYPE_NAME);
			// Properties are added before the class joins the schema.
			UpdateGISPropertyCustomAttributeClass();

			GISPropertyClass.IsCustomAttribute = true;
			GISPropertyClass.IsDomainClass = false;
			GISPropertyClass.IsStruct = false;

			ECSchema.AddClass(GISPropertyClass);
		}

		private void AddOrUpdateProperty(IECClass ecClass, string propName, string displayLabel, IECType type)
		{
			// Checks GISPropertyClass rather than the ecClass argument; both are the same object
			// at every call shown here.
			if (null != GISPropertyClass.FindLocalProperty(propName))
				return;
			IECProperty prop = AddProperty(ecClass, propName, type);
			prop.DisplayLabel = displayLabel;
		}

		private static IECProperty AddProperty(IECClass ecClass, string propName, IECType type)
		{
			IECProperty prop = new ECProperty(propName, type);
			ecClass.Add(prop);
			return prop;
		}

		/// <summary>
		/// Construct a GISProperty custom attribute based in the GISAttribute
		/// </summary>
		/// <param name="metadata">the metadata to encode</param>
		private IECInstance ConstructCustomAttribute(GISPropertyAttribute metadata)
		{
			IECInstance gisPropertyAttribute = GISPropertyClass.CreateInstance();

			// An empty or null default value is left unset, so reading it back gives an empty
			// string.
			if (null != metadata.DefaultValue && 0 < metadata.DefaultValue.Length)
				SetAs(gisPropertyAttribute, DEFAULT_VALUE_PROP_NAME, metadata.DefaultValue);
			SetAs(gisPropertyAttribute, EDITABLE_PROP_NAME, metadata.Editable);
			SetAs(gisPropertyAttribute, GEOGRAPHIC_PROP_NAME, metadata.Geographic);
			SetAs(gisPropertyAttribute, LENGTH_PROP_NAME, metadata.Length);
			SetAs(gisPropertyAttribute, NULLABLE_PROP_NAME, metadata.Nullable);
			SetAs(gisPropertyAttribute, PRECISION_PROP_NAME, metadata.Precision);
			SetAs(gisPropertyAttribute, SCALE_PROP_NAME, metadata.Scale);
			SetAs(gisPropertyAttribute, SAMPLED_TYPE_PROP_NAME, metadata.SampledType);
			SetAs(gisPropertyAttribute, SPATIAL_DIMENSIONS_PROP_NAME, metadata.SpatialDimensions);
			SetAs(gisPropertyAttribute, TOLERANCE_PROP_NAME, metadata.Tolerance);
			// The stored version is always the current constant, not the version held in the
			// metadata.
			SetAs(gisPropertyAttribute, ATTRIBUTE_VERSION_PROP_NAME, GISPropertyAttribute.ATTRIBUTE_VERSION);
			return gisPropertyAttribute;
		}

		private void SetAs(IECInstance ca, string p, int asInt)
		{
			// A property missing from the class is silently skipped rather than raising an error.
			IECPropertyValue propVal = ca.FindPropertyValue(p, true, false, false);
			if (null == propVal)
				return;
			propVal.IntValue = asInt;
		}

		private void SetAs(IECInstance ca, string p, double asDouble)
		{
			IECPropertyValue propVal = ca.FindPropertyValue(p, true, false, false);
			if (null == propVal)
				return;
			propVal.DoubleValue = asDouble;
		}

		private void SetAs(IECInstance ca, string p, bool asBool)
		{
			IECPropertyValue propVal = ca.FindPropertyValue(p, true, false, false);
			if (null == propVal)
				return;
			propVal.StringValue = asBool ? "true" : "false";
		}

		private void SetAs(IECInstance ca, string p, string asString)
		{
			IECPropertyValue propVal = ca.FindPropertyValue(p, true, false, false);
			if (null == propVal)
				return;
			propVal.StringValue = asString;
		}

	}
}
