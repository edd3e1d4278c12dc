/*
 * A named custom attribute with an optional value, a schema kind and a dictionary of typed
 * properties. Equality, hashing and ToString use Name alone, so two attributes with the same name
 * but different values or properties count as the same item in lists and hash sets.
 */
using System;
using System.Runtime.CompilerServices;
using System.Xml.Serialization;

namespace Bentley.Map.Mobile.Shared
{
    public class CustomAttribute : IEquatable<CustomAttribute>
    {
        public enum SchemaType
        {
            Standard,
            Editor,
            Custom,
            // Added for 047's callers: what the attribute is put on (an instance, a class, a property).
            Instance = 100,
            Class = 101,
            Property = 102
        };

        /// <summary>
        /// The public constructor chains to this one, so AttributeProperties starts as an empty
        /// dictionary rather than null.
        /// </summary>
        private CustomAttribute()
        {
            AttributeProperties = new SerializablePropertyDictionary();
        }

        /// <summary>
        /// Schema defaults to Custom when not given; a null name is rejected here because equality
        /// and hashing rely on it.
        /// </summary>
        public CustomAttribute(string name, SchemaType schemaType = SchemaType.Custom):this()
        {
            if (name == null)
                throw new ArgumentNullException("name");

            Name = name;
            Schema = schemaType;
        }

        #region IEquatable<CustomAttribute> Members
        public string Name { get; set; }
        public string Value { get; set; }

        public SerializablePropertyDictionary AttributeProperties { get; set; }

        /// <summary>
        /// Follows XmlSerializer's Specified-suffix convention, so AttributeProperties is written
        /// only when it holds at least one entry.
        /// </summary>
        [XmlIgnore]
        public bool AttributePropertiesSpecified { get { return AttributeProperties.Count > 0; } }

        public SchemaType Schema { get; set; }

        /// <summary>
        /// Uses case-sensitive ordinal string equality; Value, Schema and AttributeProperties are
        /// not compared.
        /// </summary>
        public bool Equals(CustomAttribute other)
        {
            if (other == null)
                return false;
            return this.Name == other.Name;
        }

        #endregion

        public override bool Equals(object obj)
        {
            CustomAttribute objAsPart = obj as CustomAttribute;
            if (objAsPart == null)
                return false;
            else
                return Equals(objAsPart);
        }

        public override int GetHashCode()
        {
            return Name.GetHashCode();
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
