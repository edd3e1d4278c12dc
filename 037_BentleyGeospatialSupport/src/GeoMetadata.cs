using System;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Standards;
using Bentley.Exceptions;

namespace Bentley.Geospatial.Support
{
    /// <summary>
    /// EC custom attribute class for the <c>GeoMetadata</c> custom attribute class, encapsulates describing contained GIS data.
    /// </summary>
    public sealed class GeoMetadata : EncapsulatedECCustomAttribute<IECClass, GeoMetadata>
    {
        /// <summary>
        /// Constructs a new instance of this class setting custom attribute property values to their defaults.
        /// </summary>
        public GeoMetadata() : this((string)null) {}

        /// <summary>
        /// Constructs a new instance of this class setting custom attribute property values according to the
        /// supplied parameters.
        /// </summary>
        /// <param name="sanitizedName">
        /// The new sanitized name to set.
        /// </param>
        public GeoMetadata(string sanitizedName)
        {
            // The default constructor passes null, so a new instance has no sanitized name.
            SanitizedName = sanitizedName;
        }

        #region Private Types & Fields

        private const string SANITIZEDNAME_PROPERTYNAME = "SanitizedName";

        private string m_sanitizedName;

        #endregion

        #region Protected Overrides & Overloads

        /// <inheritdoc/>
        protected override void
            PopulateFromECCustomAttribute(IECClass customAttributeHolder, IECInstance customAttributeInstance)
        {
            ArgumentChecker.ThrowIfNull(customAttributeHolder, "customAttributeHolder");
            ArgumentChecker.ThrowIfNull(customAttributeInstance, "customAttributeInstance");

            // The attribute must define this property; a null result is taken as a corrupt
            // attribute.
            IECPropertyValue sanitizedNamePropertyValue = customAttributeInstance.GetPropertyValue(SANITIZEDNAME_PROPERTYNAME);

            // Throws ArgumentException naming customAttributeInstance, with the property name in
            // the message, before the value is dereferenced below.
            ArgumentChecker.ThrowIfTrue(sanitizedNamePropertyValue == null, "customAttributeInstance", null,
                "Custom attribute from which the GeoMetadataCustomAttribute instance is populated appears to be corrupt. " +
                "Property '{0}' could not be found or is not of the expected type.", SANITIZEDNAME_PROPERTYNAME);

            // A null EC value maps to a null name, so the round trip through
            // SetValueOfECCustomAttribute keeps null as null.
            if (sanitizedNamePropertyValue.IsNull)
            {
                SanitizedName = null;
            }
            else
            {
                SanitizedName = sanitizedNamePropertyValue.StringValue;
            }
        }

        /// <inheritdoc/>
        protected override void SetValueOfECCustomAttribute(IECClass customAttributeHolder, IECInstance customAttributeInstance)
        {
            // The holder is ignored; writing depends only on the instance.
            SetValueOfECCustomAttribute(customAttributeInstance);
        }

        /// <inheritdoc/>
        protected override void SetValueOfECCustomAttribute(IECInstance customAttributeInstance)
        {
            ArgumentChecker.ThrowIfNull(customAttributeInstance, "customAttributeInstance");

            IECPropertyValue sanitizedNameProperty = customAttributeInstance[SANITIZEDNAME_PROPERTYNAME];

            if (SanitizedName == null)
            {
                // A null name is written as an EC null, not an empty string.
                sanitizedNameProperty.SetToNull();
            }
            else
            {
                sanitizedNameProperty.StringValue = SanitizedName;
            }
        }

        /// <inheritdoc/>
        protected override IECClass GetECCustomAttributeClass()
        {
            // The custom attribute class is looked up in the standard custom-attributes schema.
            IECSchema containingSchema = Schema;

            IECClass customAttributeClass = containingSchema[NameOfECCustomAttributeClass];

            // A missing class throws InvalidOperationException naming both the class and the
            // schema.
            if (customAttributeClass == null)
            {
                throw ThrowingPolicy.Apply(new InvalidOperationException(string.Format(
                    System.Globalization.CultureInfo.InvariantCulture,
                    "Custom attribute {0} not found in schema {1}", 
                    NameOfECCustomAttributeClass, containingSchema.FullName)));
            }

            return customAttributeClass;
        }

        #endregion

        private static IECSchema Schema
        {
            get { return StandardSchemaHelper.GeoStandardCustomAttributesSchema; }
        }

        /// <summary>
        /// Gets the object name that is valid in the appropriate context. That is, the name will not be
        /// mangled as it is passed through libGeoSpatial.
        /// </summary>
        public string SanitizedName
        {
            get { return m_sanitizedName; }
            // The name is set only through the constructors and when populating from an attribute.
            private set { m_sanitizedName = value; }
        }
    }
}
