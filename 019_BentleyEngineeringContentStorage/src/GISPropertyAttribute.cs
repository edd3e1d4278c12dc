using Bentley.ECObjects.Instance;

namespace Bentley.EngineeringContent.Storage
{
	/// <summary>
	/// POCO representing values of a GISProperty ECCustomAttribute on an ECProperty
	/// </summary>
	/// <remarks>
	/// Corresponds to the custom attribute with the same name that can be seen in the ECSchemaXml.
	/// </remarks>
	public sealed class GISPropertyAttribute
	{
		/// <summary>
		/// Current version of the GISPropertyAttribute structure
		/// </summary>
		public const double ATTRIBUTE_VERSION = 1.0;

		/// <summary>
		/// Holds the values of one GISProperty custom attribute; reading from an instance falls
		/// back to defaults for missing or unreadable values.
		/// </summary>
		private string m_defaultValue;
		private bool m_editable;
		private int m_length;
		private bool m_nullable;
		private int m_precision;
		private int m_scale;
		private double m_tolerance;
		private bool m_geographic;
		private int m_spatialDimensions;
		private string m_sampledType;
		private double m_attributeVersion;

		/// <summary>
		/// Constructor
		/// </summary>
		public GISPropertyAttribute(
			string defaultValue,
			bool editable,
			bool geographic,
			int length,
			bool nullable,
			int precision,
			int scale,
			string sampledType,
			int spatialDimensions,
			double tolerance,
			double attributeVersion
			)
		{
			m_defaultValue = defaultValue;
			m_editable = editable;
			m_length = length;
			m_nullable = nullable;
			m_precision = precision;
			m_scale = scale;
			m_tolerance = tolerance;
			m_geographic = geographic;
			m_spatialDimensions = spatialDimensions;
			m_sampledType = sampledType;
			m_attributeVersion = attributeVersion;
		}

		internal GISPropertyAttribute(IECInstance ca)
		{
			m_defaultValue = GetPropertyValueAsStringOrEmpty(ca, "defaultValue");
			// Editable and nullable default to true when absent, while geographic defaults to
			// false.
			m_editable = GetPropertyValueAsBoolOrTrue(ca, "editable");
			m_length = GetPropertyValueAsIntOrZero(ca, "length");
			m_nullable = GetPropertyValueAsBoolOrTrue(ca, "nullable");
			m_precision = GetPropertyValueAsIntOrZero(ca, "precision");
			m_scale = GetPropertyValueAsIntOrZero(ca, "scale");
			m_tolerance = GetPropertyValueAsDoubleOrZero(ca, "tolerance");
			m_geographic = GetPropertyValueAsBoolOrFalse(ca, "geographic");
			m_sampledType = GetPropertyValueAsStringOrEmpty(ca, "sampledType");
			m_spatialDimensions = GetPropertyValueAsIntOrZero(ca, "spatialDimensions");
			m_attributeVersion = GetPropertyValueAsDoubleOrZero(ca, "attributeVersion");
		}

		/// <summary>
		/// Default value for this property.
		/// </summary>
		public string DefaultValue
		{
			get { return m_defaultValue; }
			set { m_defaultValue = value; }
		}

		/// <summary>
		/// Boolean indicating if value can be modified.
		/// </summary>
		public bool Editable
		{
			get { return m_editable; }
			set { m_editable = value; }
		}

		/// <summary>
		/// Maximum length if this property is a string value.
		/// </summary>
		public int Length
		{
			get { return m_length; }
			set { m_length = value; }
		}

		/// <summary>
		/// Boolean indicating if values may be null.
		/// </summary>
		public bool Nullable
		{
			get { return m_nullable; }
			set { m_nullable = value; }
		}

		/// <summary>
		/// Precision if this property is a decimal values.
		/// </summary>
		public int Precision
		{
			get { return m_precision; }
			set { m_precision = value; }
		}

		/// <summary>
		/// Scale if this property is a decimal value.
		/// </summary>
		public int Scale
		{
			get { return m_scale; }
			set { m_scale = value; }
		}

		/// <summary>
		/// Geometric tolerance.
		/// </summary>
		public double Tolerance
		{
			get { return m_tolerance; }
			set { m_tolerance = value; }
		}

		/// <summary>
		/// Boolean indicating if property type is geographic. This is true for spatial properties that use a spherical coordinate system such as geographic latitude and longitude coordinates.
		/// </summary>
		public bool Geographic
		{
			get { return m_geographic; }
			set { m_geographic = value; }
		}

		/// <summary>
		/// .NET Geometry class that this property is used to represent.
		/// </summary>
		public string SampledType
		{
			get { return m_sampledType; }
			set { m_sampledType = value; }
		}

		/// <summary>
		/// Number of spatial dimensions that this property may use.
		/// </summary>
		public int SpatialDimensions
		{
			get { return m_spatialDimensions; }
			set { m_spatialDimensions = value; }
		}

		/// <summary>
		/// Version of the attribute itself.
		/// </summary>
		public double AttributeVersion
		{
			get { return m_attributeVersion; }
			set { m_attributeVersion = value; }
		}

		private double GetPropertyValueAsDoubleOrZero(IECInstance ca, string p)
		{
			IECPropertyValue propertyValue = ca.FindPropertyValue(p, false, false, false);
			double dblValue;
			if ((null != propertyValue) && (propertyValue.TryGetDoubleValue(out dblValue)))
				return dblValue;
			return 0.0;
		}

		private int GetPropertyValueAsIntOrZero(IECInstance ca, string p)
		{
			IECPropertyValue propertyValue = ca.FindPropertyValue(p, false, false, false);
			int intValue;
			// Length, precision and scale are string-typed in an attribute class built by this
			// code, so whether TryGetIntValue reads them decides whether zero comes back.
			if ((null != propertyValue) && (propertyValue.TryGetIntValue(out intValue)))
				return intValue;
			return 0;
		}

		private bool GetPropertyValueAsBoolOrFalse(IECInstance ca, string p)
		{
			IECPropertyValue propertyValue = ca.FindPropertyValue(p, false, false, false);
			string val;
			bool result;
			// Booleans are stored as strings in the attribute, so they are parsed with
			// bool.TryParse; text such as "yes" falls back to the default.
			if ((null != propertyValue) && (propertyValue.TryGetStringValue(out val)) && (bool.TryParse(val, out result)))
				return result;
			return false;
		}

		private bool GetPropertyValueAsBoolOrTrue(IECInstance ca, string p)
		{
			IECPropertyValue propertyValue = ca.FindPropertyValue(p, false, false, false);
			string val;
			bool result;
			if ((null != propertyValue) && (propertyValue.TryGetStringValue(out val)) && (bool.TryParse(val, out result)))
				return result;
			return true;
		}

		private string GetPropertyValueAsStringOrEmpty(IECInstance ca, string p)
		{
			IECPropertyValue propertyValue = ca.FindPropertyValue(p, false, false, false);
			string val;
			if ((null != propertyValue) && (propertyValue.TryGetStringValue(out val)))
				return val;
			return string.Empty;
		}
	}
}
