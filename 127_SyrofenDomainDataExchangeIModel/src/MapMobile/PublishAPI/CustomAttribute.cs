/*
 * A named custom attribute with a schema kind and a map of named property values. Its identity is
 * its Name alone: two attributes with the same name are equal and hash alike, whatever their
 * schema or properties. List Contains and Remove calls in CustomAttributesHelper rely on this
 * identity. AttributePropertiesSpecified uses the XmlSerializer ...Specified naming pattern and is
 * itself excluded by XmlIgnore.
 */
namespace Syrofen.Domain.DataExchange.IModel.MapMobile.PublishAPI
{
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Syrofen.Support.Support;
using Syrofen.Domain.DataExchange.IModel.Support;

    public class CustomAttribute : ICustomAttribute
    {
        private CustomAttribute()
        {
            // Both public construction paths chain here, so the property map starts empty rather
            // than null.
            AttributeProperties = new Dictionary<string, IPropertyValue>();
        }

        public CustomAttribute( string name, SchemaType schemaType = SchemaType.Custom)
            : this()
        {
            // Rejecting a null name lets Equals and GetHashCode use Name without a null check.
            if (name == null)
            {
                throw new ArgumentException("Name");
            }
            Name = name;
            Schema = schemaType;
        }

        [XmlIgnore]
        public bool AttributePropertiesSpecified
        {
            get
            {
                return this.AttributeProperties.Count > 0;
            }
        }

        #region ICustomAttribute Interface

        public string Name { get; private set; }
        public IDictionary<string, IPropertyValue> AttributeProperties { get; set; }
        public SchemaType Schema { get; private set; }

        #endregion

        #region IEquatable<ICustomAttribute> Members

        public bool Equals(ICustomAttribute other)
        {
            if (other == null)
            {
                return false;
            }
            // Ordinal, case-sensitive comparison.
            return Name == other.Name;
        }

        #endregion

        #region Overrides

        public override bool Equals(object obj)
        {
            // Only CustomAttribute instances can match here, while Equals(ICustomAttribute)
            // accepts any implementation with the same name.
            var that = obj as CustomAttribute;
            return that != null && this.Equals(that);
        }

        public override int GetHashCode()
        {
            return Name.GetHashCode();
        }

        public override string ToString()
        {
            return Name;
        }

        #endregion
    }
}
